// Stand-in for the screen, mouse, keyboard and devices of the Unity player: a line-based console.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Runs console commands between frames: click, type, hover, unhover, key, show, wait, quit,
    /// gaze, blink, gaze-device, switch, switch-device and focus.
    /// </summary>
    public class PlayerConsole
    {
        private readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        private readonly List<KeyCode> keysToRelease = new List<KeyCode>();
        private DateTime resumeAt = DateTime.MinValue;

        public void Enqueue(string line)
        {
            lines.Enqueue(line);
        }

        /// <summary>
        /// Called before each frame: lets go of last frame's keys, then runs the waiting commands
        /// until a wait.
        /// </summary>
        public void BeforeFrame()
        {
            keysToRelease.ForEach(key => UnityEngine.Input.SetKey(key, false));
            keysToRelease.Clear();
            while (DateTime.Now >= resumeAt && lines.TryDequeue(out string line))
                Execute(line);
        }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            try
            {
                Run(words[0], words.Skip(1).ToArray(), line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }

        private void Run(string command, string[] args, string line)
        {
            switch (command)
            {
                case "click":
                    Send<IPointerClickHandler>(args[0], h => h.OnPointerClick(new PointerEventData()));
                    break;
                case "type":
                    Find(args[0]).GetComponent<InputField>().text = line.Length > 5 + args[0].Length ? line.Substring(6 + args[0].Length) : "";
                    break;
                case "hover":
                    Send<IPointerEnterHandler>(args[0], h => h.OnPointerEnter(new PointerEventData()));
                    break;
                case "unhover":
                    Send<IPointerExitHandler>(args[0], h => h.OnPointerExit(new PointerEventData()));
                    break;
                case "key":
                    Press((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
                    break;
                case "show":
                    foreach (GameObject root in PlayerLoop.RootObjects)
                        Show(root.transform, "");
                    break;
                case "wait":
                    resumeAt = DateTime.Now.AddSeconds(double.Parse(args[0], CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                case "gaze":
                    GazeHost.Device.GazePosition = new Vector2(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture));
                    break;
                case "blink":
                    GazeHost.Device.SimulateBlink();
                    break;
                case "gaze-device":
                    GazeHost.Connected = OnOff(args[0]);
                    break;
                case "focus":
                    PlayerLoop.SendFocus(OnOff(args[0]));
                    break;
                case "switch":
                    Press(KeyCode.JoystickButton0);
                    break;
                case "switch-device":
                    UnityEngine.Input.SetJoystickNames(OnOff(args[0]) ? new[] { "Switch" } : new string[0]);
                    break;
                default:
                    throw new ArgumentException("unknown command " + command);
            }
        }

        private static SimulatedGazeDeviceHost GazeHost => UnityEngine.Object.FindObjectOfType<SimulatedGazeDeviceHost>();

        private static bool OnOff(string word)
        {
            if (word != "on" && word != "off")
                throw new ArgumentException("say on or off");
            return word == "on";
        }

        private void Press(KeyCode key)
        {
            UnityEngine.Input.SetKey(key, true);
            keysToRelease.Add(key);
        }

        private static GameObject Find(string path)
        {
            return GameObject.Find(path) ?? throw new ArgumentException("nothing shown at " + path);
        }

        private static void Send<T>(string path, Action<T> send)
        {
            GameObject target = Find(path);
            foreach (T handler in target.GetComponentsInChildren<T>().Where(h => ((Component)(object)h).gameObject == target))
                send(handler);
        }

        /// <summary>
        /// Prints the active objects below t with their texts, fields, buttons and animator state.
        /// </summary>
        private static void Show(Transform t, string indent)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            string details = "";
            foreach (Component c in t.GetComponentsInChildren<Component>().Where(c => c.gameObject == t.gameObject))
            {
                if (c is Text text && text.text != "")
                    details += " \"" + text.text.Replace("\n", "\\n") + "\"";
                else if (c is InputField field)
                    details += " [field \"" + (field.contentType == InputField.ContentType.Password ? new string('*', field.text.Length) : field.text) + "\"]";
                else if (c is Button button)
                    details += button.interactable ? " [button]" : " [button, disabled]";
                else if (c is Animator animator && animator.LastTrigger != null)
                    details += " (" + animator.LastTrigger + ")";
            }
            Console.WriteLine(indent + t.name + details);
            foreach (Transform child in t)
                Show(child, indent + "  ");
        }
    }
}
