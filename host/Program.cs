// The start: reads the options, sets the stand-ins, builds the chosen scene in code and runs typed commands frame by frame.
using System;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Returns 2 for an unknown option or scene, and 0 once the command loop ends.
    /// </summary>
    static int Main(string[] args)
    {
        string scene = "game";
        for (int i = 0; i < args.Length; i++)
        {
            // next is null when an option is the last argument, so a value-taking option at the
            // end passes null on.
            string next = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                // Each option that takes a value also steps i past that value, so "--seed 5" uses
                // up both arguments; --offline takes no value.
                case "--scene": scene = next; i++; break;
                case "--prefs": PlayerPrefs.FilePath = next; i++; break;
                case "--server": PlayFab.PlayFabStandIn.StateFile = next; i++; break;
                case "--device": SystemInfo.deviceUniqueIdentifier = next; i++; break;
                // The language name is matched against the SystemLanguage names ignoring case.
                case "--language": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), next, true); i++; break;
                case "--offline": PlayFab.PlayFabStandIn.Offline = true; break;
                case "--seed": UnityEngine.Random.InitState(int.Parse(next)); i++; break;
                // Any unknown option ends the program with exit code 2 before a scene is built.
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        if (scene == "game")
        {
            GameScene.Build();
        }
        else if (scene == "server-gui")
        {
            new GameObject("Main Camera", typeof(Camera));
            new GameObject("VelbetixServerGUI", typeof(VelbetixServerGUI));
        }
        else
        {
            Console.Error.WriteLine("unknown scene " + scene);
            return 2;
        }
        // Start runs only after the chosen scene's objects exist; typed commands are then read
        // until input ends or "quit" is typed.
        Engine.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // Each command is echoed with "> " before it runs, so its output appears under it.
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            Commands.Run(line);
        }
        // Reached both on "quit" and at end of input, so OnApplicationQuit is sent in both cases.
        Engine.Broadcast("OnApplicationQuit");
        return 0;
    }
}
