// The start, standing in for what the Unity player does for the game: points Cache.Home at the server given on the
// command line (the address in the code stays as it is), builds the scene's objects, runs the frame loop until stopped
// and prints what the loading screen says.
//
// Usage: Host --home http://127.0.0.1:5080/ [--data DIR] [--frames N]      (GAME_HOME may stand for --home)
// There is no keyboard, mouse or screen here: lines typed on standard input stand for them (see Act), and what the
// screens show is printed (see Watch).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string home = Environment.GetEnvironmentVariable("GAME_HOME");
            string data = Path.Combine(Path.GetTempPath(), "game-standin");
            long frames = long.MaxValue;
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--home") home = args[i + 1];
                if (args[i] == "--data") data = args[i + 1];
                if (args[i] == "--frames") frames = long.Parse(args[i + 1]);
            }
            if (string.IsNullOrEmpty(home))
            {
                Console.Error.WriteLine("usage: Host --home http://127.0.0.1:PORT/ [--data DIR] [--frames N]");
                return 2;
            }
            Start(home, data);
            bool stop = false;
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop = true; };
            var lines = new BlockingCollection<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); }) { IsBackground = true }.Start();
            var released = new List<KeyCode>();
            for (long f = 0; f < frames && !stop && !Application.isQuitting; f++)
            {
                released.ForEach(StandInInput.Release);
                released.Clear();
                while (lines.TryTake(out var line)) Act(line.Trim(), released);
                StandInLoop.RunFrame();
                Watch();
                Thread.Sleep(15);
            }
            return 0;
        }

        // "key Return" presses a key for one frame; "type NAME text" fills the input field on the object NAME and ends the edit;
        // "click NAME" clicks the button on the object NAME, or else the button showing the text NAME (rows copied from one
        // template share a name); "touch NAME" clicks the collider of the object NAME (a character); "set NAME VALUE" sets
        // the slider, toggle (on/off) or dropdown on the object NAME; "drag NAME DX DY" drags a pointer on the object NAME.
        private static void Act(string line, List<KeyCode> released)
        {
            // As the engine's event system does, a handler's exception is logged and the game goes on.
            try { Perform(line, released); }
            catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException { InnerException: { } inner } ? inner : e); }
        }

        private static void Perform(string line, List<KeyCode> released)
        {
            var words = line.Split(' ', 3);
            var target = words.Length > 1 ? FindAny(words[1]) : null;
            if (words[0] == "click" && target == null && words.Length > 1) target = FindButtonShowing(line.Substring(6)); // a text may hold spaces
            var by = words.Length > 2 ? words[2].Split(' ') : new string[0];
            if (words[0] == "key" && words.Length > 1 && Enum.TryParse(words[1], true, out KeyCode key))
            {
                StandInInput.Press(key);
                released.Add(key);
            }
            else if (words[0] == "type" && target?.GetComponent<TMP_InputField>() is TMP_InputField field)
            {
                field.text = words.Length > 2 ? words[2] : "";
                field.onEndEdit.Invoke(field.text); // the typing ends, as leaving the field does
            }
            else if (words[0] == "click" && target != null && target.GetComponent<Button>() != null)
            {
                target.GetComponent<Button>().Select(); // a click selects the button first, as in the engine
                target.GetComponent<Button>().onClick.Invoke();
            }
            else if (words[0] == "touch" && target != null && target.GetComponent<Collider2D>() != null)
                target.SendMessage("OnMouseDown"); // the engine's message for a click on its collider
            else if (words[0] == "set" && words.Length > 2 && target?.GetComponent<Selectable>() is Selectable control &&
                     (control is Slider || control is Toggle || control is TMP_Dropdown))
                Set(control, words[2]);
            else if (words[0] == "drag" && target != null && by.Length == 2)
                Drag(target, new Vector2(Number(by[0]), Number(by[1])));
            else
                Console.WriteLine("? key KEYCODE | type OBJECT TEXT | click OBJECT | touch OBJECT | set OBJECT VALUE | drag OBJECT DX DY");
        }

        private static GameObject FindAny(string name) =>
            Resources.FindObjectsOfTypeAll<Transform>().FirstOrDefault(t => t.name == name && t.gameObject.activeInHierarchy)?.gameObject;

        // The button nearest to an active text that reads so.
        private static GameObject FindButtonShowing(string text)
        {
            var label = Resources.FindObjectsOfTypeAll<TMP_Text>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.text == text);
            for (var up = label?.transform; up != null; up = up.parent)
            {
                var button = up.GetComponentInChildren<Button>();
                if (button != null) return button.gameObject;
            }
            return null;
        }

        private static float Number(string text) =>
            float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;

        // Pressing the control selects it, as in the engine (handlers read the selected object), then the value is set and
        // the control's change event fires.
        private static void Set(Selectable control, string value)
        {
            control.Select();
            if (control is Slider slider) slider.value = Number(value);
            else if (control is Toggle toggle) toggle.isOn = value == "on";
            else ((TMP_Dropdown)control).value = (int)Number(value);
        }

        // A pointer pressed on the object, moved by (dx, dy) over a few frames as a hand moves it, held there for half a
        // second, then lifted; each step goes to the object's pointer handlers (its EventTrigger's entries among them), as
        // the engine's event system sends them: a drag for each frame the pointer moved in.
        private static void Drag(GameObject target, Vector2 by)
        {
            var at = (Vector2)target.transform.position;
            Pointer<IPointerDownHandler>(target, at, (h, e) => h.OnPointerDown(e));
            EventSystem.current.StartCoroutine(Move(target, at, by));
        }

        private const int DragFrames = 10;

        private static IEnumerator Move(GameObject target, Vector2 at, Vector2 by)
        {
            for (int frame = 1; frame <= DragFrames; frame++)
            {
                Pointer<IDragHandler>(target, at + by * frame / DragFrames, (h, e) => h.OnDrag(e));
                yield return null;
            }
            yield return new WaitForSeconds(0.5f);
            Pointer<IPointerUpHandler>(target, at + by, (h, e) => h.OnPointerUp(e));
        }

        private static void Pointer<T>(GameObject target, Vector2 at, Action<T, PointerEventData> send)
        {
            StandInInput.MoveMouse(at);
            if (!target.activeInHierarchy) return; // a hidden object gets no more events (a cup that closed mid-drag)
            var data = new PointerEventData(EventSystem.current) { position = at };
            foreach (var handler in target.GetComponents<T>()) send(handler, data);
        }

        private static readonly Dictionary<string, bool> Shown = new Dictionary<string, bool>();
        private static string _loadingText;

        // Prints the loading screen's text, and each scene object turned on or off.
        private static void Watch()
        {
            var loading = CacheGameObject.LoadingUI?.GetComponentsInChildren<TMP_Text>(true).FirstOrDefault(t => t.name == "textLoading");
            if (loading != null && loading.text != _loadingText) Console.WriteLine("[loading] " + (_loadingText = loading.text));
            foreach (var go in Resources.FindObjectsOfTypeAll<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
            {
                if (Shown.TryGetValue(go.name, out var was) && was == go.activeSelf) continue;
                if (Shown.ContainsKey(go.name) || go.activeSelf) Console.WriteLine($"[screen] {go.name} {(go.activeSelf ? "on" : "off")}");
                Shown[go.name] = go.activeSelf;
            }
        }

        /// <summary>Points the game at the server, sets its data folder, and builds the scene.</summary>
        public static void Start(string home, string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            Application.persistentDataPath = dataFolder;
            Cache.Home = home.EndsWith("/") ? home : home + "/";
            Cache.Path = Cache.Home + "evtavel/";
            StandInLoop.Install();
            StandInScene.Build();
        }
    }
}
