using UnityEngine;

/// <summary>
/// Sets up the ad SDK on the splash screen and holds the plug-in flags the other scripts read.
/// </summary>
public class PluginsInitialization : MonoBehaviour
{
    public static bool isPluginInitialized, isRemoveAds, isRewarded;

    void Start()
    {
        ConsoliAds.Instance.initialize(true);
        // Saved by MainMenu.InAppPurchased, so a bought ad removal holds at the next start.
        isRemoveAds = PlayerPrefs.GetInt("RemoveAds") == 1;
        isPluginInitialized = true;
    }
}
