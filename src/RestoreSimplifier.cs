/*
 * Hooks the required Button so each click asks the ConsoliAds purchase handler to restore
 * purchases, and does nothing when no handler is set.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Button))]
public class RestoreSimplifier : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (ConsoliAds.Instance.purchase_handler)
            {
                ConsoliAds.Instance.purchase_handler.Restore();
            }
        });
    }
}
