/*
 * Button behaviour for one in-app item. On click it logs the attempt and asks the shared purchase
 * handler to buy inAppItemName, if a handler exists. Each frame it hides its own GameObject once
 * the stored flag for that item shows it as owned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
[AddComponentMenu("UHMobileNative/InApp/InApp Simplifier")]
public class UHIAPSimplifier : MonoBehaviour
{
	public string inAppItemName = "RemoveAds";

	/// <summary>
	/// When false, no click handler is added and the button must be wired elsewhere.
	/// </summary>
	public bool shouldAddListener = true;

	void Start()
	{
		if (shouldAddListener)
		{
			GetComponent<Button>().onClick.AddListener(delegate {
                UnityEngine.Debug.Log(" UHD Trying to purchase " + inAppItemName);


                // The request is skipped without notice when no purchase handler is set.
                if (ConsoliAds.Instance.purchase_handler)
                {
                    ConsoliAds.Instance.purchase_handler.Purchase(inAppItemName);
                }
            });
		}
	}

	void Update()
	{
		if (!enabled)
		{
			return;
		}

        // Each check pairs one fixed item name with its ownership flag, so at most one check can
        // match a given item name.
        if (inAppItemName == "RemoveAds" && PluginsInitialization.isRemoveAds)
        {
            RemoveObject(this.gameObject);
        }

        if (inAppItemName == "UnlockVehicles" && PlayerPrefs.GetInt("UnlockVehicles") == 1)
        {
            RemoveObject(this.gameObject);
        }

        if (inAppItemName == "UnlockModes" && DataStorage.FreeMode)
        {
            RemoveObject(this.gameObject);
        }

        // Counts as owned only when Level() returns exactly 9.
        if (inAppItemName == "UnlockLevels" && DataStorage.Level() == 9)
        {
            RemoveObject(this.gameObject);
        }

        // All three of tilt, steering and map must be unlocked before the button hides.
        if (inAppItemName == "UnlockControlsMap" && DataStorage.UnlockTilt && DataStorage.UnlockSteering && DataStorage.UnlockMap)
        {
            RemoveObject(this.gameObject);
        }

        if (inAppItemName == "UnlockAll" && PlayerPrefs.GetInt("UnlockAll") == 1)
        {
            RemoveObject(this.gameObject);
        }

        if (inAppItemName == "RemoveTimer" && DataStorage.RemoveTimer)
        {
            RemoveObject(this.gameObject);
        }

    }

	void RemoveObject(GameObject _gameObject)
	{
        // The object is deactivated, not destroyed, so it can be re-enabled; while inactive its
        // Update no longer runs.
        _gameObject.SetActive(false);
    }
}
