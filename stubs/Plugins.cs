// Stand-ins for the game's plug-ins: EVP vehicle physics, ConsoliAds (ads), Sdkbox (billing),
// GameAnalyticsSDK (analytics), bl_MiniMap (minimap) and the standard assets' AICharacterControl.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace EVP
{
    /// <summary>Moves the vehicle for real from throttle, handbrake and steer input, with gears.</summary>
    public class VehicleController : MonoBehaviour
    {
        public float throttleInput, steerInput, handbrakeInput;
        public float maxSpeedForward = 27.8f, maxSpeedReverse = 4f;
        public float maxDriveForce = 8000f, maxBrakeForce = 20000f;
        public float maxSteerAngle = 35f, wheelbase = 6f;
        public AudioClip[] gearShiftingClips;
        public float[] targetSpeedForGear = new float[0];
        public float gearShiftingForwardDelay = 0.35f, gearShiftingReverseDelay = 1.5f;

        public float speed { get; private set; }
        public int currentGear { get; private set; }
        public int direction { get; private set; }
        public bool changingGear { get { return shiftUntil > Time.time; } }
        float shiftUntil;
        float mass { get { Rigidbody body = GetComponent<Rigidbody>(); return body ? body.mass : 1000f; } }

        public float getSpeed() { return Math.Abs(speed) * 3.6f; }
        public float getRPM()
        {
            float low = currentGear > 0 ? targetSpeedForGear[currentGear - 1] : 0f;
            float high = currentGear < targetSpeedForGear.Length ? targetSpeedForGear[currentGear] : maxSpeedForward;
            return 800f + 2200f * Mathf.Clamp01((Math.Abs(speed) - low) / Math.Max(high - low, 0.1f));
        }

        void FixedUpdate()
        {
            float dt = Time.deltaTime;
            float brake = maxBrakeForce / mass * dt;
            float wanted = Math.Sign(throttleInput);
            if (wanted != 0 && speed * wanted < -0.05f)
                speed = Math.Sign(speed) * Math.Max(Math.Abs(speed) - brake, 0f);
            else if (wanted != 0)
            {
                if (wanted < 0 && direction >= 0) { direction = -1; shiftUntil = Time.time + gearShiftingReverseDelay; }
                if (wanted > 0 && direction < 0) direction = 0;
                if (!changingGear)
                    speed = Mathf.Clamp(speed + throttleInput * maxDriveForce / mass * dt, -maxSpeedReverse, maxSpeedForward);
            }
            else speed = Math.Sign(speed) * Math.Max(Math.Abs(speed) - 0.3f * dt, 0f);
            if (handbrakeInput > 0) speed = Math.Sign(speed) * Math.Max(Math.Abs(speed) - handbrakeInput * brake, 0f);

            int gear = 0;
            while (gear < targetSpeedForGear.Length - 1 && Math.Abs(speed) > targetSpeedForGear[gear]) gear++;
            if (speed > 0 && gear != currentGear) shiftUntil = Time.time + gearShiftingForwardDelay;
            currentGear = gear;
            if (speed > 0.05f) direction = currentGear;

            float yawRate = speed * (float)Math.Tan(Mathf.Clamp(steerInput, -1, 1) * maxSteerAngle * Math.PI / 180) / wheelbase;
            transform.Rotate(new Vector3(0, yawRate * dt * 180f / (float)Math.PI, 0));
            transform.position += transform.forward * (speed * dt);
        }
    }

    /// <summary>Turns ForwardValue and ReverseValue into the target's throttle while enabled.</summary>
    public class VehicleStandardInput : MonoBehaviour
    {
        public VehicleController target;
        public float ForwardValue, ReverseValue;
        /// <summary>
        /// Unlike the standard assets' AICharacterControl, this stub does not feed a
        /// ThirdPersonCharacter. It only sets the agent's destination.
        /// </summary>
        void Update() { if (target) target.throttleInput = ForwardValue - ReverseValue; }
    }

    /// <summary>Places its camera on the target by mode and settings.</summary>
    public class VehicleCameraController : MonoBehaviour
    {
        public enum Mode { SmoothFollow, MouseOrbit, Fixed }
        public class SmoothFollowSettings { public float distance = 10f, height = 5f; }
        public class OrbitSettings { public float minVerticalAngle, minDistance = 5f, maxDistance = 15f; }
        public Mode mode = Mode.SmoothFollow;
        public Transform target;
        public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();
        public OrbitSettings orbitSettings = new OrbitSettings();

        void LateUpdate()
        {
            if (!target) return;
            if (mode == Mode.SmoothFollow)
                transform.position = target.position - target.forward * smoothFollowSettings.distance + Vector3.up * smoothFollowSettings.height;
            else if (mode == Mode.MouseOrbit)
                transform.position = target.position - target.forward * orbitSettings.maxDistance;
            else
                transform.position = target.position;
            transform.rotation = target.rotation;
        }
    }

    /// <summary>The engine sound, heard while enabled; no clip plays here, inside the bus or out.</summary>
    public class VehicleAudio : MonoBehaviour
    {
        public void SetEngineAudioClip(bool interior) { }
    }
}

/// <summary>The ad SDK: rewarded videos complete on the next frame, as for a viewer who watched them.</summary>
public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event Action onRewardedVideoAdCompletedEvent;
    public Sdkbox.IAP purchase_handler;
    public string moreFunURL = "", rateUsURL = "";
    public bool bannerShown;
    public int interstitialsShown;
    bool rewardedShowing;

    void Awake() { Instance = this; DontDestroyOnLoad(gameObject); }
    /// <summary>
    /// The userConsent argument is ignored and nothing starts here, whereas the real ad SDK sets up
    /// its ad networks on initialize.
    /// </summary>
    public void initialize(bool userConsent) { }
    public void LoadRewarded(int sceneIndex) { }
    public void ShowRewardedVideo(int sceneIndex) { rewardedShowing = true; Debug.Log("ConsoliAds: rewarded video " + sceneIndex); }
    public void ShowBanner(int sceneIndex) { bannerShown = true; }
    public void HideBanner() { bannerShown = false; }
    public void hideAllAds() { bannerShown = false; }
    public void ShowInterstitial(int sceneIndex) { interstitialsShown++; Debug.Log("ConsoliAds: interstitial " + sceneIndex); }
    public string MoreFunURL() { return moreFunURL; }
    public string RateUsURL() { return rateUsURL; }
    void Update()
    {
        if (!rewardedShowing) return;
        rewardedShowing = false;
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}

namespace Sdkbox
{
    public class Product { public string name; }

    /// <summary>Billing: every purchase and restore answers unpaid; only a test's own call answers paid.</summary>
    public class IAP : MonoBehaviour
    {
        public class Callbacks
        {
            public UnityEvent<Product> onSuccess = new UnityEvent<Product>();
        }
        public Callbacks callbacks = new Callbacks();
        public void Purchase(string name) { Console.WriteLine("store: " + name + " not paid"); }
        public void Restore() { Console.WriteLine("store: nothing to restore"); }
        /// <summary>For tests only: the store answers that the product was paid.</summary>
        public void AnswerPaidForTest(string name) { callbacks.onSuccess.Invoke(new Product { name = name }); }
    }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete, Fail }

    /// <summary>Logs each event.</summary>
    public static class GameAnalytics
    {
        public static bool initialized;
        /// <summary>
        /// This only sets a flag. The real GameAnalytics.Initialize reads its settings and starts
        /// an analytics session.
        /// </summary>
        public static void Initialize() { initialized = true; }
        public static void NewDesignEvent(string eventName, float value = 0f) { Record("design " + eventName + " " + value); }
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2) { Record("progression " + status + " " + p1 + p2); }
        static void Record(string e) { Debug.Log("GameAnalytics: " + e); }
    }
}

/// <summary>The minimap: follows its target, and shows small or full screen.</summary>
public class bl_MiniMap : MonoBehaviour
{
    public static bool isFullScreen;
    public GameObject Target;
    public void SetTarget(GameObject target) { Target = target; }
    public void ToggleSize() { transform.localScale = isFullScreen ? new Vector3(2, 2, 2) : Vector3.one; }
    void Update() { if (Target) transform.position = Target.transform.position; }
}

/// <summary>A minimap marker: SetPrefab puts a copy of the marker prefab on this item.</summary>
public class bl_MiniMapItem : MonoBehaviour
{
    public void SetPrefab(GameObject prefab)
    {
        GameObject marker = Instantiate(prefab);
        marker.transform.position = transform.position;
    }
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>Walks its NavMeshAgent toward the target.</summary>
    public class AICharacterControl : MonoBehaviour
    {
        public Transform target;
        void Update()
        {
            var agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            // Unlike the standard assets' AICharacterControl, which also passes the agent's
            // desired velocity to a ThirdPersonCharacter each frame, this stub only sets the
            // agent's destination.
            if (target && agent) agent.SetDestination(target.position);
        }
    }
}
