using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Drives the game through the host as a player would.</summary>
public static class Play
{
    public static void Menu()
    {
        Host.Start();
        EngineLoop.Run(8);
        Assert.StartsWith("scene 1 MainMenu", Host.Screen());
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("", Host.Do(command));
    }

    /// <summary>From a fresh start to a career level: a slot of level selection, or the one it offers.</summary>
    public static void Level(string slot = null, int unlocked = 0)
    {
        Menu();
        DataStorage.Level(unlocked);
        Do("click Play", "click Career", "click Play");
        if (slot != null) Do("click " + slot);
        Do("click Select", "wait 0.5");
        Assert.StartsWith("scene 6 Gameplay", Host.Screen());
    }

    public static void Drive(string slot = null, int unlocked = 0)
    {
        Level(slot, unlocked);
        Do("click EngineStart");
    }

    public static GameObject Bus { get { return GameObject.FindGameObjectWithTag("Player"); } }
    public static EVP.VehicleController Car { get { return Bus.GetComponent<EVP.VehicleController>(); } }
    public static GameManager Manager { get { return GameManager.instance; } }
    public static bool Shows(string name) { return GameObject.Find(name) != null; }
    public static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    public static int XP { get { return DataStorage.ExperiencePoints(); } }

    /// <summary>Keeps the accelerator at about the given speed until done, or fails after the time limit.</summary>
    public static void DriveUntil(Func<bool> done, float speed = 3f, float seconds = 60f, string pedal = "Accelerator")
    {
        bool pressed = false;
        for (float t = 0; !done(); t += EngineLoop.timeStep)
        {
            Assert.True(t < seconds, "not done within " + seconds + " s");
            bool want = Math.Abs(Car.speed) < speed;
            if (want != pressed) Do((want ? "press " : "release ") + pedal); else EngineLoop.Frame();
            pressed = want;
        }
        if (pressed) Do("release " + pedal);
    }

    /// <summary>Drives on and steers with an arrow until the bus heads the given way.</summary>
    public static void Turn(string arrow, float heading)
    {
        DriveUntil(() => Car.speed > 4, 6);
        Do("press " + arrow);
        DriveUntil(() => Math.Abs(Mathf.DeltaAngle(Bus.transform.eulerAngles.y, heading)) < 5, 6);
        Do("release " + arrow);
    }

    /// <summary>Parks in the next bay, opens the doors, waits for every passenger and closes them.</summary>
    public static void ServeStop()
    {
        DriveUntil(() => Shows("OpenDoor"));
        Do("click OpenDoor");
        for (int i = 0; i < 3000 && !Shows("CloseDoor"); i++) EngineLoop.Frame();
        Do("click CloseDoor", "wait 2");
    }

    /// <summary>Test setup: the round goes on from stop s, with the bus 12 m before it.</summary>
    public static void JumpToStop(int s)
    {
        GameObject.Find("Stop0").SetActive(false);
        var stop = GameObject.Find("Level" + DataStorage.current_level).transform.Find("Stop" + s).gameObject;
        stop.SetActive(true);
        DataStorage.count_stop = s;
        Bus.transform.position = stop.transform.position - new Vector3(0, 0, 12);
        EngineLoop.Frame();
    }

    public static void Stop()
    {
        Do("press Handbrake");
        while (Car.speed != 0) EngineLoop.Frame();
        Do("release Handbrake");
    }

    /// <summary>What the game prints while the action runs.</summary>
    public static string Printed(Action action)
    {
        var before = Console.Out;
        var captured = new StringWriter();
        Console.SetOut(captured);
        try { action(); } finally { Console.SetOut(before); }
        return captured.ToString();
    }
}
