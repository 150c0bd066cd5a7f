using UnityEngine;
using UnityEngine.UI;
using Sdkbox;
using GameAnalyticsSDK;

#pragma warning disable 0618

public class MainMenu : MonoBehaviour
{
    public RandomIconsHandling random_icons;
    public GameObject data_storage;

    public GameObject[] dialogues;
    public GameObject[] setting_btns;
    public Sprite setting_btn_unpressed;
    public Sprite setting_btn_pressed;

    public GameObject unlock_all;

    public AudioSource[] audio_source;
    public AudioClip button_clip;
    public GameObject remove_ad_btn;
    public GameObject[] driving_selection_arrow;

    public Slider music_slider;
    public Slider sound_slider;
    public Image[] music_sound;
    public Sprite[] music_sound_sprites;

    bool music_slider_check;
    bool sound_slider_check;

    public GameObject unlockTiltButton;
    public GameObject unlockSteeringButton;

    void Awake()
    {
        GameAnalytics.Initialize();
    }

    void Start()
    {
        if (DataStorage.instance == null)
        {            
            Debug.Log("instantiate ");
            Instantiate(data_storage);
        }

        music_slider.value = DataStorage.MusicVolume();
        sound_slider.value = DataStorage.SoundVolume();

        MusicVolume();
        SoundVolume();
        
        ControlsSwitching(DataStorage.SteeringSelection());

        if (DataStorage.UnlockAll() == 1)
        {
            unlock_all.SetActive(false);
        }
    }

    void Update()
    {
        if (PluginsInitialization.isRemoveAds)
        {
            remove_ad_btn.SetActive(false);
        }

        if (PlayerPrefs.GetInt("UnlockAll") == 1)
        {
            remove_ad_btn.SetActive(false);
            unlock_all.SetActive(false);
        }
    }

    public void InAppPurchased(Product product)
    {
        if (product.name == "RemoveAds")
        {
            PlayerPrefs.SetInt("RemoveAds", 1);

            #if UNITY_EDITOR   
                        ConsoliAds.Instance.HideBanner();
            #elif UNITY_ANDROID
                        ConsoliAds.Instance.HideBanner();
            #elif UNITY_IOS
                    ConsoliAds.Instance.HideBanner();
            #else
                    ConsoliAds.Instance.HideBanner();
            #endif
            PluginsInitialization.isRemoveAds = true;
        }
        else if (product.name == "UnlockVehicles")
        {
            DataStorage.UnlockAllVehicles(1);
        }
        else if (product.name == "UnlockAll")
        {
            DataStorage.UnlockEverything();
            PlayerPrefs.SetInt("RemoveAds", 1);
            #if UNITY_EDITOR
                        ConsoliAds.Instance.HideBanner();
            #elif UNITY_ANDROID
                        ConsoliAds.Instance.HideBanner();
            #elif UNITY_IOS
                    ConsoliAds.Instance.HideBanner();
            #else
                    ConsoliAds.Instance.HideBanner();
            #endif
            PluginsInitialization.isRemoveAds = true;
        }
    }


    public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_clip);

        if (name == "Play")
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if (name == "MoreApp")
        {
            Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
        }
        else if (name == "Rate")
        {
            Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        }
        else if (name == "Setting")
        {
            dialogues[0].SetActive(true);
            dialogues[2].SetActive(false);
            ResetRVButtons();
        }
        else if(name == "DailyReward")
        {
            dialogues[3].SetActive(true);
        }

        else if (name == "Sound")
        {
            sound_slider_check = !sound_slider_check;
            sound_slider.transform.parent.gameObject.SetActive(sound_slider_check);
        }
        else if (name == "Music")
        {
            music_slider_check = !music_slider_check;
            music_slider.transform.parent.gameObject.SetActive(music_slider_check);
        }
        else if (name == "Exit")
        {
            dialogues[1].SetActive(true);
            dialogues[2].SetActive(false);
            random_icons.StartUpdateIcon();
        }
        else if (name == "0" || name == "1" || name == "2")
        {
            DataStorage.SteeringSelection(int.Parse(name));
            ControlsSwitching(int.Parse(name));
        }
        else if (name == "3")
        {
            DataStorage.DrivingSelection(0);
            driving_selection_arrow[0].SetActive(true);
            driving_selection_arrow[1].SetActive(false);
        }
        else if (name == "4")
        {
            DataStorage.DrivingSelection(1);
            driving_selection_arrow[1].SetActive(true);
            driving_selection_arrow[0].SetActive(false);
        }
        else if (name == "Quit")
        {
            Application.Quit();
        }
        else if (name == "Restore")
        {
        }
        else if (name == "Cancel")
        {
            DeactivePanel();
            random_icons.StopUpdateIcon();
        }
        else if(name == "EarnCash")
        {
            RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.EarnCash;
            WatchVideo();

            GameAnalytics.NewDesignEvent("Ad_Experiment:Free_Cash:AdType_RewardedVideo:Ad_Shown", DataStorage.cashReward);
        }
    }


    public void MusicVolume()
    {
        DataStorage.MusicVolume(music_slider.value);

        if (DataStorage.MusicVolume() <= 0)
        {
            music_sound[0].sprite = music_sound_sprites[0];
        }
        else
        {
            music_sound[0].sprite = music_sound_sprites[1];
        }

        if (FindObjectOfType<MusicManager>())
        {
            FindObjectOfType<MusicManager>().SetMusicVolume(true);
        }
    }


    public void SoundVolume()
    {
        DataStorage.SoundVolume(sound_slider.value);

        audio_source[1].volume = DataStorage.SoundVolume();

        if (audio_source[1].volume == 0)
        {
            music_sound[1].sprite = music_sound_sprites[2];
        }
        else
        {
            music_sound[1].sprite = music_sound_sprites[3];
        }
    }

    void DeactivePanel()
    {

        for (int i = 0; i < dialogues.Length; i++)
        {
            dialogues[i].SetActive(false);
        }

        dialogues[2].SetActive(true);

    }


    void ControlsSwitching(int value)
    {
        setting_btns[0].SetActive(true);

        //here we just check if player unlocked the tilting and steering controls then activate them

        if (DataStorage.HasTilt)
        {
            setting_btns[1].SetActive(true);
        }
        if(DataStorage.HasSteering)
        {
            setting_btns[2].SetActive(true);
        }

        for (int i = 0; i < 3; i++)
        {
            if (i == value)
            {
                setting_btns[i].GetComponent<Image>().sprite = setting_btn_pressed;
            }
            else
            {
                setting_btns[i].GetComponent<Image>().sprite = setting_btn_unpressed;
            }
        }
    }


    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(0);
        }

#if UNITY_EDITOR    
        ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
#elif UNITY_ANDROID
            ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
#elif UNITY_IOS
        ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
#else
        ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
#endif
    }

    public void GiveReward()
    {
        if (!PluginsInitialization.isRewarded)
        {
            VideoComplete();
        }
    }

    void OnDisable()
    {
#if UNITY_EDITOR
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
#elif UNITY_ANDROID
            ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
#elif UNITY_IOS
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
#else
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
#endif
    }

    public void VideoComplete()
    {
        if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.EarnCash)
        {
            DataStorage.Cash(DataStorage.Cash() + DataStorage.cashReward);
            
            GameAnalytics.NewDesignEvent("RewardedVideo:IAPStoreScreen:Cash_VideoCompleted", 0f);
            PluginsInitialization.isRewarded = true;
        }
        else if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.UnlockTiltControl)
        {
            DataStorage.HasTilt = true;

            GameAnalytics.NewDesignEvent("RewardedVideo:DifficultySettings_Panel:UnlockTiltControl_VideoCompleted", 0f);
            PluginsInitialization.isRewarded = true;
        }
        else if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.UnlockSteeringWheel)
        {
            DataStorage.HasSteering = true;

            GameAnalytics.NewDesignEvent("RewardedVideo:DifficultySettings_Panel:UnlockSteeringWheel_VideoCompleted", 0f);
            PluginsInitialization.isRewarded = true;
        }
        ResetRVButtons();
        ControlsSwitching(DataStorage.SteeringSelection());
    }

    public void WatchTiltRV()
    {
        RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.UnlockTiltControl;
        WatchVideo();

        GameAnalytics.NewDesignEvent("Ad_Experiment:Unlock_Tilt_Control:AdType_RewardedVideo:Ad_Shown");
    }
    public void WatchSteeringRV()
    {
        RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.UnlockSteeringWheel;
        WatchVideo();

        GameAnalytics.NewDesignEvent("Ad_Experiment:Unlock_SteeringWheel_Control:AdType_RewardedVideo:Ad_Shown");
    }

    public void WatchVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(0);
            PluginsInitialization.isRewarded = false;
            ConsoliAds.Instance.LoadRewarded(0);
        }
    }


    public void ResetRVButtons()
    {
        unlockSteeringButton.SetActive(!DataStorage.HasSteering);
        unlockTiltButton.SetActive(!DataStorage.HasTilt);
    }
}
