// The Unity player's stand-in: starts the game on the menu scene, then takes the player's
// commands from standard input, one per line, until quit or the end of input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Shell.Start();
        Console.WriteLine(Shell.Show());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string answer = Shell.Run(line);
            if (answer.Length > 0) Console.WriteLine(answer);
        }
        // Unity writes the saved settings on quit.
        PlayerPrefs.Save();
    }
}
