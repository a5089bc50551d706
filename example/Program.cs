// Plays the Unity host's part: the console start of the game. Each line typed on standard input is
// one command (see Game); the game's log lines are printed as they come. It ends at the end of input
// or when the game quits.
using System;

public static class Program
{
    public static void Main()
    {
        Game.RealTime = true;
        Game.Boot(Console.Out);
        string line;
        while (!Game.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Game.Do(line, Console.Out);
        }
    }
}
