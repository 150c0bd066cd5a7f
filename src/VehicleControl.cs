/*
 * Turns UI, tilt and steering-wheel input into driving commands for the object tagged "Player",
 * and drives that vehicle's lights, gear indicator, wipers and camera distance. Start caches
 * sibling components, then PlayerManage finds the player, enables its input component and wires
 * its lights. When bonus_level is -1 it also wires wipers, spotlights and head and reverse lights,
 * and textures their materials from busTextures. Button handlers only store state (velocity,
 * steer_value, gear_value), and Update writes that state into the input component every frame.
 * ChangeGear, kept in gearSwitchingRoutine so a newer input can stop it, shows brake lights while
 * the vehicle still moves against the requested direction and reverse lights once it rolls
 * backward. Braking also starts CameraClose, while Update eases the camera back out whenever the
 * vehicle moves without the handbrake.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
public class VehicleControl : MonoBehaviour
{
    /// <summary>
    /// Index 0 is shown when gear_value is 1; index 1 is shown for any other gear value.
    /// </summary>
    public GameObject[] gear_box;
    public GameObject seat_belt_btn;
    Renderer headlight;
    /// <summary>
    /// Index 0 is the unlit look and index 1 the lit look; the reverse and brake material pairs
    /// follow the same order.
    /// </summary>
    public Material[] headlight_material;
    Renderer reverselight;
    public Material[] reverselight_material;
    Renderer brakelight;
    public Material[] brakelight_material;
    GameObject[] brakeLightObjects;
    GameObject[] headLightObjects;
    GameObject[] reverseLightObjects;
    public Text speed_text;
    [HideInInspector]
    public GameObject player;
    EVP.VehicleStandardInput vc;
    SteeringWheel steer_wheel;
    Rigidbody vehicle_rigidbody;
    public GameObject wiper;
    Animation[] wiper_anim = new Animation[2];
    GameObject[] spotlights = new GameObject[2];
    MessagePopUp message;
    float velocity;
    float steer_value;
    int input_choice;
    int driving_choice;
    bool is_game_over;
    bool spot_light;
    int gear_value;
    bool seat_belt;
    /// <summary>
    /// Starts at -1 so the first BusWiper call flips it to 1 and starts the wipers; after that it
    /// alternates between -1 and 1.
    /// </summary>
    int bus_wiper = -1;
    bool isBrakePressed;
    CameraControl m_CameraControl;
    /// <summary>
    /// Fraction of the remaining gap covered per lerp step: easing a distance of 10 toward 5 moves
    /// it to 10 + (5 - 10) * 0.015 = 9.925.
    /// </summary>
    float lerpTime = 0.015f;
    public BusTexture[] busTextures;
    SoundManager m_soundManager;

    Coroutine gearSwitchingRoutine;
    Coroutine cameraEffectsRoutine;


    void Start()
    {
        message = GetComponent<MessagePopUp>();
        m_CameraControl = GetComponent<CameraControl>();
        m_soundManager = GetComponent<SoundManager>();
        PlayerManage();


    }

    public void PlayerManage()
    {
        steer_wheel = GetComponent<SteeringWheel>();

        // The player's sibling index later picks its busTextures entry, so busTextures must follow
        // the order of the vehicles under their shared parent.
        player = GameObject.FindGameObjectWithTag("Player");
        vc = player.GetComponent<EVP.VehicleStandardInput>();
        vc.enabled = true;
        vehicle_rigidbody = player.GetComponent<Rigidbody>();

        // Only in this case are wipers, spotlights, headlights and reverse lights wired; otherwise
        // reverselight stays null and ShowReverseEffects only makes the sound call.
        if (DataStorage.bonus_level == -1)
        {
            for (int i = 0; i < spotlights.Length; i++)
            {
                // The loop count comes from spotlights (2), so "BusWiper" needs at least two
                // children with Animation components.
                wiper_anim[i] = player.transform.Find("BusWiper").transform.GetChild(i).GetComponent<Animation>();
                if (player.transform.Find("Lights"))
                {
                    // The spotlights are the first two children of the Lights child at index 1,
                    // which is also the headlight renderer found below.
                    spotlights[i] = player.transform.Find("Lights").transform.GetChild(1).GetChild(i).gameObject;

                }
            }

            if (player.transform.Find("Lights"))
            {
                headlight = player.transform.Find("Lights").transform.GetChild(1).GetComponent<Renderer>();
                reverselight = player.transform.Find("Lights").transform.GetChild(4).GetComponent<Renderer>();
            }

            wiper = player.transform.Find("BusWiper").transform.GetChild(0).gameObject;

            for (int i = 0; i < headlight_material.Length; i++)
            {
                // SetTexture acts on the material assets themselves, so every renderer using them
                // shows the current player's textures.
                headlight_material[i].SetTexture("_MainTex", busTextures[player.transform.GetSiblingIndex()].baseImage);
                headlight_material[i].SetTexture("_BumpMap", busTextures[player.transform.GetSiblingIndex()].normalImage);

            }
            if (headlight)
            {
                headLightObjects = new GameObject[headlight.transform.childCount];
                for (int i = 0; i < headLightObjects.Length; i++)
                {
                    headLightObjects[i] = headlight.transform.GetChild(i).gameObject;
                }
            }



            for (int i = 0; i < reverselight_material.Length; i++)
            {
                reverselight_material[i].SetTexture("_MainTex", busTextures[player.transform.GetSiblingIndex()].baseImage);
                reverselight_material[i].SetTexture("_BumpMap", busTextures[player.transform.GetSiblingIndex()].normalImage);
            }
            if (reverselight)
            {
                reverseLightObjects = new GameObject[reverselight.transform.childCount];
                for (int i = 0; i < reverseLightObjects.Length; i++)
                {
                    reverseLightObjects[i] = reverselight.transform.GetChild(i).gameObject;
                }
            }



        }
        if (player.transform.Find("Lights"))
        {
            brakelight = player.transform.Find("Lights").transform.GetChild(0).GetComponent<Renderer>();

            for (int i = 0; i < brakelight_material.Length; i++)
            {
                // Unlike the head and reverse loops, a missing base or normal image leaves that
                // texture slot unchanged.
                if (busTextures[player.transform.GetSiblingIndex()].baseImage)
                    brakelight_material[i].SetTexture("_MainTex", busTextures[player.transform.GetSiblingIndex()].baseImage);
                if (busTextures[player.transform.GetSiblingIndex()].normalImage)
                    brakelight_material[i].SetTexture("_BumpMap", busTextures[player.transform.GetSiblingIndex()].normalImage);
            }
            // These children are switched on and off together with the brake material.
            brakeLightObjects = new GameObject[brakelight.transform.childCount];
            for (int i = 0; i < brakeLightObjects.Length; i++)
            {
                brakeLightObjects[i] = brakelight.transform.GetChild(i).gameObject;
            }
        }


    }


    void Update()
    {
        if (vc != null)
        {
            // The signed velocity is split into two non-negative inputs: 1 gives forward 1 and
            // reverse 0, -1 gives forward 0 and reverse 1, and 0 zeroes both.
            vc.ForwardValue = Mathf.Clamp01(velocity);
            vc.ReverseValue = Mathf.Clamp01(-velocity);

            // 0 takes the value from SteerInput, 2 the SteeringWheel's clamped value and 1 the
            // device tilt on x; any other choice leaves steerInput as it was.
            if (input_choice == 0)
            {
                vc.target.steerInput = steer_value;
            }
            else if (input_choice == 2)
            {
                vc.target.steerInput = steer_wheel.GetClampedValue();
            }
            else if (input_choice == 1)
            {
                vc.target.steerInput = Input.acceleration.x;
            }

            speed_text.text = string.Empty + getVehicleSpeed();


            // Each moving frame without the handbrake moves the camera one lerp step toward
            // maxDist.
            if (getVehicleSpeed() != 0 && !isBrakePressed)
            {
                doCameraFar();
            }


        }
    }



    /// <summary>
    /// Returns the magnitude of the speed, so reversing reads the same as driving forward.
    /// </summary>
    public int getVehicleSpeed()
    {
        float speed_value = vc.target.speed;
        if (speed_value < 0)
            speed_value = -speed_value;

        // Scales the speed: Lerp halfway between s and 6s gives 3.5s, so a target speed of 10
        // reads as 35 before truncation to int.
        speed_value = Mathf.Lerp(speed_value, speed_value * 6, 0.5f);

        return (int)speed_value;

    }

    public void GearInput(int value)
    {
        gear_value = value;

        if (gear_value == 1)
        {
            gear_box[0].SetActive(true);
            gear_box[1].SetActive(false);
        }
        else
        {
            gear_box[1].SetActive(true);
            gear_box[0].SetActive(false);
        }

    }

    public void SeatBelt()
    {
        seat_belt_btn.SetActive(false);
        seat_belt = true;
        message.SeatBelt();
    }

    /// <summary>
    /// The first throttle input also counts as fastening the belt, but it skips the message that
    /// SeatBelt shows.
    /// </summary>
    public void VelocityInput(int value)
    {
        if (!seat_belt)
        {
            seat_belt_btn.SetActive(false);
            seat_belt = true;
        }
        // In gear mode the input is multiplied by gear_value, so pressing 1 in gear -1 gives
        // velocity -1 (reverse); gear_value is 0 until GearInput runs, and then velocity stays 0.
        if (driving_choice == 1)
        {
            velocity = value * gear_value;

            // Stops the earlier ChangeGear so that only one routine at a time sets the brake and
            // reverse lights.
            if (gearSwitchingRoutine != null)
                StopCoroutine(gearSwitchingRoutine);

            // A release (value 0), or a gear that is neither 1 nor -1, clears both light effects
            // instead of starting a routine.
            if (gear_value == -1 && value != 0)
            {
                gearSwitchingRoutine = StartCoroutine(ChangeGear(true));
            }
            else if (gear_value == 1 && value != 0)
            {
                gearSwitchingRoutine = StartCoroutine(ChangeGear(false));

            }
            else
            {
                ShowReverseEffects(false);
                ShowBrakeEffects(false);
            }

        }
        else
        {
            velocity = value;
            if (gearSwitchingRoutine != null)
                StopCoroutine(gearSwitchingRoutine);

            if (value == 0)
            {
                ShowReverseEffects(false);
                ShowBrakeEffects(false);
            }
            else
            {
                // Without gears, throttle is always a forward request; reversing goes through
                // BrakeInput.
                gearSwitchingRoutine = StartCoroutine(ChangeGear(false));
            }

        }


    }

    /// <summary>
    /// In gear mode the brake is the handbrake; otherwise it doubles as reverse, so value 1 sets
    /// velocity to -1 and tracks the change of direction with ChangeGear(true).
    /// </summary>
    public void BrakeInput(int value)
    {
        if (driving_choice == 1)
        {
            Handbrake(value);
            ShowReverseEffects(false);

        }
        else
        {
            velocity = value * -1;
            if (value != 0)
            {
                if (gearSwitchingRoutine != null)
                    StopCoroutine(gearSwitchingRoutine);
                gearSwitchingRoutine = StartCoroutine(ChangeGear(true));
            }
            else
            {
                if (gearSwitchingRoutine != null)
                    StopCoroutine(gearSwitchingRoutine);
                ShowReverseEffects(false);
                ShowBrakeEffects(false);

            }
        }
    }

    /// <summary>
    /// Brake lights show only when the vehicle moves faster than 1 against the request; a speed of
    /// 0.5 shows none. The loop then waits frame by frame until speed crosses zero in the requested
    /// direction. Example: speed 5 with reversing requested lights the brakes, waits until speed
    /// drops below 0, then turns the brakes off and the reverse lights on.
    /// </summary>
    IEnumerator ChangeGear(bool isReversing)
    {
        ShowBrakeEffects(vc.target.speed > 1f && isReversing || vc.target.speed < -1f && !isReversing);

        while (vc.target.speed >= 0f && isReversing || vc.target.speed <= 0f && !isReversing)
        {
            yield return 0;
        }
        ShowBrakeEffects(false);

        if (vc.target.speed < 0f && isReversing)
        {
            ShowReverseEffects(true);
        }
        else
        {
            ShowReverseEffects(false);

        }

    }


    void ShowBrakeEffects(bool shouldBrake)
    {
        // Does nothing when there is no brake light; brakeLightObjects is filled wherever
        // brakelight is set, so the loop below has its array.
        if (brakelight)
        {

            if (shouldBrake)
            {

                brakelight.material = brakelight_material[1];
                // The routine pulls the camera closer; it is stopped again when braking ends, and
                // an earlier one is stopped before it starts.
                if (cameraEffectsRoutine != null)
                    StopCoroutine(cameraEffectsRoutine);
                cameraEffectsRoutine = StartCoroutine(CameraClose());

            }
            else
            {
                if (cameraEffectsRoutine != null)
                    StopCoroutine(cameraEffectsRoutine);

                brakelight.material = brakelight_material[0];

            }
            for (int i = 0; i < brakeLightObjects.Length; i++)
            {
                brakeLightObjects[i].SetActive(shouldBrake);
            }

        }
    }
    /// <summary>
    /// The sound call runs even without reverse lights, and it receives the negated flag.
    /// </summary>
    void ShowReverseEffects(bool shouldReverse)
    {


        if (reverselight)
        {
            if (shouldReverse)
            {
                reverselight.material = reverselight_material[1];
            }
            else
            {
                reverselight.material = reverselight_material[0];
            }

            for (int i = 0; i < reverseLightObjects.Length; i++)
            {
                reverseLightObjects[i].SetActive(shouldReverse);
            }


        }
        m_soundManager.Reverse(!shouldReverse);
    }

    /// <summary>
    /// A value of 1 also sets isBrakePressed, which stops Update from pulling the camera back. The
    /// brake sound needs a displayed speed above 10, meaning (int)(3.5 * |speed|) of at least 11,
    /// or a target speed of about 3.14.
    /// </summary>
    public void Handbrake(int value)
    {

        isBrakePressed = value == 1;

        vc.target.handbrakeInput = value;
        if (brakelight)
        {
            ShowBrakeEffects(value == 1);
        }
        if (value == 1 && getVehicleSpeed() > 10)
        {
            m_soundManager.BrakeSound();
        }

    }

    /// <summary>
    /// Eases toward minDist only while the vehicle moves. ShowBrakeEffects or StopInput stop it
    /// early.
    /// </summary>
    IEnumerator CameraClose()
    {

        while (m_CameraControl.camera_view.smoothFollowSettings.distance > m_CameraControl.minDist)
        {
            if (getVehicleSpeed() != 0)
            {
                m_CameraControl.camera_view.smoothFollowSettings.distance = Mathf.Lerp(m_CameraControl.camera_view.smoothFollowSettings.distance, m_CameraControl.minDist, lerpTime);
            }

            yield return 0;


        }
    }

    IEnumerator CameraFar()
    {
        while (m_CameraControl.camera_view.smoothFollowSettings.distance < m_CameraControl.maxDist)
        {
            Debug.Log("getVehicleSpeed():" + getVehicleSpeed());

            m_CameraControl.camera_view.smoothFollowSettings.distance = Mathf.Lerp(m_CameraControl.camera_view.smoothFollowSettings.distance, m_CameraControl.maxDist, lerpTime);
            yield return 0;
        }
    }

    /// <summary>
    /// Takes a single lerp step per call instead of running a routine; Update calls it each
    /// eligible frame.
    /// </summary>
    void doCameraFar()
    {
        if (m_CameraControl.camera_view.smoothFollowSettings.distance < m_CameraControl.maxDist)
        {
            m_CameraControl.camera_view.smoothFollowSettings.distance = Mathf.Lerp(m_CameraControl.camera_view.smoothFollowSettings.distance, m_CameraControl.maxDist, lerpTime);
        }


    }



    //Methods used by GAME MANAGER////////////////////////////////

    public void StopAudioSource(bool value)
    {

        is_game_over = value;

    }

    public void SteerInput(int value)
    {
        steer_value = value;

    }

    public void SteeringInputChoice(int value)
    {
        input_choice = value;


    }

    /// <summary>
    /// Switching to gear mode always resets the selection to forward gear.
    /// </summary>
    public void DrivingInputChoice(int value)
    {
        driving_choice = value;

        if (driving_choice == 1)
        {
            GearInput(1);
        }


    }

    /// <summary>
    /// Turning the wipers off does not stop the animations; it only switches their wrap mode to
    /// Once.
    /// </summary>
    public void BusWiper()
    {
        bus_wiper = -bus_wiper;

        if (bus_wiper == 1)
        {
            for (int i = 0; i < 2; i++)
            {
                wiper_anim[i].Play();
                wiper_anim[i].wrapMode = WrapMode.Loop;
            }
        }
        else
        {
            wiper_anim[0].wrapMode = WrapMode.Once;
            wiper_anim[1].wrapMode = WrapMode.Once;
        }

    }

    /// <summary>
    /// Relies on the spotlights, headlight and headLightObjects wired under bonus_level -1.
    /// </summary>
    public void SpotLights()
    {

        spot_light = !spot_light;
        spotlights[0].SetActive(spot_light);
        spotlights[1].SetActive(spot_light);
        if (spot_light)
        {
            headlight.material = headlight_material[1];
        }
        else
        {
            headlight.material = headlight_material[0];
        }

        for (int i = 0; i < headLightObjects.Length; i++)
        {
            headLightObjects[i].SetActive(spot_light);
        }


    }



    // value : Handbrake On/Off
    public void StopInput(bool value)
    {
        velocity = 0;
        steer_value = 0;
        vc.target.throttleInput = 0;
        if (value)
        {

            Handbrake(1);

        }
        else
        {
            Handbrake(0);
            BrakeInput(0);

        }

        if (gearSwitchingRoutine != null)
            StopCoroutine(gearSwitchingRoutine);

        if (cameraEffectsRoutine != null)
            StopCoroutine(cameraEffectsRoutine);

    }
    /// <summary>
    /// Each indicator call looks up IndicatorHandling among the player's children again.
    /// </summary>
    public void Alert()
    {
        player.GetComponentInChildren<IndicatorHandling>().Alert();
    }
    public void LeftIndicator()
    {
        player.GetComponentInChildren<IndicatorHandling>().LeftIndicator();
    }
    public void RightIndicator()
    {
        player.GetComponentInChildren<IndicatorHandling>().RightIndicator();
    }
}
