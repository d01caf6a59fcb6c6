// One run of the game for the tests: the server stand-in on a free loopback port, a fresh data folder, the scene
// built by the host, and the frames run until the game reaches what a test waits for.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class GameSession
    {
        public static readonly GameSession Instance = new GameSession();
        public readonly string Home;
        /// <summary>The server stand-in's data folder, for a test that plays a frame the server builds from it.</summary>
        public readonly string ServerData;
        private bool _started;

        private GameSession()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "GameServer", "data"))) root = Path.GetDirectoryName(root);
            string data = ServerData = Path.Combine(root, "stubs", "GameServer", "data");
            new Thread(() => GameServer.Program.Main(new[] { port.ToString(), "--data", data }).Wait()) { IsBackground = true }.Start();
            Home = $"http://127.0.0.1:{port}/";
        }

        /// <summary>Runs frames, giving the sockets and web requests time to answer, until done() holds.</summary>
        public static bool Until(Func<bool> done, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                if (done()) return true;
                StandInLoop.RunFrame();
                Thread.Sleep(2);
            }
            return done();
        }

        public static GameObject Find(string name) =>
            Resources.FindObjectsOfTypeAll<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

        public static void Press(KeyCode key)
        {
            StandInInput.Press(key);
            StandInLoop.RunFrame();
            StandInInput.Release(key);
            StandInLoop.RunFrame();
        }

        /// <summary>The server's side, played by a test: sends a frame ("42[...]") to the game over the link.</summary>
        public static void ServerSends(string frame) => GameServer.GameLink.Last.SendRaw(frame).Wait();

        /// <summary>The server's side: another player, "Other_" + id, appears in the map at x.</summary>
        public static void PlayerJoins(string id, float x) => ServerSends("42[\"pl_join\",[" + JsonConvert.ToString(JsonConvert.SerializeObject(new
        {
            id, name = "Other_" + id, pos = new { map = "1", zone = "1", x, y = 0 },
            info = new { chiso = new { hp = 100, hpmax = 100, mp = 10, mpmax = 10, speed = 400, nhaylen = 280 } },
        })) + "]]");

        /// <summary>The newest frame the game sent with that event name, or null.</summary>
        public static string LastSent(string name) =>
            GameServer.GameLink.Received.LastOrDefault(m => m.StartsWith("42[\"" + name + "\""));

        /// <summary>Closes what other tests left open, as a player would (the box's and the input's close buttons, Return on a notice,
        /// Escape on a panel), until moving is allowed again.</summary>
        public static void ClosePanels()
        {
            Until(() => !CallUI.UI("LoadingUI"));
            if (CallUI.UI("BoxUI")) Click("closeBox");
            if (CallUI.UI("inputUI")) Click("closeInput");
            if (CallUI.UI("noticeUI")) CallUI.CloseNotice(); // a wait notice whose answer a test did not play
            for (int i = 0; i < 8 && !Script.Evtavel.Cache.CheckKeyDown("move"); i++)
                Press(Find("noticeUI").activeSelf ? KeyCode.Return : KeyCode.Escape);
            Assert.True(Script.Evtavel.Cache.CheckKeyDown("move"),
                "still open: " + string.Join(",", Script.Evtavel.Cache.UI.Where(u => u.Value).Select(u => u.Key)));
        }

        /// <summary>In the map, with what opened on entering it or was left open closed.</summary>
        public void InMap()
        {
            EnterMap();
            ClosePanels();
        }

        public static void Click(string name) => Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

        /// <summary>Clicks the button of a row copied from a template (or of its named child), as the scene wired it.</summary>
        public static void ClickOn(Component row, string child = null) =>
            (child == null ? row.transform : row.transform.Find(child)).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

        /// <summary>Clicks a tab of the box's tab bar.</summary>
        public static void ClickTab(string box, string tab) => Find(box).transform.Find("tab/" + tab).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

        /// <summary>Opens the left menu with its letter, as a player does, and clicks its entry once the slide is over.</summary>
        public static void MenuRow(string name)
        {
            OpenLeftMenu();
            Click(name);
        }

        public static void OpenLeftMenu()
        {
            ClosePanels();
            Press(KeyCode.T);
            Until(() => Resources.FindObjectsOfTypeAll<Script.Main.Screen.TabMenuLeft.ParentMenu>().All(m => m.CheckClick()));
        }

        /// <summary>Opens a side-menu entry with its letter, with nothing else open.</summary>
        public static void Letter(KeyCode key)
        {
            ClosePanels();
            Press(key);
        }

        /// <summary>Logs in and plays the account's first character, once, as LoginTests does step by step.</summary>
        public void EnterMap()
        {
            StartToLogin();
            if (Script.Evtavel.Cache.My != null) return;
            var login = Find("loginUI").transform;
            login.Find("inputUsername").GetComponent<TMPro.TMP_InputField>().text = "player";
            login.Find("inputPassword").GetComponent<TMPro.TMP_InputField>().text = "secret";
            Find("btnLogin").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(Until(() => Find("playerUI").activeSelf), "character list not shown");
            Find("playGame").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(Until(() => Script.Evtavel.Cache.My != null && Find("LoadingUI").activeSelf));
            Assert.True(Until(() => !Find("LoadingUI").activeSelf), "map not loaded");
        }

        /// <summary>Starts the game once, as a first-time player would: the language panel, then the login screen.</summary>
        public void StartToLogin()
        {
            if (_started) return;
            _started = true;
            string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Host.Program.Start(Home, dataFolder);
            Assert.True(Until(() => Find("Languages") != null && Find("Languages").activeSelf), "language panel not shown");
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            Assert.True(Until(() => Find("loginUI").activeSelf, 60), "login screen not reached");
            // A person types for a while: by then the server's shared data (with the link's key) has arrived.
            Assert.True(Until(() => Script.Evtavel.Cache.Map.Count > 0), "shared data not received");
        }
    }
}
