// The host: does Unity's part for the game's scripts. It registers the seven scenes, starts a clean
// world, steps frames at a fixed time step and carries out the typed commands that stand for touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Indexed by build index, in the same order as the RegisterScene calls. Screen looks it up
    /// with Application.loadedLevel.
    /// </summary>
    static readonly string[] sceneNames = { "Splash", "MainMenu", "ModeSelection", "VehicleSelection", "LevelSelection", "Loading", "Gameplay" };
    /// <summary>
    /// Taken on the first Start only. Each later Start writes these values back, so every run
    /// begins from the launch values. For reference-type fields the snapshot holds the reference,
    /// not a copy.
    /// </summary>
    static List<(FieldInfo field, object value)> firstStatics;
    /// <summary>
    /// Raised by each sceneLoaded event. Settle watches it to know whether a frame loaded a scene.
    /// </summary>
    static int loads;

    /// <summary>Starts the game as a fresh run would: statics as at launch, no saved prefs, scene 0.</summary>
    public static void Start()
    {
        // Types with open generic parameters are skipped, because their static fields cannot be
        // read. Const and readonly fields are skipped because they cannot be written back.
        var fields = new[] { typeof(GameManager).Assembly, typeof(EngineLoop).Assembly }
            .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsInitOnly && !f.IsLiteral);
        if (firstStatics == null) firstStatics = fields.Select(f => (f, f.GetValue(null))).ToList();
        foreach (var (field, value) in firstStatics) field.SetValue(null, value);
        EngineLoop.Reset();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loads++;
        EngineLoop.RegisterScene(0, Scenes.Splash);
        EngineLoop.RegisterScene(1, Scenes.MainMenu);
        EngineLoop.RegisterScene(2, Scenes.ModeSelection);
        EngineLoop.RegisterScene(3, Scenes.VehicleSelection);
        EngineLoop.RegisterScene(4, Scenes.LevelSelection);
        EngineLoop.RegisterScene(5, Scenes.Loading);
        EngineLoop.RegisterScene(6, Gameplay.Build);
        EngineLoop.LoadScene(0);
    }

    /// <summary>Carries out one typed command and returns what it prints.</summary>
    public static string Do(string line)
    {
        // Empty entries are dropped, so extra spaces between words do no harm.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string rest = string.Join(" ", words.Skip(1));
        // For "hold Left 2", allButLast is "Left" and last is 2. With only one word, Take(-1)
        // yields nothing.
        string allButLast = string.Join(" ", words.Skip(1).Take(words.Length - 2));
        float last = 0;
        bool hasNumber = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out last);
        // Only hold and slide drop a trailing number from the name, so "click Level 3" looks for a
        // button named "Level 3". Without a number, last stays 0, so "wait" alone runs 0.
        string name = hasNumber && (words[0] == "hold" || words[0] == "slide") ? allButLast : rest;
        switch (words[0])
        {
            case "click":
                // Among the enabled buttons with that name, the first interactable one is clicked.
                // The reply tells apart finding no such button from finding only non-interactable
                // ones.
                var shown = Active<Button>(name).Where(b => b.enabled).ToList();
                var button = shown.FirstOrDefault(b => b.interactable);
                if (button == null) return (shown.Count > 0 ? "button is off: " : "no button ") + name;
                button.onClick.Invoke();
                return Settle();
            case "press":
            case "release":
                var control = Active<PointerControl>(name).FirstOrDefault();
                if (control == null) return "no control " + name;
                if (words[0] == "press") control.down.Invoke(); else control.up.Invoke();
                return Settle();
            case "hold":
                // A press error is returned as it stands, without waiting or releasing.
                string held = Do("press " + name);
                if (held != "") return held;
                EngineLoop.Run(last);
                return Do("release " + name);
            case "slide":
                var slider = Active<Slider>(name).FirstOrDefault();
                if (slider == null) return "no slider " + name;
                slider.value = last;
                return Settle();
            case "tilt":
                // Only the x tilt is set. It stays set after this single frame until the next tilt
                // command.
                Input.acceleration = new Vector3(last, 0, 0);
                EngineLoop.Frame();
                return "";
            case "wheel":
                return Wheel(last);
            case "wait":
                EngineLoop.Run(last);
                return "";
            case "show":
                return Screen();
            case "prefs":
                return string.Join("\n", PlayerPrefs.All.Select(p => p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            case "quit":
                EngineLoop.quitRequested = true;
                return "";
        }
        return "unknown command " + words[0];
    }

    /// <summary>Runs the frame that carries out a touch, and one more after each scene it loads, the same one included.</summary>
    static string Settle()
    {
        // Because seen starts at -1, at least one frame always runs. If a frame loads a scene,
        // loads moves from 0 to 1 and one more frame runs; if that frame loads nothing, the loop
        // ends after two frames.
        for (int seen = -1; seen != loads;)
        {
            seen = loads;
            EngineLoop.Frame();
        }
        return "";
    }

    /// <summary>Turns the on-screen wheel by the given degrees from the top and holds it; 0 lets go.</summary>
    static string Wheel(float degrees)
    {
        // Zero lifts the pointer, so the wheel cannot be held at exactly 0 degrees.
        if (degrees == 0) { Input.pointerDown = false; EngineLoop.Frame(); return ""; }
        var wheel = UnityEngine.Object.FindObjectOfType<SteeringWheel>();
        if (wheel == null || !wheel.wheel.gameObject.activeInHierarchy) return "no wheel";
        Vector3 center = wheel.wheel.position;
        // The drag radius is a quarter of the wheel's width, and the pointer first goes down at
        // the top.
        float radius = wheel.wheel.sizeDelta.x / 4, angle = 0;
        Input.mousePosition = center + new Vector3(0, radius, 0);
        Input.pointerDown = true;
        EngineLoop.Frame();
        // Angles run clockwise from the top because x uses sin and y uses cos. Each frame moves at
        // most 60 degrees, so 150 takes the steps 60, 120 and 150, and the pointer stays down
        // afterwards.
        while (angle != degrees)
        {
            angle = Mathf.MoveTowards(angle, degrees, 60);
            double rad = angle * Math.PI / 180;
            Input.mousePosition = center + new Vector3((float)Math.Sin(rad) * radius, (float)Math.Cos(rad) * radius, 0);
            EngineLoop.Frame();
        }
        return "";
    }

    static IEnumerable<T> Active<T>(string name) where T : Component
    {
        // Names must match exactly. Callers take the first match in EngineLoop.Objects order.
        return EngineLoop.Objects.Where(g => g.name == name).Select(g => g.GetComponent<T>()).Where(c => c != null);
    }

    /// <summary>The screen: the scene, each active text, each active button, each other active image and each active slider.</summary>
    public static string Screen()
    {
        // loadedLevel must lie in 0 to 6 to index sceneNames.
        var text = new StringBuilder("scene " + Application.loadedLevel + " " + sceneNames[Application.loadedLevel] + "\n");
        var live = EngineLoop.Objects;
        foreach (var t in live.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled))
            text.Append(t.name + ": " + t.text + "\n");
        bool IsControl(GameObject g) => g.GetComponent<Button>() != null || g.GetComponent<PointerControl>() != null;
        string SpriteOf(Image image) => image?.sprite != null ? "[" + image.sprite.name + "]" : "";
        // Each control shows its sprite name in brackets. "(off)" is added only for a Button that
        // is not interactable.
        var buttons = live.Where(IsControl).Select(g => g.name + SpriteOf(g.GetComponent<Image>()) + (g.GetComponent<Button>()?.interactable == false ? "(off)" : ""));
        text.Append("buttons: " + string.Join(", ", buttons));
        // A fill below 1 is printed with up to two decimals, so a half-filled bar shows 0.5.
        var images = live.Where(g => !IsControl(g)).Select(g => g.GetComponent<Image>()).Where(i => i != null)
            .Select(i => i.name + SpriteOf(i) + (i.fillAmount < 1 ? " " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "")).ToList();
        if (images.Count > 0) text.Append("\nimages: " + string.Join(", ", images));
        var sliders = live.Select(g => g.GetComponent<Slider>()).Where(s => s != null).Select(s => s.name + " " + s.value.ToString("0.##", CultureInfo.InvariantCulture)).ToList();
        if (sliders.Count > 0) text.Append("\nsliders: " + string.Join(", ", sliders));
        return text.ToString();
    }
}

/// <summary>Stands for the scenes' pointer-down and pointer-up events on a held control.</summary>
public class PointerControl : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent down = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent up = new UnityEngine.Events.UnityEvent();
}

/// <summary>Stands for the splash animation, whose event at its end calls SplashScreen.EnableLoading.</summary>
public class SplashAnimation : MonoBehaviour
{
    public float length = 2f;
    /// <summary>
    /// End runs after length seconds, 2 by default, and needs a SplashScreen on the same object.
    /// </summary>
    void Start() { Invoke("End", length); }
    void End() { GetComponent<SplashScreen>().EnableLoading(); }
}
