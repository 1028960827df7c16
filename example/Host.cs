// The start: Unity's part and no more. It creates what the game's first scene holds (the GameManager object),
// registers the scene builders, runs frames, and reads typed lines for what a player does.
using System;
using System.Globalization;
using System.Linq;
using Brasanix;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    public static class Host
    {
        private static Vector2 pointer;

        public static void Start(string dataDir)
        {
            Engine.Reset();
            Engine.DataPath = dataDir;
            Scenes.Register();
            // The first scene's managers, wired as its file sets them.
            Scenes.Make<AudioManager>("AudioManager", a =>
            {
                a.WinSource = a.gameObject.AddComponent<AudioSource>();
                a.OopsClip = Resources.Load<AudioClip>("Sounds/Oops");
                Scenes.Set(a, "music", a.gameObject.AddComponent<AudioSource>());
                Scenes.Set(a, "sfx", a.gameObject.AddComponent<AudioSource>());
            });
            Scenes.Make<MiniXPromoManager>("MiniXPromoManager", m => Scenes.Set(m, "videoPlayer", m.gameObject.AddComponent<VideoPlayer>()));
            new GameObject("GameManager").AddComponent<GameManager>();
            Engine.Step();
        }

        /// <summary>
        /// press NAME [ARG] | key NAME | button NAME | down X Y | move X Y | up | wait N | attribution JSON
        /// </summary>
        public static void Do(string line)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            switch (w[0])
            {
                case "press": Press(w[1], w.Skip(2).ToArray()); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1])); break;
                case "button": Input.PressButton(w[1]); break;
                case "down": case "move": pointer = new Vector2(F(w[1]), F(w[2])); Input.SetPointer(pointer, true); break;
                case "up": Input.SetPointer(pointer, false); break;
                case "wait": Engine.Step(int.Parse(w[1]) - 1); break;
                case "attribution": Attribution(line.Substring(line.IndexOf("attribution") + 12)); break;
                default: throw new ArgumentException("unknown command: " + w[0]);
            }
            Engine.Step();
        }

        private static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>The attribution SDKs' native side: the attribution is reported, then the install's conversion data arrives.</summary>
        private static void Attribution(string json)
        {
            UnityEngine.Object.FindObjectOfType<AppsFlyerTrackerCallbacks>().OnKochavaAttribution();
            AppsFlyerSDK.AppsFlyer.Arrive(json);
        }

        /// <summary>Calls the public method a button is bound to, on the topmost screen or object that has it, else clicks the button of that name.</summary>
        private static void Press(string name, string[] args)
        {
            var targets = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Reverse()
                .OrderBy(m => m is Brasanix.Scene s && s == SceneController.I.Top ? 0 : 1);
            foreach (var target in targets)
            {
                var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (method == null) continue;
                var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                method.Invoke(target, values);
                return;
            }
            // A button wired in code rather than to a public method: press it by its object's name.
            var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name)
                ?? throw new ArgumentException("no button bound to " + name);
            button.onClick.Invoke();
        }

        /// <summary>The open screens and the text of every active Text.</summary>
        public static string Describe()
        {
            var screens = UnityEngine.Object.FindObjectsOfType<Brasanix.Scene>().Select(s => s.GetType().Name);
            var texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.text);
            return "screens: " + string.Join(", ", screens) + "\ntexts: " + string.Join(" | ", texts);
        }

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : Engine.DataPath);
            Console.WriteLine(Describe());
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try { Do(line); }
                catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
                Console.WriteLine(Describe());
            }
        }
    }
}
