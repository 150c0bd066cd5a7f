using UnityEngine;
using UnityEngine.UI;

#if UNITY_ADS
using UnityEngine.Advertisements;
#endif


public class VehicleSelection : MonoBehaviour
{

    public GameObject camera;
    public GameObject[] buses;
    public GameObject[] views;
    public Image[] properties;

    public Slider[] propertySliders;
    public GameObject[] propertyHandleSlideArea;


    public Text[] propertyUpgradeText;


    public GameObject status;
    public GameObject lock_img;
    public GameObject unlock_vehicles;

    public float[] accelaration;
    public float[] suspension;
    public float[] brake;
    public float[] power;

    public Text passenger_text;
    public int[] passenger_count;


    public int[] vehicle_prices;

    public AudioSource[] audio_source;
    public AudioClip button_clip;

    public Text price_text;
    public Text total_cash;


    int current_index;
    bool check;


    [Header("Upgrades")]
    public GameObject upgradeButton;

    public GameObject upgradePanel;

    public int[] upgradeCost;

    public Text upgradePanelText;

    public GameObject notEnoughCashPanel;

    public Text notEnoughCashPanelText;


    public float acceleration_upgradeFactor = 0.1f;
    public float suspension_upgradeFactor = 0.05f;
    public float brake_upgradeFactor = 0.05f;
    public float power_upgradeFactor = 0.1f;




    void Start()
    {

        buses[current_index].GetComponent<MoveVehicle>().forward = true;
        UpdateInfo();

        if (FindObjectOfType<MusicManager>())
        {
            FindObjectOfType<MusicManager>().SetMusicVolume(true);
        }


        audio_source[1].volume = DataStorage.SoundVolume();

        UnlockSuccessfully(DataStorage.UnlockAllVehicles());

       
    }


    void Update()
    {
        total_cash.text = "" + DataStorage.Cash();
        LockProperties();

        camera.transform.position = new Vector3(Mathf.Lerp(camera.transform.position.x, views[current_index].transform.position.x, 0.05f),
                                                Mathf.Lerp(camera.transform.position.y, views[current_index].transform.position.y, 0.05f),
                                                Mathf.Lerp(camera.transform.position.z, views[current_index].transform.position.z, 0.05f));

        if (PlayerPrefs.GetInt("UnlockVehicles") == 1)
        {
            unlock_vehicles.SetActive(false);
            price_text.text = "" + 0;
            lock_img.SetActive(false);
            upgradeButton.GetComponent<Button>().interactable = true;
            upgradeButton.transform.GetChild(0).gameObject.SetActive(true);
            status.SetActive(true);
            status.transform.GetChild(0).gameObject.SetActive(false);
            status.transform.GetChild(1).gameObject.SetActive(true);

        }
    }


    void LockProperties()
    {
        properties[0].fillAmount = Mathf.Lerp(properties[0].fillAmount, accelaration[current_index] + DataStorage.UpgradeVersion * acceleration_upgradeFactor, 0.05f);
        properties[1].fillAmount = Mathf.Lerp(properties[1].fillAmount, suspension[current_index] + DataStorage.UpgradeVersion * suspension_upgradeFactor, 0.05f);
        properties[2].fillAmount = Mathf.Lerp(properties[2].fillAmount, brake[current_index] + DataStorage.UpgradeVersion * brake_upgradeFactor, 0.05f);
        properties[3].fillAmount = Mathf.Lerp(properties[3].fillAmount, power[current_index] + DataStorage.UpgradeVersion * power_upgradeFactor, 0.05f);


        propertySliders[0].value = Mathf.Lerp(propertySliders[0].value, accelaration[current_index] + DataStorage.maxUpgradeVersion * acceleration_upgradeFactor, 0.05f);
        propertySliders[1].value = Mathf.Lerp(propertySliders[1].value, suspension[current_index] + DataStorage.maxUpgradeVersion * suspension_upgradeFactor, 0.05f);
        propertySliders[2].value = Mathf.Lerp(propertySliders[2].value, brake[current_index] + DataStorage.maxUpgradeVersion * brake_upgradeFactor, 0.05f);
        propertySliders[3].value = Mathf.Lerp(propertySliders[3].value, power[current_index] + DataStorage.maxUpgradeVersion * power_upgradeFactor, 0.05f);

        for (int i = 0; i < propertySliders.Length; i++)
        {
            propertySliders[i].gameObject.SetActive(DataStorage.ShouldUpgrade);
        }

        for (int i = 0; i < propertyHandleSlideArea.Length; i++)
        {
            propertyHandleSlideArea[i].SetActive(DataStorage.ShouldUpgrade);
        }

        for (int i = 0; i < propertyUpgradeText.Length; i++)
        {
            propertyUpgradeText[i].text = "+" + (DataStorage.maxUpgradeVersion- DataStorage.UpgradeVersion).ToString();
        }
    }



    public void Next()
    {
        audio_source[1].PlayOneShot(button_clip);
        buses[current_index].GetComponent<MoveVehicle>().forward = false;
        buses[current_index].GetComponent<MoveVehicle>().back = true;
        current_index++;
        if (current_index > 5)
        {
            current_index = 0;
        }
        buses[current_index].GetComponent<MoveVehicle>().forward = true;
        UpdateInfo();
    }

    public void Previous()
    {
        audio_source[1].PlayOneShot(button_clip);
        buses[current_index].GetComponent<MoveVehicle>().forward = false;
        buses[current_index].GetComponent<MoveVehicle>().back = true;
        current_index--;
        if (current_index < 0)
        {
            current_index = 5;
        }
        buses[current_index].GetComponent<MoveVehicle>().forward = true;
        UpdateInfo();


    }


    void UpdateInfo()
    {

        DataStorage.current_vehicle = current_index;
        total_cash.text = "" + DataStorage.Cash();
        passenger_text.text = "" + passenger_count[current_index];
        if (DataStorage.VehicleStatus(current_index) == 0)
        {
            lock_img.SetActive(true);
            upgradeButton.GetComponent<Button>().interactable = false;
            upgradeButton.transform.GetChild(0).gameObject.SetActive(false);
            price_text.text = "" + vehicle_prices[current_index];

            if (vehicle_prices[current_index] <= DataStorage.Cash())
            {
                status.SetActive(true);
                status.transform.GetChild(0).gameObject.SetActive(true);
                status.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                status.SetActive(false);

            }

        }
        else
        {
            price_text.text = "" + 0;
            lock_img.SetActive(false);
            upgradeButton.GetComponent<Button>().interactable = true;
            upgradeButton.transform.GetChild(0).gameObject.SetActive(true);
            status.SetActive(true);
            status.transform.GetChild(0).gameObject.SetActive(false);
            status.transform.GetChild(1).gameObject.SetActive(true);
        }

        Debug.Log("DataStorage.ShouldUpgrade:" + DataStorage.ShouldUpgrade);
        upgradeButton.SetActive(DataStorage.ShouldUpgrade);
    }





    public void Buy()
    {
        audio_source[1].PlayOneShot(button_clip);
        int prev_cash = DataStorage.Cash();
        DataStorage.Cash(prev_cash - vehicle_prices[current_index]);
        DataStorage.VehicleStatus(current_index, 1);
        UpdateInfo();
    }

    public void Play()
    {
        audio_source[1].PlayOneShot(button_clip);
        DataStorage.current_vehicle = current_index;
        if (DataStorage.current_mode == 1)
        {
            Application.LoadLevel(Application.loadedLevel + 2);
        }
        else
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Vehicle_Selection_Screen:Vehicle_" + DataStorage.current_vehicle.ToString() + "_BtnClick", 0f);
    }




    public void VideoComplete()
    {
        if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.EarnCash)
        {
            DataStorage.Cash(DataStorage.Cash() + DataStorage.cashReward);
            total_cash.text = "" + DataStorage.Cash();
            UpdateInfo();

            PluginsInitialization.isRewarded = true;

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:VehicleSelection:Cash_VideoCompleted", 0f);

        }
        else if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.UpgradeEarnCash)
        {
            DataStorage.Cash(DataStorage.Cash() + DataStorage.cashReward);
            total_cash.text = "" + DataStorage.Cash();

            LockNotEnoughCashPanel(DataStorage.Cash() >= upgradeCost[DataStorage.UpgradeVersion]);
            LockUpgradePanel(DataStorage.Cash() < upgradeCost[DataStorage.UpgradeVersion]);
            UpdateInfo();

            PluginsInitialization.isRewarded = true;

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:VehicleSelection:Cash_VideoCompleted", 0f);
        }
    }


    public void Back()
    {
        audio_source[1].PlayOneShot(button_clip);
        Application.LoadLevel(Application.loadedLevel - 1);
    }


    void WatchVideo()
    {

        Debug.Log("-1-1-1-1-1-1:" + PluginsInitialization.isPluginInitialized);
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(3);
            PluginsInitialization.isRewarded = false;
            Debug.Log("000000:" + PluginsInitialization.isRewarded);

            ConsoliAds.Instance.LoadRewarded(3);
        }
    }

    public void EarnCashRV()
    {
        RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.EarnCash;
        WatchVideo();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ad_Experiment:Free_Cash:AdType_RewardedVideo:Ad_Shown", DataStorage.cashReward);

    }

    public void EarnUpgradeCashRV()
    {
        RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.UpgradeEarnCash;
        WatchVideo();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ad_Experiment:Free_Cash:AdType_RewardedVideo:Ad_Shown", DataStorage.cashReward);

    }



    public void UnlockVehicles(Sdkbox.Product product)
    {

        if (product.name == "UnlockVehicles")
        {
            DataStorage.UnlockAllVehicles(1);

            UnlockSuccessfully(1);
        }
    }


    void UnlockSuccessfully(int value)
    {
        if (value == 1)
        {
            unlock_vehicles.SetActive(false);
            price_text.text = "" + 0;
            lock_img.SetActive(false);
            upgradeButton.GetComponent<Button>().interactable = true;
            upgradeButton.transform.GetChild(0).gameObject.SetActive(true);
            status.SetActive(true);
            status.transform.GetChild(0).gameObject.SetActive(false);
            status.transform.GetChild(1).gameObject.SetActive(true);

        }
    }


    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(3);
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


    public void Upgrade()
    {
        if (DataStorage.Cash() < upgradeCost[DataStorage.UpgradeVersion])
        {
            LockNotEnoughCashPanel(false);
        }
        else
        {
            LockUpgradePanel(false);
        }
    }

    public void DoUpgrade()
    {
        if (DataStorage.ShouldUpgrade)
        {
            DataStorage.Cash(DataStorage.Cash() - upgradeCost[DataStorage.UpgradeVersion]);
            total_cash.text = "" + DataStorage.Cash();
            DataStorage.UpgradeVersion++;
        }
        upgradeButton.SetActive(DataStorage.ShouldUpgrade);
        LockUpgradePanel(true);
    }

    public void LockUpgradePanel(bool shouldLock)
    {
        upgradePanel.SetActive(!shouldLock);
        if (!shouldLock)
        {
            upgradePanelText.text = "THIS VEHICLE UPGRADE COSTS $" + upgradeCost[DataStorage.UpgradeVersion];

        }
    }

    public void LockNotEnoughCashPanel(bool shouldLock)
    {
        notEnoughCashPanel.SetActive(!shouldLock);
        if (!shouldLock)
        {
            notEnoughCashPanelText.text = "THIS VEHICLE UPGRADE COSTS $" + upgradeCost[DataStorage.UpgradeVersion];
        }
    }


}
