/*
 * Two components that, when their object is enabled, show a ConsoliAds ad and log a GameAnalytics
 * design event. They act only if the ad plugin is initialized and ads have not been removed.
 * Banner shows or hides the banner depending on isBanner and DataStorage.current_mode, while
 * ShowAds shows an interstitial at a configured index.
 */
using UnityEngine;

public class Banner : MonoBehaviour {

	public bool isBanner;

    void OnEnable()
    {
        // The check runs on every enable, so re-enabling the object repeats the ad call.
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            
            if (isBanner)
            {
                ConsoliAds.Instance.ShowBanner(0);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ad_Experiment:Main_Menu_Screen:AdType_Interstitial:Ad_Shown");
            }
            //For Loading screen
            else if (DataStorage.current_mode == 0)
            {
                // With isBanner false, the banner is hidden only when current_mode is 0, and any
                // other mode leaves it as it is.
                ConsoliAds.Instance.HideBanner();
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ad_Experiment:Loading_Screen:AdType_Interstitial:Ad_Shown");
            }
        }
    }
}

public class ShowAds : MonoBehaviour
{
    public int index;
    /// <summary>
    /// This is spliced into the event id, giving for example
    /// "Ad_Experiment:Vehicle_Selection_Screen:AdType_Interstitial:Ad_Shown".
    /// </summary>
    public string screenName = "Vehicle_Selection_Screen";

    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            ConsoliAds.Instance.ShowInterstitial(index);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ad_Experiment:"+screenName+":AdType_Interstitial:Ad_Shown");
        }
    }

    /// <summary>
    /// Shows the same interstitial on demand but logs no analytics event.
    /// </summary>
    public void TestingAd()
    {
        Debug.Log("222222222222222222222222222222222222222222222222222");
       
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            Debug.Log("11111111111111111111111111111111");
            ConsoliAds.Instance.ShowInterstitial(index);
        }
    }
}
