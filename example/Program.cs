// Starts the game as Unity's player would, then reads the player's taps from standard input, a line each.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A "wait" always counts as done; only a "hold" or a tap that finds no button prints the notice,
/// and the screen is printed after every non-blank line.
/// </summary>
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
            // Blank lines and lines of only spaces are skipped and print nothing.
            if (line.Length == 0) continue;
            string[] words = line.Split(' ');
            bool done = true;
            // a number of seconds that is no number leaves the line a button's name, which no button has
            if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float wait)) Host.Run(wait);
            else if (words[0] == "hold" && words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float hold)) done = Host.Hold(words[1], hold);
            else done = Host.Tap(line);
            Console.Write((done ? "" : "(no button " + line + " to tap)\n") + Host.Screen());
        }
        Application.Quit();
    }
}
