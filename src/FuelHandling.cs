/*
 * Drains a fuel gauge image as the bus travels. It compares the distance for the current level
 * with the bus's distance in thousandths, and opens a rewarded panel once when the fuel runs out.
 */
using UnityEngine;
using UnityEngine.UI;


public class FuelHandling : MonoBehaviour
{
    public DistanceCalculation distance;
    public float[] total_distance;
    public float remainingDistance;
    bool check;
    GameManager manager;
    void Start()
    {
        distance = GameObject.FindGameObjectWithTag("Player").GetComponent<DistanceCalculation>();
        manager = GameObject.Find("EventHandling").GetComponent<GameManager>();
        ResetFuel();
    }
    void Update()
    {
        Debug.Log("hereUpdate");
        if (!check)
        {
            // For example, with a level total of 4 and 3200 travelled, remaining is 4 - 3.2 = 0.8.
            // The fill is then 0.2, and because 0.8 is below 25% of 4, the fuel button is shown.
            remainingDistance = total_distance[DataStorage.current_level] - (distance.total_travelled_distance / 1000);

            if (remainingDistance < 0)
            {
                // The latch stops RewardedPanel(1) from opening again on every frame. Only
                // ResetFuel clears it.
                check = true;
                manager.RewardedPanel(1);
            }

            else
            {
                float fuelAmount = remainingDistance / total_distance[DataStorage.current_level];
                GetComponent<Image>().fillAmount = fuelAmount;
                if (remainingDistance< 0.25f* total_distance[DataStorage.current_level])
                {
                    GameManager.instance.GetMoreFuelButton.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Clears the latch and hides the fuel button. The travelled distance in DistanceCalculation is
    /// not reset here.
    /// </summary>
    public void ResetFuel()
    {
        check = false;
        GameManager.instance.GetMoreFuelButton.SetActive(false);
    }

}
