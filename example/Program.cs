using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host: does Unity's part for the game. It registers the scenes, loads GameScene and runs
    /// it at 60 frames a second, driven by one command a line on standard input.
    /// </summary>
    public static class Program
    {
        public const float FrameTime = 1f / 60f;

        public static int Main(string[] args)
        {
            Start(Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.prefs"));
            Console.WriteLine("Commands: tap | drag PIXELS | steer SECONDS | wait SECONDS | click NAME | key NAME | screen | scene NAME | quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                if (!Run(line))
                {
                    return 0;
                }
            }
            StandInHost.Quit();
            return 0;
        }

        /// <summary>
        /// Registers both scenes and loads GameScene, as the player starts the app.
        /// </summary>
        public static void Start(string prefsFile)
        {
            StandInHost.Reset();
            StandInHost.PrefsFile = prefsFile;
            UnityEngine.Random.InitState(1234);
            StandInHost.RegisterScene(GameSceneBuilder.SceneName, GameSceneBuilder.Build);
            StandInHost.RegisterScene(ModulesSceneBuilder.SceneName, ModulesSceneBuilder.Build);
            StandInHost.LoadScene(GameSceneBuilder.SceneName);
            Frames(1);
        }

        /// <summary>
        /// Runs one command. Returns false on quit.
        /// </summary>
        public static bool Run(string line)
        {
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0].ToLowerInvariant())
            {
                case "tap":
                    Tap();
                    break;
                case "drag":
                    Drag(Number(argument));
                    break;
                case "steer":
                    Steer(Number(argument));
                    break;
                case "wait":
                    Wait(Number(argument));
                    break;
                case "click":
                    Click(argument);
                    break;
                case "key":
                    StandInHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                    Frames(1);
                    break;
                case "screen":
                    Console.Write(ScreenReport.Describe());
                    break;
                case "scene":
                    UnityEngine.SceneManagement.SceneManager.LoadScene(argument);
                    Frames(1);
                    break;
                case "quit":
                    StandInHost.Quit();
                    return false;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    break;
            }
            return true;
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        static Vector2 ScreenCentre
        {
            get { return new Vector2(Screen.width / 2f, Screen.height / 2f); }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                StandInHost.Step(FrameTime);
            }
        }

        public static void Wait(float seconds)
        {
            Frames(Mathf.RoundToInt(seconds / FrameTime));
        }

        public static void Tap()
        {
            StandInHost.SetPointer(true, ScreenCentre);
            Frames(1);
            StandInHost.SetPointer(false, ScreenCentre);
            Frames(1);
        }

        /// <summary>
        /// A finger put down, moved sideways by the given pixels over a quarter second, and lifted.
        /// </summary>
        public static void Drag(float pixels)
        {
            var position = ScreenCentre;
            StandInHost.SetPointer(true, position);
            Frames(1);
            int steps = 15;
            for (int i = 0; i < steps; i++)
            {
                position.x += pixels / steps;
                StandInHost.SetPointer(true, position);
                Frames(1);
            }
            StandInHost.SetPointer(false, position);
            Frames(1);
        }

        /// <summary>
        /// Holds the finger and drags toward the next ring ahead each frame, as a player does.
        /// </summary>
        public static void Steer(float seconds)
        {
            SteerUntil(() => false, seconds);
        }

        /// <summary>
        /// Steers until done, or for seconds at most; tells whether it is done.
        /// </summary>
        public static bool SteerUntil(Func<bool> done, float seconds)
        {
            var position = ScreenCentre;
            StandInHost.SetPointer(true, position);
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !done(); i++)
            {
                position.x += Player.SteerPixels();
                StandInHost.SetPointer(true, position);
                Frames(1);
            }
            StandInHost.SetPointer(false, position);
            Frames(1);
            return done();
        }

        /// <summary>
        /// Presses the active button of that name, pointer down and up, as the EventSystem does.
        /// "NAME N" presses the Nth of several (market rows); else the newest one is pressed.
        /// </summary>
        public static bool Click(string argument)
        {
            var words = argument.Split(' ');
            int index = 0;
            string name = words.Length > 1 && int.TryParse(words[words.Length - 1], out index)
                ? string.Join(" ", words, 0, words.Length - 1) : argument;
            var buttons = StandInHost.SceneObjects
                .Where(o => o.name == name && o.activeInHierarchy && o.GetComponent<UnityEngine.UI.Button>() != null)
                .ToList();
            var target = index > 0 ? buttons.ElementAtOrDefault(index - 1) : buttons.LastOrDefault();
            if (target == null)
            {
                Console.WriteLine("no active button named " + argument);
                return false;
            }
            StandInHost.Click(target);
            Frames(1);
            return true;
        }
    }
}
