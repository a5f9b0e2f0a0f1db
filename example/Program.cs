// The example host plays the Unity engine's part: it registers the scene builders, loads "Title",
// and runs frames through the stand-in in stubs/ from commands typed one a line on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public class Host
    {
        GameObject pointed;
        static string last;
        static int repeats;

        // Prints a line; the same line printed again at once is counted, not repeated.
        public static void Print(string line)
        {
            if (line == last) { repeats++; return; }
            if (repeats > 0) Console.WriteLine("  (again x" + repeats + ")");
            repeats = 0;
            last = line;
            Console.WriteLine(line);
        }

        // A fresh start of the game, saving to the given folder; the Title scene loads in the first
        // frame.
        public Host(string dataFolder)
        {
            EngineHost.Reset();
            Scenes.PointerHandlers.Clear();
            Scenes.Register();
            Directory.CreateDirectory(dataFolder);
            Application.persistentDataPath = dataFolder;
            SceneManager.LoadScene("Title");
        }

        public static void Main(string[] args)
        {
            var folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "wizard-puzzle-data");
            var host = new Host(folder);
            EngineHost.Output = Print;
            Print("[host] save folder: " + folder);
            EngineHost.Frame();
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                Print("> " + line);
                host.Run(line);
            }
            Print("");
        }

        public GameObject Find(string name) => EngineHost.Objects.FirstOrDefault(g => g.name == name);

        public void Run(string line)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            GameObject Named(int i) => Find(w[i]) ?? throw new ArgumentException("no object named " + w[i]);
            float Number(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            try
            {
                switch (w[0])
                {
                    case "wait": EngineHost.Seconds(Number(1)); break;
                    case "frames": EngineHost.Frames((int)Number(1)); break;
                    case "tap": Tap(Enum.Parse<KeyCode>(w[1])); break;
                    case "hold": EngineHost.Press(Enum.Parse<KeyCode>(w[1])); break;
                    case "release": EngineHost.Release(Enum.Parse<KeyCode>(w[1])); break;
                    case "point": Point(w[1] == "none" ? null : Named(1)); break;
                    case "click": Click(w.Length > 1 ? Named(1) : pointed); break;
                    case "rclick": Tap(KeyCode.Mouse1); break;
                    case "touch": EngineHost.BeginContact(Named(1), Named(2), true); break;
                    case "hit": EngineHost.BeginContact(Named(1), Named(2), false); break;
                    case "part": EngineHost.EndContact(Named(1), Named(2)); break;
                    case "velocity": Named(1).GetComponent<Rigidbody2D>().velocity = new Vector2(Number(2), Number(3)); break;
                    case "show": Show(w.Length > 1 ? Named(1) : null); break;
                    default: Print("[host] unknown command: " + line); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                Print("[host] skipped: " + line + " (" + e.Message + ")");
            }
        }

        void Tap(KeyCode key)
        {
            EngineHost.Press(key);
            EngineHost.Frame();
            EngineHost.Release(key);
        }

        // A UI button gets its pointer-enter handler once and its pointer-exit handler on leaving;
        // an object with a collider gets OnMouseOver and OnMouseExit from the engine.
        void Point(GameObject target)
        {
            if (pointed != null && Scenes.PointerHandlers.TryGetValue(pointed, out var old)) old.exit?.Invoke();
            pointed = target;
            EngineHost.Pointed = target;
            var camera = Camera.main;
            if (target != null && camera != null) Input.mousePosition = camera.WorldToScreenPoint(target.transform.position);
            if (target != null && Scenes.PointerHandlers.TryGetValue(target, out var now)) now.enter?.Invoke();
        }

        // The left button goes down for one frame; a UI button under the pointer is clicked in it.
        void Click(GameObject target)
        {
            if (!ReferenceEquals(target, pointed)) Point(target);
            EngineHost.Press(KeyCode.Mouse0);
            EngineHost.Frame();
            if (target != null && target.activeInHierarchy) target.GetComponent<Button>()?.Click();
            EngineHost.Release(KeyCode.Mouse0);
        }

        public static string Describe(GameObject g)
        {
            var path = g.name;
            for (var t = g.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            var p = g.transform.position;
            var s = string.Format(CultureInfo.InvariantCulture, "{0} [{1}] ({2:0.##}, {3:0.##})", path, g.tag, p.x, p.y);
            if (!g.activeInHierarchy) s += " inactive";
            if (g.transform.localScale != new Vector3(1, 1, 1)) s += " scale " + g.transform.localScale;
            if (g.GetComponent<Text>() is Text text) s += string.Format(CultureInfo.InvariantCulture, " text \"{0}\" alpha {1:0.###}", text.text, text.color.a);
            if (g.GetComponent<Image>() is Image image) s += " image " + (image.sprite?.name ?? "none") + (image.enabled ? "" : " hidden");
            if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sr) s += " sprite " + (sr.sprite?.name ?? "none") + " " + sr.color;
            if (g.GetComponent<Button>() is Button button) s += button.interactable ? " button on" : " button off";
            if (g.GetComponent<Animator>() is Animator anim)
                s += " anim " + string.Join(",", anim.bools.Where(b => b.Value).Select(b => b.Key).Concat(anim.triggers.Distinct().Select(t => t + "!")));
            if (g.GetComponent<Rigidbody2D>() is Rigidbody2D rb) s += " velocity " + rb.velocity;
            return s;
        }

        void Show(GameObject only)
        {
            Print("[show] scene " + SceneManager.GetActiveScene().name + string.Format(CultureInfo.InvariantCulture, ", time {0:0.00} s", Time.time));
            foreach (var g in only != null ? new[] { only } : EngineHost.Objects.Where(g => g.activeInHierarchy).ToArray())
                Print("  " + Describe(g));
        }
    }
}
