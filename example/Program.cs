using System;
using UnityEngine;

/// <summary>
/// Plays the Unity host: starts at the loading scene, or at the scene named as the argument, and
/// runs one command a line from standard input until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : null);
        string line;
        while (!Engine.hasQuit && (line = Console.ReadLine()) != null)
        {
            Host.Execute(line, Console.Out);
        }
    }
}
