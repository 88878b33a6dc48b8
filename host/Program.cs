// The start: registers the game's scenes, loads SplashScene as Unity does, and runs frames at a fixed step, one
// command of standard input at a time (key, hold, release, tap, click, type, wait, screen, quit).
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Evdarel.Globe;
using Evdarel.UiSystem.BaseTypes;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        private const float Step = 1f / 30f;

        public static int Main()
        {
            var mail = Start();
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null) Line(line);
            // As the player does on quit (and at the end of the input): OnApplicationQuit, then every object destroyed.
            if (!EngineLoop.QuitRequested)
            {
                Application.Quit();
                EngineLoop.Step(Step);
            }
            EngineLoop.Reset();
            mail?.Stop();
            return 0;
        }

        // The game as Unity starts it: the mail list stand-in (unless MAILCHIMP_BASE_URL names a service), the scenes,
        // SplashScene.
        public static Mailchimp.MailchimpListServer Start()
        {
            Mailchimp.MailchimpListServer mail = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("MAILCHIMP_BASE_URL")))
            {
                mail = new Mailchimp.MailchimpListServer();
                mail.Start(FreePort());
                Environment.SetEnvironmentVariable("MAILCHIMP_BASE_URL", mail.BaseUrl);
            }
            EngineLoop.BindToCurrentThread();
            Stage.RegisterAll();
            SceneManager.LoadScene(Evdarel.Game.Scenes.SplashScene);
            return mail;
        }

        // One input line: its command, then a frame.
        public static void Line(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            Run(line);
            EngineLoop.Step(Step);
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static void Run(string line)
        {
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "key" when Enum.TryParse(arg, true, out KeyCode key):
                    Input.PressKey(key);
                    EngineLoop.Step(Step);
                    Input.ReleaseKey(key);
                    break;
                case "hold" when Enum.TryParse(arg, true, out KeyCode key): // down until its release line (Shift to select several)
                    Input.PressKey(key);
                    break;
                case "release" when Enum.TryParse(arg, true, out KeyCode key):
                    Input.ReleaseKey(key);
                    break;
                case "tap" when int.TryParse(arg, out int country):
                    Tap(country);
                    break;
                case "tap" when arg == "rocket":
                    TapRocket();
                    break;
                case "click":
                    Click(arg);
                    break;
                case "type" when arg.StartsWith("console "): // keys typed this frame (Input.inputString), e.g. into the cheats console
                    Input.inputString = arg[8..];
                    break;
                case "type":
                    TypeText(arg);
                    break;
                case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    // Frames run at once, but in real time while a web request waits for the outside to answer.
                    for (int i = (int)Math.Round(seconds / Step); i > 1 && !EngineLoop.QuitRequested; i--)
                    {
                        if (UnityEngine.Networking.UnityWebRequest.InFlight > 0) System.Threading.Thread.Sleep((int)(Step * 1000));
                        EngineLoop.Step(Step);
                    }
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Error($"unknown command '{line}' (key | hold | release <KeyCode>, tap <country id> | rocket, click <window>/<object>, type <window>/<field> <text>, wait <seconds>, screen, quit)");
                    break;
            }
        }

        private static void Error(string message) => Console.WriteLine("host: " + message);

        // A touch on the centre of the country's tile, as the scene camera sees it: down for one frame, then lifted.
        private static void Tap(int country)
        {
            var globe = UnityEngine.Object.FindObjectOfType<GlobeInfo>();
            if (globe == null || country < 0 || country >= globe.Tiles.Count)
            {
                Error($"tap: no country {country} on a globe in view");
                return;
            }
            TapAt(globe.Tiles[country].Transform.position);
        }

        // A touch on the first rocket in flight that shows its defend marker (one the selected nations can intercept).
        private static void TapRocket()
        {
            var rocket = UnityEngine.Object.FindObjectsOfType<Evdarel.Rockets.View.RocketView>()
                .FirstOrDefault(r => ((GameObject)Builder.Get(r, "_defendTarget")).activeSelf);
            if (rocket == null) Error("tap: no rocket with a defend marker");
            else TapAt(rocket.transform.position);
        }

        private static void TapAt(Vector3 position)
        {
            var camera = UnityEngine.Object.FindObjectsOfType<Camera>().LastOrDefault(c => c.isActiveAndEnabled);
            if (camera == null)
            {
                Error("tap: no camera in view");
                return;
            }
            var p = (Vector2)camera.WorldToScreenPoint(position);
            Input.AddTouch(new Touch { fingerId = 0, position = p, rawPosition = p, phase = TouchPhase.Began, tapCount = 1 });
            EngineLoop.Step(Step);
            Input.AddTouch(new Touch { fingerId = 0, position = p, rawPosition = p, phase = TouchPhase.Ended, tapCount = 1 });
        }

        // The open windows and groups: active UI controllers whose canvas is active.
        public static IUiController[] OpenWindows() => UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
            .OfType<IUiController>().Where(c => c.Canvas != null && c.Canvas.gameObject.activeInHierarchy).ToArray();

        // The radial menu's open options (its buttons, by the action they hold).
        private static Evdarel.UiImplementation.RadialUi.RadialUiButton[] RadialButtons() =>
            UnityEngine.Object.FindObjectsOfType<Evdarel.UiImplementation.RadialUi.RadialUiButton>().Where(b => b.isActiveAndEnabled).ToArray();

        private static void Click(string arg)
        {
            // Radial/<action>: the option's button, as its click event calls it.
            if (arg.StartsWith("Radial/", StringComparison.OrdinalIgnoreCase))
            {
                var option = RadialButtons().FirstOrDefault(b => Same(b.HeldAction, arg[7..]));
                if (option == null) Error($"click: no radial option '{arg[7..]}' (see 'screen')");
                else option.OnClick();
                return;
            }
            var target = Target(arg);
            if (target == null) Error($"click: no '{arg}' in an open window (see 'screen')");
            else if (target.GetComponent<Selectable>() is Selectable s && !s.IsInteractable() || !ExecuteEvents.Click(target.gameObject)) Error($"click: '{arg}' took no click (inactive, blocked or not clickable)");
        }

        // Keys typed into an input field: it takes the focus, gets the text, and loses the focus (end of edit).
        private static void TypeText(string arg)
        {
            int space = arg.IndexOf(' ');
            var field = space < 0 ? null : Target(arg[..space])?.GetComponent<TMP_InputField>();
            if (field == null || !field.IsActive() || !field.IsInteractable())
            {
                Error($"type: no input field '{(space < 0 ? arg : arg[..space])}' in an open window (see 'screen')");
                return;
            }
            EventSystem.current.SetSelectedGameObject(field.gameObject);
            field.text = arg[(space + 1)..];
            EventSystem.current.SetSelectedGameObject(null);
        }

        // <window>/<object>: an object in an open window (by id or name), or in an active scene object holding a
        // component of that type name (UI outside the windows, e.g. SendLogsUI).
        private static Transform Target(string arg)
        {
            int slash = arg.IndexOf('/');
            if (slash < 0) return null;
            var name = arg[..slash];
            var root = OpenWindows().FirstOrDefault(w => Same(w.Id, name) || Same(w.Transform.name, name))?.Transform
                       ?? UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(m => Same(m.GetType().Name, name))?.transform;
            return root == null ? null : Find(root, arg[(slash + 1)..]);
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        // A path below root (a/b/c), or a single name anywhere below it (active ones first).
        private static Transform Find(Transform root, string path)
        {
            if (path.Contains('/')) return root.Find(path);
            return root.GetComponentsInChildren<Transform>(true).Where(t => t != root && Same(t.name, path))
                .OrderByDescending(t => t.gameObject.activeInHierarchy).FirstOrDefault();
        }

        private static string Path(Transform root, Transform t)
        {
            var name = t.name;
            for (var p = t.parent; p != null && p != root; p = p.parent) name = p.name + "/" + name;
            return name;
        }

        // A text's name, with its holder's when that is not the window (a key's button, a news headline).
        private static string Label(Transform root, Transform t) =>
            (t.parent == root || t.parent == null ? "" : t.parent.name.Replace("(Clone)", "") + "/") + t.name;

        public static string Screen()
        {
            var sb = new StringBuilder();
            var windows = OpenWindows();
            if (windows.Length == 0) sb.AppendLine("(no open window)");
            var radial = RadialButtons();
            if (radial.Length > 0) sb.AppendLine("[Radial] act: " + string.Join(", ", radial.Select(b => b.HeldAction)));
            if (GUI.BoxText != null) sb.AppendLine("[Console] " + GUI.BoxText.Replace("\n", " "));
            foreach (var w in windows)
            {
                sb.AppendLine($"[{w.Id}] {w.GetType().Name}");
                var root = w.Transform;
                var acts = root.GetComponentsInChildren<Component>().Where(c => c.transform != root && (c is Selectable || c is IPointerClickHandler))
                    .GroupBy(c => c.gameObject).Select(g => Describe(root, g.Key)).ToList();
                if (acts.Count > 0) sb.AppendLine("  act:  " + string.Join(", ", acts));
                var texts = root.GetComponentsInChildren<TMP_Text>().Where(t => !string.IsNullOrWhiteSpace(t.text) && !Faded(t.transform))
                    .Select(t => $"{Label(root, t.transform)}=\"{t.text.Replace("\n", " ")}\"").ToList();
                if (texts.Count > 0) sb.AppendLine("  text: " + string.Join(", ", texts));
                // The diplomacy summary's dots and dashes, by colour (RGBA).
                var dots = root.GetComponentsInChildren<Evdarel.UiImplementation.Widgets.DiplomacySummaryWidget>().SelectMany(s => s.GetComponentsInChildren<Image>())
                    .Select(i => $"{i.name.Replace("(Clone)", "")}={ColorUtility.ToHtmlStringRGBA(i.color)}").ToList();
                if (dots.Count > 0) sb.AppendLine("  dots: " + string.Join(", ", dots));
            }
            return sb.ToString();
        }

        private static string Describe(Transform root, GameObject go)
        {
            var name = Path(root, go.transform);
            var s = go.GetComponent<Selectable>();
            if (go.GetComponent<Toggle>() is Toggle t) name += t.isOn ? "[x]" : "[ ]";
            if (go.GetComponent<Slider>() is Slider sl) name += "=" + sl.value.ToString("0.##", CultureInfo.InvariantCulture);
            return s != null && !s.IsInteractable() || Blocked(go.transform) ? name + "(off)" : name;
        }

        // A canvas group above it faded out: its texts are not seen.
        private static bool Faded(Transform t) => InGroup(t, g => g.alpha <= 0f);

        // A canvas group above it that lets no click through (as ExecuteEvents.Click finds).
        private static bool Blocked(Transform t) => InGroup(t, g => !g.blocksRaycasts);

        // Whether an enabled canvas group above it, up to one that ignores its parents, holds the test.
        private static bool InGroup(Transform t, Func<CanvasGroup, bool> test)
        {
            for (; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled)
                {
                    if (test(g)) return true;
                    if (g.ignoreParentGroups) break;
                }
            return false;
        }
    }
}
