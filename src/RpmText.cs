/*
 * Shows a gear number from the player vehicle and eases a fill bar, both reading 0 until
 * GameManager reports the engine has started. The vehicle is found in Start by the Player tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class RpmText : MonoBehaviour
{

    public Image fillBar;

    EVP.VehicleController vehicle_controller;
    DashboardConfig m_dashBoardConfig;
    Text m_text;

    void Start()
    {
        vehicle_controller = GameObject.FindGameObjectWithTag("Player").GetComponent<EVP.VehicleController>();
        m_dashBoardConfig = vehicle_controller.GetComponentInChildren<DashboardConfig>();
        m_text = this.GetComponent<Text>();
    }

    void Update()
    {
        if (!GameManager.instance.hasEngineStarted)
        {
            fillBar.fillAmount = 0;
            m_text.text = "0";
        }
        else
        {
            // Above speed 1 with a nonzero currentGear, the shown gear is the absolute direction
            // plus one. Otherwise it is 1. Direction -1 at speed 5 with a nonzero gear shows 2.
            int gear_no = vehicle_controller.direction;
            if (gear_no < 0)
            {
                gear_no = -gear_no;
            }
            if (vehicle_controller.speed > 1f)
            {
                if (vehicle_controller.currentGear == 0)
                {
                    gear_no = 1;
                }
                else
                {
                    gear_no = gear_no + 1;
                }
            }
            else
            {
                gear_no = 1;
            }
            m_text.text = "" + gear_no;
            float f = fillBar.fillAmount;
            // While driving and not changing gear, the bar eases 10% per frame toward 0.7.
            // Otherwise it eases 20% toward (gear + 1) / 10, so gear 2 aims at 0.3.
            if (!vehicle_controller.changingGear && vehicle_controller.getSpeed() > 1f)
            {
                f = Mathf.Lerp(f, 0.7f, 0.1f);
            }
            else
            {
                float temp = gear_no + 1;
                temp /= 10;
                f = Mathf.Lerp(f, temp, 0.2f);
            }
            fillBar.fillAmount = f;
        }

    }
}
