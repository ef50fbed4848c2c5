using System;
using UnityEngine;

/// <summary>
/// The start: registers the game, loads the first scene (or the one named on the command line), then runs
/// console commands from standard input until quit, end of input or Application.Quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Startup.Boot(Startup.PrefsFile, args.Length > 0 ? args[0] : null);
        Console.WriteLine("Commands: load, wait, click, set, key, axis, button, mouse, touch, move, screen, quit.");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line)) break;
        }
        return 0;
    }
}
