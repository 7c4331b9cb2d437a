// Starts the game as Unity's player would, then reads the player's taps from standard input, a line each.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.Write(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            string[] words = line.Split(' ');
            bool done = true;
            if (words[0] == "wait" && words.Length == 2) Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
            else if (words[0] == "hold" && words.Length == 3) done = Host.Hold(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
            else done = Host.Tap(line);
            Console.Write((done ? "" : "(no button " + line + " to tap)\n") + Host.Screen());
        }
        Application.Quit();
    }
}
