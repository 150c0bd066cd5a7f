/*
 * Cycles the player camera through the view configs that are children of the player's CameraView
 * object, with camViewindex as the shared state. Start collects the configs and hides the
 * steering-wheel views, then calls ChangeView. ChangeView steps the index with wrap-around,
 * applies it through SetCamera and tells GameManager whether the inner view is active. SetCamera
 * either hands over to a cabin view or copies the config's follow and orbit settings into the
 * vehicle camera controller.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// A camera that follows the player.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public EVP.VehicleCameraController camera_view;
    [HideInInspector]
    public GameObject inside_view;
    GameObject player;
    GameObject driver;
    GameObject steering;

    GameObject player_view_angle;
    public Text[] cameraNoText;

    /// <summary>
    /// Starts at -1 so the first increment in ChangeView yields index 0; ResetCamera also relies on
    /// decrementing it before calling ChangeView.
    /// </summary>
    int camViewindex = -1;

    [HideInInspector]
    public MyBusViewConfig[] camViewConfig;

    public float dist = 11f;
    public float maxDist = 11.5f, minDist = 9.5f;

    GameManager m_gameManager;
    [HideInInspector]
    public EVP.VehicleController vehicleController;

    void Start()
    {
        m_gameManager = GameObject.Find("EventHandling").GetComponent<GameManager>();        
        player = GameObject.FindGameObjectWithTag("Player").gameObject;
        vehicleController = player.GetComponentInParent<EVP.VehicleController> ();

        if (player.transform.Find("InsideView"))
        {
            inside_view = player.transform.Find("InsideView").gameObject;
        }
        player_view_angle = player.transform.Find("CameraView").gameObject;

        // The driver and steering objects are looked up, as the first two children of Body, only
        // when bonus_level is -1.
        if (DataStorage.bonus_level == -1)
        {
            driver = player.transform.Find("Body").GetChild(0).gameObject;
            steering = player.transform.Find("Body").GetChild(1).gameObject;

        }

        camViewConfig = new MyBusViewConfig[player_view_angle.transform.childCount];

        for (int i = 0; i < camViewConfig.Length; i++)
        {
            camViewConfig[i] = player_view_angle.transform.GetChild(i).GetComponent<MyBusViewConfig>();

            // Steering-wheel views stay inactive until selected: SetCamera activates the chosen
            // one, and ChangeView deactivates it again when leaving.
            if (camViewConfig[i].usesSteeringWheel == true)
            {
                camViewConfig[i].gameObject.SetActive(false);
            }
        }

        ChangeView();
    }

    public void SetCamera()
    {
        for (int i = 0; i < cameraNoText.Length; i++)
        {
            cameraNoText[i].text = (camViewindex + 1).ToString();
        }

        // In the cabin view the follow camera controller is turned off and the selected config
        // object takes over, with the driver model hidden and the cabin camera reset.
        if (camViewConfig[camViewindex].usesSteeringWheel)
        {
            inside_view.SetActive(true);
            camera_view.enabled = false;

            camViewConfig[camViewindex].gameObject.SetActive(true);
            driver.SetActive(false);
            player.GetComponentInChildren<CameraCabin>(true).Reset();
        }
        
        else
        {
            if(DataStorage.bonus_level == -1)
            {
                inside_view.SetActive(false);
                camera_view.enabled = true;
                driver.SetActive(true);
            }

            // The config's lookAtPoint is the target when it is set, otherwise the config object's
            // own transform.
            camera_view.target = (camViewConfig[camViewindex].lookAtPoint) ? camViewConfig[camViewindex].lookAtPoint : camViewConfig[camViewindex].transform;
            camera_view.mode = camViewConfig[camViewindex].mode;
            camera_view.smoothFollowSettings.distance = camViewConfig[camViewindex].distance;
            camera_view.smoothFollowSettings.height = camViewConfig[camViewindex].height;

            camera_view.orbitSettings.minVerticalAngle = camViewConfig[camViewindex].minVerticalAngle;
            camera_view.orbitSettings.minDistance = camViewConfig[camViewindex].minDistance;
            camera_view.orbitSettings.maxDistance = camViewConfig[camViewindex].maxDistance;

            player.GetComponent<EVP.VehicleAudio>().SetEngineAudioClip(
                    ( camera_view.mode == EVP.VehicleCameraController.Mode.Fixed) );
            }

        vehicleController.GetComponentInChildren<DashboardConfig> ().LeftCam.SetActive(camViewConfig[camViewindex].usesSteeringWheel);
        vehicleController.GetComponentInChildren<DashboardConfig> ().RightCam.SetActive(camViewConfig[camViewindex].usesSteeringWheel);
    }

    public void ChangeView()
    {
        if (camViewindex >= 0)
        {
            if (camViewConfig[camViewindex].usesSteeringWheel == true)
            {
                camViewConfig[camViewindex].gameObject.SetActive(false);
            }
        }

        // Wraps around the number of configs, so with three views index 2 advances to 0.
        camViewindex = (camViewindex + 1) % camViewConfig.Length;

        SetCamera();
        m_gameManager.ActivateInnerView(camViewConfig[camViewindex].usesSteeringWheel);
    }

    public void PickPassengerView()
    {
        driver.SetActive(true);
    }

    public void ResetCamera()
    {
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1.5f);
        // Stepping back one before ChangeView re-applies the current view instead of advancing.
        // From index 0 the index becomes -1, which skips the deactivation step and lands back on
        // 0.
        camViewindex--;
        ChangeView();
    }
}
