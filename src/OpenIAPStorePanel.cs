/*
 * Hooks the attached button so a click opens the store screen through the shared
 * MyInappStoreController, and does nothing if no instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the IAP store panel.
/// </summary>
[RequireComponent(typeof(Button))]
public class OpenIAPStorePanel : MonoBehaviour {

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (MyInappStoreController.instance)
            {
                MyInappStoreController.instance.OpenScreen();
            }
        });
    }

}
