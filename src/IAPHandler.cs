/*
 * Grants what a purchase reported by Sdkbox paid for, matching the product name to a routine that
 * sets flags or calls into DataStorage and PluginsInitialization. Success checks each known name
 * in turn, and an unknown name grants nothing. UnlockAll calls DataStorage.UnlockEverything and
 * then every other grant except the cash pack, so changing one grant also changes what UnlockAll
 * gives.
 */
using UnityEngine;
using Sdkbox;

public class IAPHandler : MonoBehaviour {

    /// <summary>
    /// Called when purchase successful.
    /// </summary>
    /// <param name="product">Purchased product.</param>
    public void Success(Sdkbox.Product product)
    {
        // Names are compared exactly and case-sensitively, and since they differ, at most one
        // branch runs per product.
        if (product.name == "RemoveAds")
        {
            RemoveAds();
        }

        if (product.name == "UnlockAll")
        {
            UnlockAll();

        }

        if (product.name == "UnlockVehicles")
        {
            UnlockVehicles();
        }

		if (product.name == "UnlockModes")
		{
			UnlockFreeMode();
		}

		if (product.name == "UnlockLevels")
		{
			UnlockLevels();
		}

		if (product.name == "UnlockControlsMap")
		{
			UnlockControlsMap();
		}

		if (product.name == "InGameCash100K") {
			InGameCash100K();
		}

        if (product.name == "RemoveTimer")
        {
            RemoveTimer();
        }
    }

    /// <summary>
    /// Unlocks all vehicles.
    /// </summary>
    public void UnlockVehicles()
    {
        DataStorage.UnlockAllVehicles(1);
    }


    public void UnlockFreeMode()
    {
        DataStorage.UnlockAllModes();
    }

    public void UnlockLevels()
    {
        DataStorage.UnlockAllLevels(1);
    }

    /// <summary>
    /// Sets the three flags directly on DataStorage rather than through a DataStorage method.
    /// </summary>
    public void UnlockControlsMap()
    {
        DataStorage.UnlockTilt = true;
        DataStorage.UnlockSteering = true;
        DataStorage.UnlockMap = true;
    }

    /// <summary>
    /// Unlocks everything.
    /// </summary>
    public void UnlockAll()
    {
        DataStorage.UnlockEverything();
        UnlockVehicles();
        UnlockFreeMode();
        UnlockLevels();
        UnlockControlsMap();
        RemoveAds();
        RemoveTimer();
    }

    public void InGameCash100K()
    {
        // Reads the stored balance and writes it back raised, so 2500 becomes 102500.
        DataStorage.Cash(DataStorage.Cash() + 100000);
    }

    public void RemoveAds()
    {
        // The flag is set before the plugin check so it still holds when the plugin is not
        // initialized, and Banner and ShowAds read it before showing anything.
        PluginsInitialization.isRemoveAds = true;

        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.HideBanner();
            ConsoliAds.Instance.hideAllAds();
        }

    }

    public void RemoveTimer()
    {
        DataStorage.RemoveTimer = true;
    }
}
