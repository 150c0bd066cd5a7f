/*
 * Runs the level-select screen. Its slots mix normal levels with bonus levels, and slots 3, 7 and
 * 11 are the bonus ones. The stored progress (DataStorage.Level) is converted to a slot index and
 * back. Choosing a slot fades it in, fades the previous one out, and enables Select only for
 * unlocked slots. Select writes the chosen level or bonus level to DataStorage and loads the next
 * scene. The rewarded-video handlers unlock one more level and then refresh the screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public GameObject[] allLevels;
    public GameObject[] levels;
    public GameObject[] bonus_levels;
    private int current_index;
    private int level_range;
    public Sprite[] level_status;
    public GameObject panel;
    public GameObject[] dialogues;
    public AudioSource[] audio_source;
    public AudioClip button_clip;
    public Button select_btn;

    bool isBonusLevel
    {
        get
        {
            // These are the bonus slots. currentLevel and SetLevelByLevelRange skip them when
            // converting between slots and level numbers.
            return (current_index == 3 || current_index == 7 || current_index == 11);
        }
    }


    private void Awake()
    {
        // The inspector array is replaced here. Each entry is a slot's inner image: its parent
        // holds the slot Button and its grandparent is the rays image.
        allLevels = new GameObject[panel.transform.childCount];

        for (int i = 0; i < allLevels.Length; i++)
        {
            allLevels[i] = panel.transform.GetChild(i).GetChild(0).GetChild(0).gameObject;
            allLevels[i].SetActive(false);

            // Every slot starts inactive and fully transparent, and its caption under textBase is
            // hidden.
            SetAlphaForAll(i, 0);
            textBase.GetChild(i).gameObject.SetActive(false);
        }
    }
    void Start()
    {
        SetLevelByLevelRange();

        if (FindObjectOfType<MusicManager>())
            FindObjectOfType<MusicManager>().SetMusicVolume(true);

        audio_source[1].volume = DataStorage.SoundVolume();
        // Reset to 0 on entry. Select overwrites it.
        DataStorage.current_level = 0;
    }

    public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_clip);
        if (name == "Select")
        {
            Debug.Log(level_range + "   " + current_index);
            if (isBonusLevel)
            {
                // A bonus slot maps to bonus index current_index / 3 - 1, so slot 7 gives bonus
                // level 1.
                DataStorage.current_level = -1;
                DataStorage.bonus_level = currentBonusLevel;
                Debug.Log(DataStorage.current_level + " Current Level " + DataStorage.bonus_level);
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            else
            {
                // Slot to level number. For example, slot 8 becomes level 6.
                current_index = currentLevel;
                Debug.Log((current_index / 3) + "  2 " + current_index);
                DataStorage.current_level = current_index;
                DataStorage.bonus_level = -1;
                Debug.Log(DataStorage.current_level + " Current Level " + DataStorage.bonus_level);
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Level_" + DataStorage.current_level.ToString() + "_BtnClick");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:BonusLevel_" + DataStorage.bonus_level.ToString() + "_BtnClick");
        }

        else if (name == "Ok")
        {
            dialogues[0].SetActive(false);
            dialogues[1].SetActive(false);
            dialogues[2].SetActive(false);
        }

        else if (name == "Watch")
        {
            // The type is set before the video starts so that VideoComplete accepts the
            // completion.
            RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.UnlockLevel;
            WatchVideo();
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ad_Experiment:Unlock_Next_Level:AdType_RewardedVideo:Ad_Shown", level_range + 1);
        }

        else if (name == "Back")
        {
            Application.LoadLevel(Application.loadedLevel - 1);
        }
    }

    int currentLevel
    {
        get
        {
            // Subtracts the number of bonus slots at or before this slot. Slot 5 gives 5 - 1 = 4
            // and slot 12 gives 12 - 3 = 9.
            int pos = 0;
            if (current_index >= 11)
                pos = 3;
            else if (current_index >= 7)
                pos = 2;
            else if (current_index >= 3)
                pos = 1;

            return current_index - pos;
        }
    }

    int currentBonusLevel
    {
        get
        {
            return (current_index / 3) - 1;
        }
    }

    public void VideoComplete()
    {
        // Adds one to the stored level, then refreshes the markers and the selected slot. Setting
        // isRewarded makes GiveReward ignore further completion events until WatchVideo resets it.
        if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.UnlockLevel)
        {
            dialogues[0].SetActive(false);
            DataStorage.Level(DataStorage.Level() + 1);
            SetLevelByLevelRange();
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:Level_Selection_Screen:LevelUnlocked_VideoCompleted");

            PluginsInitialization.isRewarded = true;
        }

    }

    public void SetLevelByLevelRange()
    {
        // The inverse of currentLevel: it adds the bonus slots that come before the level. Level 3
        // maps to slot 4 and level 6 to slot 8.
        level_range = DataStorage.Level();
        int pos = 0;
        if (level_range > 2 && level_range <= 5)
            pos = 1;
        else if (level_range > 5 && level_range <= 8)
            pos = 2;
        else if (level_range > 8)
            pos = 3;

        current_index = level_range + pos;
        // On this call the slot equals current_index, so no fade-out starts.
        UpdateLevel(current_index);
        SetLevelInfo();
    }

    void SetLevelInfo()
    {

        for (int i = 0; i < levels.Length; i++)
        {
            // Status sprites: 0 for unlocked levels, 1 for the next level (the one a video can
            // unlock), and 2 for all later levels.
            if (i <= level_range)
            {
                levels[i].transform.GetChild(0).GetComponent<Image>().sprite = level_status[0];
            }
            else if (i == level_range + 1)
            {
                levels[i].transform.GetChild(0).GetComponent<Image>().sprite = level_status[1];
            }
            else
            {
                levels[i].transform.GetChild(0).GetComponent<Image>().sprite = level_status[2];

            }
        }

        for (int i = 0; i < bonus_levels.Length; i++)
        {
            // Bonus i unlocks at level 3(i + 1), so at 3, 6 and 9. These are the same thresholds
            // UpdateLevel uses.
            int level_count = (i + 1) * 3;
            if (level_count <= level_range)
                bonus_levels[i].transform.GetChild(0).GetComponent<Image>().sprite = level_status[0];
            else
                bonus_levels[i].transform.GetChild(0).GetComponent<Image>().sprite = level_status[2];
        }
    }
    float maxAlpha = 1f, speed = 3f;
    public Transform textBase;
    private float minAlpha = 0;

    /// <summary>
    /// UpdateLevel sets this and CloseLevel clears it. A later UpdateLevel cuts a running fade-out
    /// short.
    /// </summary>
    private bool levelButtonClicked = false;
    void UpdateLevel(int value)
    {
        levelButtonClicked = true;
        // The caption is hidden while current_index still points at the old slot.
        textBase.GetChild(current_index).gameObject.SetActive(false);
        textBase.GetChild(value).gameObject.SetActive(true);

        if (current_index != value)
        {
            // The old slot's outer Button becomes clickable again, and the chosen slot's Button is
            // disabled so it cannot be chosen twice.
            allLevels[current_index].transform.parent.GetComponent<Button>().interactable = true;
            StartCoroutine(CloseLevel(current_index));
            current_index = value;
        }

        allLevels[current_index].transform.parent.GetComponent<Button>().interactable = false;

        for (int i = 0; i < allLevels.Length; i++)
        {
            allLevels[i].GetComponent<Button>().interactable = true;
        }

        // The inner button stays clickable only on locked slots, where LevelButtonClick shows a
        // dialog. On unlocked slots it is disabled, and that enables select_btn below.
        if ((level_range >= 3 && (current_index == 3)) ||
            (level_range >= 6 && current_index == 7) ||
            (level_range >= 9 && current_index == 11))
        {
            allLevels[current_index].GetComponent<Button>().interactable = false;
        }
        else if (!isBonusLevel && currentLevel <= level_range)
            allLevels[current_index].GetComponent<Button>().interactable = false;

        // Only one fade-in runs at a time, always for the newest slot.
        if (openLevelRoutine != null)
        {
            StopCoroutine(openLevelRoutine);
        }
        openLevelRoutine = StartCoroutine(OpenLevel());

        select_btn.interactable = !(allLevels[current_index].GetComponent<Button>().interactable);
    }

    Coroutine openLevelRoutine, closeLevelRoutine;

    /// <summary>Fetches the rays Image component of the level gameobject at the specified index/param 'level'.
    /// </summary>
    /// <param name="_lNo">The level's index/gameobjectName</param>
    /// <returns></returns>
    private Image GetRays(int _lNo)
    {
        return allLevels[_lNo].transform.parent.parent.GetComponent<Image>();
    }

    private void SetAlpha(Image _image, float _alpha)
    {
        _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, _alpha);
    }

    private void SetAlpha(GameObject _imageObject, float _alpha)
    {
        Image tmpImage = _imageObject.GetComponent<Image>();
        tmpImage.color = new Color(tmpImage.color.r, tmpImage.color.g, tmpImage.color.b, _alpha);
    }

    private void SetAlpha(Transform _imageTransform, float _alpha)
    {
        Image tmpImage = _imageTransform.GetComponent<Image>();
        tmpImage.color = new Color(tmpImage.color.r, tmpImage.color.g, tmpImage.color.b, _alpha);
    }
    #region GetAlpha
    private float GetAlpha(Image _image)
    {
        return _image.color.a;
    }

    private float GetAlpha(GameObject _imageObject)
    {
        Image tmpImage = _imageObject.GetComponent<Image>();
        return tmpImage.color.a;
    }

    private float GetAlpha(Transform _imageTransform)
    {
        Image tmpImage = _imageTransform.GetComponent<Image>();
        return tmpImage.color.a;
    }


    #endregion

    #region SetAlpha

    private void SetAlphaForAll(int levelIndex, float _alpha)
    {
        // The slot image, its rays and its first child all get the same alpha.
        SetAlpha(allLevels[levelIndex], _alpha);
        SetAlpha(GetRays(levelIndex), _alpha);
        SetAlpha(allLevels[levelIndex].transform.GetChild(0).GetComponent<Image>(), _alpha);
    }

    IEnumerator OpenLevel()
    {
        int levelIndex = current_index;
        allLevels[levelIndex].SetActive(true);
        Debug.Log(levelIndex);
        while (GetAlpha(allLevels[levelIndex]) < maxAlpha)
        {
            float _alpha = GetAlpha(allLevels[levelIndex]);
            // With speed 3 at 60 fps, t is about 0.05, so each frame closes about 5% of the
            // remaining gap: 0, 0.05, 0.0975, and so on.
            _alpha = Mathf.Lerp(_alpha, maxAlpha, (Time.deltaTime * speed));
            SetAlphaForAll(levelIndex, _alpha);
            yield return 0;
        }

        SetAlphaForAll(levelIndex, maxAlpha);
    }

    IEnumerator CloseLevel(int _lNo)
    {
        int levelIndex = _lNo;
        // The slot is deactivated at once, so the fade is visible only on the rays image, which is
        // its grandparent.
        allLevels[levelIndex].SetActive(false);

        // Cleared so that a later UpdateLevel can end this fade early.
        levelButtonClicked = false;
        // Fading stops at an alpha of 0.2, or early when another slot is chosen or this slot is
        // opened again, and then snaps to fully transparent.
        while (GetAlpha(allLevels[levelIndex]) > minAlpha + 0.2f && !levelButtonClicked && levelIndex != current_index)
        {
            float _alpha = GetAlpha(allLevels[levelIndex]);
            _alpha = Mathf.Lerp(_alpha, minAlpha, (Time.deltaTime * speed));
            SetAlphaForAll(levelIndex, _alpha);
            yield return 0;
        }

        SetAlphaForAll(levelIndex, minAlpha);
    }
    #endregion

    public void WatchVideo()
    {

        // Does nothing until the ad plugin is initialized. Resetting isRewarded lets the next
        // completion event grant the reward, and a new rewarded video is requested right away.
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(2);
            PluginsInitialization.isRewarded = false;
            ConsoliAds.Instance.LoadRewarded(2);
        }
    }

    private void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
            ConsoliAds.Instance.LoadRewarded(2);
        // Subscribed only while enabled. OnDisable removes the handler, so the reward cannot fire
        // on a disabled screen.
        ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
    }
    public void GiveReward()
    {
        if (!PluginsInitialization.isRewarded)
        {
            VideoComplete();
        }
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
    }

    public void OpenLevelImage(int _lNo)
    {
        // Slot buttons pass 1-based numbers, and UpdateLevel needs a 0-based slot index.
        _lNo--;
        UpdateLevel(_lNo);
    }

    public void LevelButtonClick()
    {
        // Runs only when the inner button is clickable, meaning the slot is locked. Bonus slots
        // and levels beyond the next one show dialog 2. The next level shows dialog 0, which
        // offers the video.
        if (isBonusLevel)
        {
            dialogues[2].SetActive(true);
        }
        else
        {
            int val = currentLevel;
            if (val == level_range + 1)
                dialogues[0].SetActive(true);
            else if (val > level_range)
                dialogues[2].SetActive(true);
        }
    }
}
