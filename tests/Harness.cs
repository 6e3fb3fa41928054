using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Runs the example as a player would: a fresh process in its own working directory, commands on standard input.
    public class Player
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "puzzle-" + Guid.NewGuid().ToString("N"));
        public string Output = "";

        public Player(string news = null)
        {
            Directory.CreateDirectory(Dir);
            if (news != null) File.WriteAllText(Path.Combine(Dir, "push-news.txt"), news);
        }

        public Player Play(params string[] commands)
        {
            var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "example.dll") + "\"")
            {
                WorkingDirectory = Dir, RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
            };
            using Process p = Process.Start(psi);
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            p.StandardInput.Close();
            Output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(120000));
            return this;
        }

        // The lines that the n-th show printed (negative: counted from the end).
        public string[] Shown(int n = -1)
        {
            string[] blocks = Output.Split("> show\n").Skip(1).Select(b => b.Split("\n> ")[0]).ToArray();
            return blocks[n < 0 ? blocks.Length + n : n].Split('\n');
        }

        public string Line(string name, int show = -1) => Shown(show).FirstOrDefault(l => Regex.IsMatch(l, @"^\s*" + Regex.Escape(name) + " "));

        public int Count(string name, int show = -1) => Shown(show).Count(l => Regex.IsMatch(l, @"^\s*" + Regex.Escape(name) + " "));

        public string Prefs => File.ReadAllText(Path.Combine(Dir, "PlayerPrefs.txt"));
    }
}

namespace Tests
{
    // The example's host started once inside the test process, for tests that call the game's code directly.
    public static class World
    {
        static bool s_started;

        public static void Start()
        {
            if (s_started) return;
            s_started = true;
            string dir = Path.Combine(Path.GetTempPath(), "puzzle-world-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            new Example.Host().Start();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) EngineHost.Frame(1f / 30);
        }

        // A scene loaded afresh, with the pointer up.
        public static void Load(string scene)
        {
            Start();
            Input.SetPointer(Vector3.zero, false);
            SceneManager.LoadScene(scene);
            Frames(3);
        }

        // An object of the scene by name, inactive ones too.
        public static GameObject Find(string name) => EngineHost.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true))
            .Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

        public static void Run(params string[] commands)
        {
            Start();
            foreach (string c in commands) new Example.Host().Command(c);
        }

        // Whatever the action printed while it ran.
        public static string Printed(Action action)
        {
            Start();
            TextWriter old = Console.Out;
            var s = new StringWriter();
            Console.SetOut(s);
            try { action(); }
            finally { Console.SetOut(old); }
            return s.ToString();
        }
    }
}
