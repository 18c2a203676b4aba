// The example program: it does the engine's part for the game (builds the scenes, runs the frames and takes
// typed commands) and the game itself runs from ApplicationMain. PlayerPrefs are kept in PlayerPrefs.txt
// in the working folder, so the next run starts where this one left.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine(Commands.Help);
        Scenes.Start();
        Engine.Step();
        Console.WriteLine(Commands.Status());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            if (line.Trim() == "") continue;
            string error = Commands.Run(line);
            if (error != null) Console.WriteLine("error: " + error);
            Console.WriteLine(Commands.Status());
        }
        Engine.Quit();
    }
}
