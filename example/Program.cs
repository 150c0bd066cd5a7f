// The start: runs the game through the host and reads typed commands until quit or the end of input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        // The splash screen runs by itself until the main menu comes.
        while (Application.loadedLevel == 0) EngineLoop.Frame();
        EngineLoop.Frame();
        Console.WriteLine(Host.Screen());
        string line;
        while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Host.Do(line);
            if (output != "") Console.WriteLine(output);
        }
    }
}
