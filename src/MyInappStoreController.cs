/*
 * Persistent singleton for the in-app store screen, which shows or hides its first child and
 * offers cash for a rewarded video. EarnCash tags the video type and shows the video, then clears
 * isRewarded and requests the next one. While enabled, the controller listens for ConsoliAds'
 * completion event, which calls GiveReward. GiveReward pays once through VideoComplete, which sets
 * isRewarded so a repeated event adds nothing.
 */
using UnityEngine;

public class MyInappStoreController : MonoBehaviour {

	public static MyInappStoreController instance =  null;

    void Awake(){
        // The first instance becomes the shared one, and later copies destroy their own object.
        if (instance == null) {
			instance = this;
		} else if (instance != this){
			Destroy(gameObject);	
		}
		DontDestroyOnLoad(gameObject);
    }


    public void CloseScreen()
    {
    		LockScreen(false);
    }
    public void OpenScreen()
    {
    		LockScreen(true);
    }

    /// <summary>
    /// Locks the screen.
    /// </summary>
    /// <param name="shouldOpen">If set to <c>true</c> should open.</param>
    public void LockScreen(bool shouldOpen){
    	// Only child 0 is toggled, so the controller stays active and keeps its completion-event
    	// subscription while the panel is closed.
    	transform.GetChild(0).gameObject.SetActive(shouldOpen);
    }

    public void EarnCash()
    {
        RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.IAPStoreEarnCash;
        WatchVideo();
        
        // The event carries DataStorage.cashReward and is logged even when the plugin is not
        // initialized and no video is shown.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ad_Experiment:Free_Cash:AdType_RewardedVideo:Ad_Shown",DataStorage.cashReward);
    }

    

    public void WatchVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(0);
            // Clearing the flag lets the next completion event pay out, and LoadRewarded then
            // requests another video.
            PluginsInitialization.isRewarded = false;
            ConsoliAds.Instance.LoadRewarded(0);
        }
    }

    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(0);
        }

        ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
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
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
    }

    public void VideoComplete()
    {
        // Only the IAPStoreEarnCash type pays here, and other types leave isRewarded unchanged.
        if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.IAPStoreEarnCash)
        {
            // With a balance of 500 and cashReward 200, the balance becomes 700.
            DataStorage.Cash(DataStorage.Cash() + DataStorage.cashReward);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:IAPStoreScreen:Cash_VideoCompleted", 0f);
            PluginsInitialization.isRewarded = true;
        }
    }	
}
