/*
 * Watches the player vehicle's heading and scores turns against the indicator state. Each frame
 * the yaw is snapped to one of four headings. When the heading moves a quarter turn while the
 * vehicle is on the road and moving, the script awards XP if the matching indicator was on and
 * subtracts XP if it was not. Further scoring is then blocked for five seconds. The left, right
 * and hazard methods toggle the indicator flags and start self-restarting coroutines, which swap
 * the light materials on the car and the dashboard and drive the indicator sound and button
 * blinking. Trigger callbacks on the "Road" layer set isOnTheRoad, and the turn scoring depends on
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IndicatorHandling : MonoBehaviour
{
    public WheelCollider front_left_wheel;
    public Material[] light_mats;
    MessagePopUp message;
    SoundManager sound_manager;
    bool left_indicator;
    bool right_indicator;
    bool alert;
    BlinkingEffect blinking;
    /// <summary>
    /// Holds two renderers: index 0 is the left indicator and index 1 is the right. Start fills
    /// them from children leftIndex and leftIndex + 1 of the player's "Lights" object.
    /// </summary>
    Renderer[] indicator_light = new Renderer[2];

    EVP.VehicleController vehicle_controller;

    /// <summary>
    /// True from the moment a turn is scored until wait() clears it five seconds later. While it is
    /// set, no other turn is scored.
    /// </summary>
    bool check;

    GameObject[] indicatorObjects;
    GameObject eventHandlingObject;
    int leftIndex = 2;
    DirectionChecker m_directionChecker;
    DashboardConfig m_dashBoardConfig;

    /// <summary>
    /// The last snapped heading, always one of requiredTurnAngles. Update compares each new reading
    /// against it.
    /// </summary>
    public int currentTurnAngle;
    int[] requiredTurnAngles = { 0, 90, 180, 270 };

    bool hasTurnedLeft;
    bool hasTurnedRight;

    /// <summary>
    /// Tolerance in degrees around each heading. Heading 0 uses only half of it on each side,
    /// because its window wraps around 360.
    /// </summary>
    int turnRange = 20;

    [HideInInspector]
    public bool isOnTheRoad;

    /// <summary>
    /// Minimum absolute speed for a turn to be scored, so reversing counts as well.
    /// </summary>
    float speedRange = 0.5f;

    private void Start()
    {
        eventHandlingObject = GameObject.Find("EventHandling");
        blinking = eventHandlingObject.GetComponent<BlinkingEffect>();
        message = eventHandlingObject.GetComponent<MessagePopUp>();
        sound_manager = eventHandlingObject.GetComponent<SoundManager>();
        Debug.Log("sound_manager:" + sound_manager);

        vehicle_controller = GameObject.FindGameObjectWithTag("Player").GetComponent<EVP.VehicleController>();
        m_dashBoardConfig = vehicle_controller.GetComponentInChildren<DashboardConfig>();

        m_directionChecker = transform.parent.GetComponentInChildren<DirectionChecker>();
        // A bonus_level of -1 means a normal level. Any other value disables this component, which
        // stops Update.
        if (DataStorage.bonus_level == -1)
        {
            VehicleControl veh_scr = eventHandlingObject.GetComponent<VehicleControl>();
            if (GameObject.FindGameObjectWithTag("Player").transform.Find("Lights"))
            {
                GameObject light = GameObject.FindGameObjectWithTag("Player").transform.Find("Lights").gameObject;

                // i runs over 2 and 3, which fill indicator_light slots 0 and 1.
                for (int i = leftIndex; i < leftIndex + 2; i++)
                    indicator_light[i - leftIndex] = light.transform.GetChild(i).GetComponent<Renderer>();

                for (int i = 0; i < light_mats.Length; i++)
                {
                    // The textures come from the bus texture entry whose index is the player's
                    // sibling position under its parent.
                    light_mats[i].SetTexture("_MainTex", veh_scr.busTextures[veh_scr.player.transform.GetSiblingIndex()].baseImage);
                    light_mats[i].SetTexture("_BumpMap", veh_scr.busTextures[veh_scr.player.transform.GetSiblingIndex()].normalImage);
                }
                indicatorObjects = new GameObject[indicator_light.Length];
                // The first child of each indicator renderer is shown and hidden in step with each
                // blink.
                indicatorObjects[0] = indicator_light[0].transform.GetChild(0).gameObject;
                indicatorObjects[1] = indicator_light[1].transform.GetChild(0).gameObject;
            }

            front_left_wheel = GameObject.FindGameObjectWithTag("Player")
                .transform.Find("WheelCollider").GetChild(0).GetComponent<WheelCollider>();
        }
        else
        {
            enabled = false;
        }
        // Runs even when the component was just disabled, so vehicle_controller must already be
        // found here.
        currentTurnAngle = GetRequiredAngle();
    }

    void Update()
    {
        if (!vehicle_controller)
        {
            return;
        }
        int newAngle = GetRequiredAngle();

        // The flags are cleared every frame, so a turn is seen only in the frame the snapped
        // heading changes.
        hasTurnedLeft = false;
        hasTurnedRight = false;
        // A rise of 90 degrees counts as a right turn and a fall as a left turn, including across
        // the wrap. For example, 0 to 90 is right and 0 to 270 is left. A change of 180, such as 0
        // to 180, sets neither flag.
        if (currentTurnAngle != newAngle)
        {
            if (currentTurnAngle == 0)
            {
                if (newAngle == 90)
                {
                    hasTurnedRight = true;
                }
                else if (newAngle == 270)
                {
                    hasTurnedLeft = true;
                }
            }
            if (currentTurnAngle == 90)
            {
                if (newAngle == 0)
                {
                    hasTurnedLeft = true;
                }
                else if (newAngle == 180)
                {
                    hasTurnedRight = true;
                }
            }
            if (currentTurnAngle == 180)
            {
                if (newAngle == 90)
                {
                    hasTurnedLeft = true;
                }
                else if (newAngle == 270)
                {
                    hasTurnedRight = true;
                }
            }
            if (currentTurnAngle == 270)
            {
                if (newAngle == 0)
                {
                    hasTurnedRight = true;
                }
                else if (newAngle == 180)
                {
                    hasTurnedLeft = true;
                }
            }
            currentTurnAngle = newAngle;
        }

        // Off the road the flags are cleared, but currentTurnAngle has already been updated. A
        // turn made off the road is therefore used up without any score.
        if (!isOnTheRoad)
        {
            hasTurnedLeft = false;
            hasTurnedRight = false;
        }

        if (hasTurnedLeft || hasTurnedRight)
        {
            // Obstacles are keyed by the new heading, and currentObstacle is simply the heading
            // divided by 90.
            GameManager.instance.m_obstaclesController.ActivateObstacles(currentTurnAngle);

            if (currentTurnAngle == 0)
            {
                GameManager.instance.currentObstacle = 0;
            }
            else if (currentTurnAngle == 90)
            {
                GameManager.instance.currentObstacle = 1;
            }
            else if (currentTurnAngle == 180)
            {
                GameManager.instance.currentObstacle = 2;
            }
            else if (currentTurnAngle == 270)
            {
                GameManager.instance.currentObstacle = 3;
            }
        }

        // Below speedRange in either direction, a detected turn is dropped. Its heading change is
        // still recorded.
        if (vehicle_controller.speed >= speedRange ||
            vehicle_controller.speed <= -speedRange)
        {
            if (hasTurnedLeft && !check)
            {
                check = true;
                // With the correct indicator on, UpdateInfo switches both indicators off and adds
                // XP. Otherwise one XPSubtract call is made.
                if (left_indicator)
                    UpdateInfo();
                else
                    message.XPSubtract(1, 10);
                StartCoroutine(wait());
            }

            if (hasTurnedRight && !check)
            {
                check = true;
                if (right_indicator)
                    UpdateInfo();
                else
                    message.XPSubtract(1, 10);
                StartCoroutine(wait());
            }
        }
    }

    /// <summary>
    /// Casts the yaw (0 to 360) to int, which truncates it, then tests the windows in order. For
    /// example, a yaw of 95.7 gives 95, which falls in 71 to 109 and returns 90. Heading 0 accepts
    /// 351 to 359 and 1 to 9. A yaw outside every window, such as 40, keeps the previous heading.
    /// </summary>
    int GetRequiredAngle()
    {
        int angle = (int)vehicle_controller.transform.eulerAngles.y;
        for (int i = 0; i < requiredTurnAngles.Length; i++)
        {
            if (requiredTurnAngles[i] == 0)
            {
                if ((angle > 360 - turnRange / 2 && angle < 360) || (angle > 0 && angle < turnRange / 2))
                {
                    return requiredTurnAngles[i];
                }
            }
            else if (angle > requiredTurnAngles[i] - turnRange &&
                angle < requiredTurnAngles[i] + turnRange)
            {
                return requiredTurnAngles[i];
            }
        }
        return currentTurnAngle;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only colliders on the "Road" layer change isOnTheRoad.
        if (other.gameObject.layer == LayerMask.NameToLayer("Road"))
        {
            isOnTheRoad = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Road"))
        {
            isOnTheRoad = false;
        }
    }

    /// <summary>
    /// If hazard mode is on, Alert() switches it off first, clearing both flags, before the left
    /// flag is toggled. Clearing the right flag makes any right blink loop end on its next pass.
    /// </summary>
    public void LeftIndicator()
    {
        if (alert)
        {
            Alert();
        }
        left_indicator = !left_indicator;
        Debug.Log("indicator chanejrj" + left_indicator);
        sound_manager.IndicatorStart();
        StartCoroutine(BlinkLightLeft());
        right_indicator = false;
        alert = false;
        // The button code is 1 here for left. The other codes are 2 in RightIndicator, 0 in Alert,
        // and -1 in UpdateInfo.
        blinking.ButtonBlinking(left_indicator, 1);
    }
    public void RightIndicator()
    {
        if (alert)
        {
            Alert();
        }
        right_indicator = !right_indicator;
        sound_manager.IndicatorStart();
        StartCoroutine(BlinkLightRight());
        left_indicator = false;
        alert = false;
        blinking.ButtonBlinking(right_indicator, 2);
    }
    /// <summary>
    /// Reward path for a correctly signalled turn. It also switches the indicators off.
    /// </summary>
    void UpdateInfo()
    {
        left_indicator = false;
        right_indicator = false;
        sound_manager.IndicatorStop();
        blinking.ButtonBlinking(false, -1);
        message.XPAdd(1, 20);
    }

    /// <summary>
    /// Hazard mode turns both indicators on. StopAllCoroutines stops any single-side blink loop
    /// first, so only one loop runs per side. A pending wait is started again, so the block after a
    /// scored turn still ends.
    /// </summary>
    public void Alert()
    {
        alert = !alert;
        if (alert)
        {
            StopAllCoroutines();
            if (check)
                StartCoroutine(wait());
            right_indicator = true;
            left_indicator = true;
            Debug.Log("sound_manager:" + sound_manager);
            sound_manager.IndicatorStart();
            StartCoroutine(BlinkLightLeft());
            StartCoroutine(BlinkLightRight());
        }
        else
        {
            // Clearing the flags lets each running blink loop finish its current pass, then stop
            // the sound and end.
            right_indicator = false;
            left_indicator = false;
        }
        blinking.ButtonBlinking(alert, 0);
    }
    /// <summary>
    /// Clears check after five seconds, which reopens turn scoring.
    /// </summary>
    IEnumerator wait()
    {
        Debug.Log("Wait");
        yield return new WaitForSeconds(5);
        check = false;
    }

    /// <summary>
    /// Each pass hides the light object, then checks the flag. If the flag is on, the light is lit
    /// for half a second and unlit for half a second, then a fresh pass starts, giving a one-second
    /// cycle. The flag is read only at the start of a pass, so switching off takes effect after up
    /// to one second.
    /// </summary>
    IEnumerator BlinkLightRight()
    {
        indicatorObjects[1].SetActive(false);

        if (right_indicator)
        {
            sound_manager.IndicatorStart();
            yield return new WaitForSeconds(.5f);
            indicator_light[1].material = light_mats[1];
            m_dashBoardConfig.rightIndicator.GetComponent<Renderer>().material = light_mats[1];
            indicatorObjects[1].SetActive(true);

            yield return new WaitForSeconds(.5f);
            indicator_light[1].material = light_mats[0];
            m_dashBoardConfig.rightIndicator.GetComponent<Renderer>().material = light_mats[0];
            indicatorObjects[1].SetActive(false);
            StartCoroutine(BlinkLightRight());
        }
        else
        {
            sound_manager.IndicatorStop();
        }
    }

    /// <summary>
    /// Same cycle as BlinkLightRight, using slot 0 and the dashboard's left indicator.
    /// </summary>
    IEnumerator BlinkLightLeft()
    {
        indicatorObjects[0].SetActive(false);
        Debug.Log("left_indicator:" + left_indicator);
        if (left_indicator)
        {
            sound_manager.IndicatorStart();
            yield return new WaitForSeconds(.5f);
            indicator_light[0].material = light_mats[1];
            m_dashBoardConfig.leftIndicator.GetComponent<Renderer>().material = light_mats[1];
            indicatorObjects[0].SetActive(true);

            yield return new WaitForSeconds(.5f);
            indicator_light[0].material = light_mats[0];
            m_dashBoardConfig.leftIndicator.GetComponent<Renderer>().material = light_mats[0];
            indicatorObjects[0].SetActive(false);

            // This re-show is undone at once by the next pass, whose first line runs before
            // StartCoroutine returns.
            indicatorObjects[0].SetActive(true);
            StartCoroutine(BlinkLightLeft());
        }
        else
        {
            sound_manager.IndicatorStop();
        }
    }
}
