// The example that plays the Unity player's part: builds a scene (BattleScene, or the one named
// on the command line), runs frames and takes typed commands, one a line, from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        GamePlayer player = new GamePlayer(Console.WriteLine);
        player.Start(args.Length > 0 ? args[0] : "BattleScene");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            player.Run(line);
        }
        player.Run("quit");
        return 0;
    }
}
