// The host example: does Unity's part (scenes, prefabs, frames, input) and reads one command a line from stdin.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Returns 2 for a bad argument. Otherwise it returns 0 after input ends, on quit, or when
        /// the game asks to quit.
        /// </summary>
        public static int Main(string[] args)
        {
            StandIn.Reset();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--platform" && i + 1 < args.Length)
                {
                    // The platform name is parsed ignoring case.
                    StandIn.Platform = Enum.Parse<RuntimePlatform>(args[++i], true);
                }
                else if (args[i] == "--device" && i + 1 < args.Length)
                {
                    // "--device Name=Value" splits at the first '=' only, so the value may contain
                    // '='. A bare "Name" stores an empty value.
                    string[] kv = args[++i].Split('=', 2);
                    AndroidActivity.Settings[kv[0]] = kv.Length > 1 ? kv[1] : "";
                }
                else
                {
                    Console.Error.WriteLine("usage: Host [--platform Android|IPhonePlayer|LinuxPlayer] [--device Name=Value]...");
                    return 2;
                }
            }
            Scenes.RegisterAll();
            // The load scene gets one frame before any command is read.
            StandIn.LoadScene("s_Load");
            StandIn.Frame();
            bool ended = false;
            string line;
            while (!ended && !StandIn.QuitRequested && (line = Console.ReadLine()) != null)
            {
                try
                {
                    // A failing command prints its message and the loop moves on to the next line.
                    ended = !Commands.Run(line);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("error: " + e.Message);
                }
            }
            // If input runs out, up to five more frames let pending work finish. They are skipped
            // after quit.
            for (int i = 0; i < 5 && !ended && !StandIn.QuitRequested; i++)
            {
                StandIn.Frame();
            }
            StandIn.Out.Flush();
            return 0;
        }
    }
}
