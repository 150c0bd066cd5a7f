using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;

#pragma warning disable 0618

public class ModeSelection:MonoBehaviour
{
	public GameObject lock_img;
	public GameObject lock_dialogue;

	public AudioSource[] audio_source;
	public AudioClip button_clip;

	public GameObject LoadingImage;

	void Start()
	{
        LoadingImage.SetActive(false);

        if (FindObjectOfType<MusicManager>())
        {
            FindObjectOfType<MusicManager>().SetMusicVolume(true);
        }

        audio_source[1].volume = DataStorage.SoundVolume();

		LockMode();
	}

	public void LockMode()
	{
		lock_img.SetActive (!DataStorage.HasFreeMode);
		lock_img.transform.parent.GetComponent<Button> ().interactable = DataStorage.HasFreeMode;
	}

	public void ControlsHandling(string name)
	{
		audio_source[1].PlayOneShot(button_clip);

		if (name == "Career")
		{
			LoadingImage.SetActive(true);
			DataStorage.current_mode = 0;
			StartCoroutine(GoToNextScene());

			GameAnalytics.NewDesignEvent("UI_Navigation:Mode_Selection_Screen:Mode_" + DataStorage.current_mode + "_BtnClick", 0f);
		}
		else if (name == "Free")
		{
			LoadingImage.SetActive(true);
			DataStorage.current_mode = 1;
			DataStorage.bonus_level = -1;
			DataStorage.current_level = 0;
			StartCoroutine(GoToNextScene());
			
			GameAnalytics.NewDesignEvent("UI_Navigation:Mode_Selection_Screen:Mode_" + DataStorage.current_mode + "_BtnClick", 0f);
		}
		else if (name == "Ok")
		{
			lock_dialogue.SetActive (false);
		}
		else if(name == "Back")
		{
			Application.LoadLevel (Application.loadedLevel - 1);
		}
	}

	IEnumerator GoToNextScene()
    {
        AsyncOperation async = Application.LoadLevelAsync(Application.loadedLevel + 1);
        yield return async;
    }
	void OnEnable()
	{
		if (PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.LoadRewarded(4);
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
		if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.UnlockFreeMode)
		{
			DataStorage.HasFreeMode = true;
			LockMode ();
			PluginsInitialization.isRewarded = true;
		}
	}

	public void WatchModeSelection()
	{
		RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.UnlockFreeMode;
		WatchVideo ();

		GameAnalytics.NewDesignEvent("Ad_Experiment:Unlock_Free_Mode:AdType_RewardedVideo:Ad_Shown");
	}

	public void WatchVideo()
	{
		if (PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.ShowRewardedVideo(4);
			PluginsInitialization.isRewarded = false;
			ConsoliAds.Instance.LoadRewarded(4);
		}
	}
}
