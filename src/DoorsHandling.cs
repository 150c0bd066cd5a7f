/*
 * Runs the bus stop sequence on the EventHandling object. DoorOpen hides the open button, plays
 * the door animations and moves the civilians at the stop numbered by DataStorage.count_stop.
 * DoorClose reverses the doors, releases the bus, moves to the next stop and, after 1.5 seconds,
 * either shows the completion panel or gets the engine ready to start again. ActiveDoorBtn ties
 * this together by showing or hiding the two door buttons and switching the camera. The bus parts
 * are looked up only in normal levels, where bonus_level is -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class DoorsHandling : MonoBehaviour {

	Animation[] door= new Animation[2];
    public GameObject[] door_btn;
    GameManager manager;
    StopHandling stop_handling;
    MessagePopUp message;
    GameObject fixed_player;
    Transform busStopCamTransform;
    // Use this for initialization
    void Start () {
        if (DataStorage.bonus_level == -1)
        {
            // The first two children of the bus's Door object are used as the two door animations.
            GameObject car_doors = GameObject.FindGameObjectWithTag("Player").transform.Find("Door").gameObject;

            for (int i = 0; i < 2; i++)
            {
                door[i] = car_doors.transform.GetChild(i).GetComponent<Animation>();
            }

            manager = GetComponent<GameManager>();
            message = GetComponent<MessagePopUp>();
            fixed_player = GameObject.FindGameObjectWithTag("Player").transform.Find("FixedPassenger").gameObject;
            busStopCamTransform = GameObject.FindGameObjectWithTag("Player").transform.Find("BusStopCamTransform");
        }
    }

    /// <summary>
    /// Index 0 is the open button and index 1 is the close button. Every call stops the bus through
    /// PlayerStop(true), which is why DoorClose calls PlayerStop(false) after calling this. For
    /// index 0, the call starts pick/drop time, which keeps CivilianCollision from failing the
    /// level, and toggles the engine. When the open button appears, it also adds XP.
    /// </summary>
    public void ActiveDoorBtn(int index, bool value)
    {
        door_btn[index].SetActive(value);
        manager.PlayerStop(true);
        if (index==0)
        {
            GameManager.instance.isPickDropTime = true;
            GameManager.instance.hasEngineStarted = true;
            GameManager.instance.ToggleEngine();
            if (value)
            {
                message.XPAdd(3, 50);

            }
        }
        // Showing the open button turns off the inside view and points a smooth-follow camera at
        // the bus stop transform. Hiding the close button puts the normal camera back.
        if (index == 0 && value)
        {
            if (GetComponent<CameraControl>().inside_view)
            {
                GetComponent<CameraControl>().inside_view.SetActive(false);
            }
            GetComponent<CameraControl>().camera_view.enabled = true;
            GetComponent<CameraControl>().camera_view.mode = EVP.VehicleCameraController.Mode.SmoothFollow;
            GetComponent<CameraControl>().camera_view.target= busStopCamTransform;
        }
        else if ( index == 1 && !value)
        {
            GetComponent<CameraControl>().SetCamera();
        }
    }
    public void DoorOpen()
    {
        for (int i=0;i < 2; i++)
        {
            door[i].Play("DoorOpen");
        }
        ActiveDoorBtn(0, false);
        // count_stop has not been increased yet, so the first stop opened is the object named
        // "Stop0".
        stop_handling = GameObject.Find("Stop" + DataStorage.count_stop).GetComponent<StopHandling>();
        stop_handling.CivilianMove();
    }

    public void DoorClose()
    {
        for (int i = 0; i < 2; i++)
        {
            door[i].Play("DoorClose");
        }
        ActiveDoorBtn(1, false);
        manager.PlayerStop(false);
       
        // The stop counter goes up before the coroutine runs, so the check for count_stop == 1
        // inside it is true right after the first stop closes.
        DataStorage.count_stop++;
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
       
        yield return new WaitForSeconds(1.5f);
        // If the level is complete, panel 3 opens. Otherwise pick/drop time ends and the engine
        // start animation is turned back on.
        if (DataStorage.level_complete)
        {
            manager.ActivePanel(3);
        }
        else
        {
            GameManager.instance.isPickDropTime = false;
            GameManager.instance.engine_start.GetComponent<Animation>().enabled = true;

        }
        if (DataStorage.count_stop == 1)
        {
            fixed_player.SetActive(true);
        }
    }
}
