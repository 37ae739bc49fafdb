// Stand-in for the Unity player: builds the main scene, then runs its frames until
// Application.Quit while the console (standard input) stands in for screen, mouse and keyboard.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string data = args.Length == 2 && args[0] == "--data" ? args[1] : Path.Combine(Path.GetTempPath(), "PelroDor");
            Application.dataPath = Directory.CreateDirectory(data).FullName;
            Environment.CurrentDirectory = Application.dataPath;

            MainScene.Build();
            PlayerLoop.RunFrame();
            var console = new PlayerConsole();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    console.Enqueue(line);
                console.Enqueue("quit");
            }) { IsBackground = true }.Start();

            Console.WriteLine("PelroDor is running. Commands: click, type, hover, unhover, key, show, wait, quit, gaze, blink, gaze-device, switch, switch-device, focus.");
            PlayerLoop.Run(console.BeforeFrame);
            Environment.Exit(0);
        }
    }
}
