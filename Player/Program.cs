/*
 * Console entry point. It reads --scene and --data as pairs and starts Host on that scene with the
 * data folder made absolute. It then passes each input line to Host.Run and prints the result
 * until input ends or a quit is requested.
 */
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// dotnet run --project Player [-- --scene NAME] [--data DIR]: starts the game, then reads one command
    /// a line from standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "00-Opening", data = "player-data";
            // An unknown flag, or one without a value, prints usage and exits with code 2.
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 < args.Length && args[i] == "--scene") scene = args[i + 1];
                else if (i + 1 < args.Length && args[i] == "--data") data = args[i + 1];
                else
                {
                    Console.Error.WriteLine("usage: Player [--scene NAME] [--data DIR]");
                    return 2;
                }
            }
            Host.Start(scene, Path.GetFullPath(data));
            Console.WriteLine("Type look, click NAME, key KEY, wait SECONDS ... or quit.");
            while (!Engine.QuitRequested)
            {
                // The prompt is shown only when reading from a terminal.
                if (!Console.IsInputRedirected) Console.Write("> ");
                string line = Console.ReadLine();
                if (line == null) break;
                Console.Write(Host.Run(line));
            }
            return 0;
        }
    }
}
