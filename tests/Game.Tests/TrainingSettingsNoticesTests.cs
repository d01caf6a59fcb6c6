/*
 * Exercises training, skill learning, ranking, settings, pet feeding, server notices, leaving and
 * reconnecting, all on the shared session. Server frames are injected with
 * GameSession.ServerSends, and what the client sent is read back with GameSession.LastSent for the
 * event "-1". Tests that change settings, the bag or the learned skills put the old values back,
 * and tests that leave the game call BackIn, so later tests still find a player in a map.
 */
using System.Linq;
using Script.Evtavel;
using Script.Main;
using Script.Main.Message;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TrainingSettingsNoticesTests
    {
        private static Transform Under(string root, string path) => GameSession.Find(root).transform.Find(path);
        private static string Text(Transform t) => t.GetComponent<TMP_Text>().text;

        [Fact]
        public void TrainingAnswerShowsTheAffordableStepsAndAStepGoesToTheServer()
        {
            GameSession.Instance.EnterMap();
            // B opens the bag and then its training tab. One frame lets the tab build its step
            // buttons.
            GameSession.Letter(KeyCode.B);
            GameSession.ClickTab("hanhtrang", "renluyen");
            StandInLoop.RunFrame();
            var box = GameSession.Find("hanhtrang").transform.Find("renluyen");
            Assert.True(box.gameObject.activeSelf);
            // Inactive children are included so all four steps are found while hidden. They stay
            // hidden until a training answer arrives.
            var steps = box.GetComponentsInChildren<RenLuyenChildButtonUpController>(true);
            Assert.Equal(4, steps.Length);
            Assert.All(steps, b => Assert.False(b.gameObject.activeSelf));

            string chiso = ChiSo;
            // Training answer with 50 points and strength at 3, and with the stats sent back
            // unchanged.
            GameSession.ServerSends("42[\"m_r_l_u\",[{\"coban\":{\"he\":1,\"level\":1,\"renluyen\":50,\"renLuyenAll\":50}," +
                "\"chiso\":" + chiso + "," +
                "\"renluyen\":{\"sucmanh\":3}},\"" + Cache.Id + "\"]]");
            Assert.True(GameSession.Until(() => Cache.My.My.info.coban.renluyen == 50));
            Assert.Equal(chiso, ChiSo); // the server's hp and mp as sent
            // With 50 points only the first two of the four steps are shown.
            Assert.Equal(new[] { true, true, false, false }, steps.Select(b => b.gameObject.activeSelf));
            Assert.True(GameSession.Until(() => Text(box.Find("renluyen")) == "50"));

            // Clicking the first step sends a frame, and the wait must see that exact text as the
            // last "-1" sent.
            GameSession.ClickOn(steps[0]);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[38,0,1]]"));
        }

        // The player's stats as the server has them: the server's answers carry them whole.
        private static string ChiSo => Newtonsoft.Json.JsonConvert.SerializeObject(Cache.My.My.info.chiso);

        /// <summary>
        /// Rows of the learn list, without the template object named prefab.
        /// </summary>
        private static LearnSkillChildControllers[] SkillRows() =>
            LearnSkillControllers.Instance.GetComponentsInChildren<LearnSkillChildControllers>().Where(r => r.name != "prefab").ToArray();

        [Fact]
        public void LearningASkillAsksTheServerAndItsAnswerClosesTheBoxAndEmptiesTheList()
        {
            GameSession.Instance.EnterMap();
            GameSession.Letter(KeyCode.B);
            GameSession.ClickTab("hanhtrang", "learnskill");
            var row = Assert.Single(SkillRows()); // s1 is known already, s2 is for another class
            Assert.Equal("s3", Text(row.transform.Find("nameSkill")));

            // The learn button sends s3. The server's list with s1 and s3 then closes the box,
            // adds s3 and shows the success notice.
            GameSession.ClickOn(row, "btnLearn");
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[44,\"s3\"]]"));
            GameSession.ServerSends("42[\"lernt_skill\",[[[\"s1\",1,0,\"0\",0],[\"s3\",1,0,\"0\",0]]," + ChiSo + "]]");
            Assert.True(GameSession.Until(() => !GameSession.Find("BoxUI").activeSelf && MyAction.HaveSkill("s3")));
            Assert.Contains(GameSession.Find("noticeUI").GetComponentsInChildren<TMP_Text>(true), t => t.text == Msg.Sub("skill_lert_ok"));

            // Reopened, the list has no rows and shows the empty text, because s3 is known now.
            GameSession.Letter(KeyCode.B);
            GameSession.ClickTab("hanhtrang", "learnskill");
            StandInLoop.RunFrame();
            Assert.Empty(SkillRows());
            Assert.Contains(LearnSkillControllers.Instance.GetComponentsInChildren<TMP_Text>(), t => t.text == Msg.Sub("no_skill_lern"));
            // A list with s1 alone takes s3 away again, so later tests see the starting skills.
            GameSession.ServerSends("42[\"lernt_skill\",[[[\"s1\",1,0,\"0\",0]]," + ChiSo + "]]");
            Assert.True(GameSession.Until(() => !MyAction.HaveSkill("s3")));
            CallUI.CloseNotice();
        }

        [Fact]
        public void RankingFromTheServerOpensTheRankingPanelWithRowsInOrder()
        {
            GameSession.Instance.EnterMap();
            const string skin = "{\"ao\":\"\",\"quan\":\"\",\"tay\":\"\",\"dau\":\"\",\"lung\":\"\",\"toc\":\"\",\"non\":\"\"}";
            // The ranking frame alone opens the settings panel on the ranking tab. The rows must
            // follow the data's order, numbered from #1.
            GameSession.ServerSends("42[\"m_ctop\",[{\"name\":\"bxh_level\",\"data\":[" +
                "{\"id\":\"a\",\"name\":\"Ace\",\"value\":\"99\",\"skin\":" + skin + "},{\"id\":\"b\",\"name\":\"Bo\",\"value\":\"42\",\"skin\":" + skin + "}]}]]");
            Assert.True(GameSession.Until(() => GameSession.Find("settingUI").activeSelf && GameSession.Find("bxh").activeSelf));
            StandInLoop.RunFrame();
            var rows = GameSession.Find("bxh").GetComponentsInChildren<BXHChildControllers>().Where(r => r.name != "prefab").ToArray();
            Assert.Equal(new[] { "#1 Ace 99", "#2 Bo 42" },
                rows.Select(r => Text(r.transform.Find("textTop")) + " " + Text(r.transform.Find("textName")) + " " + Text(r.transform.Find("textValue"))));
            CallUI.CloseSetting();
        }

        private static T Panel<T>(string name) where T : Component => GameSession.Find(name).GetComponent<T>();

        // A tab opened from the settings entry, which was pressed (and so selected) to get there.
        private static void OpenSetting(string tab)
        {
            // The settings entry is selected first, as a press would leave it.
            GameSession.Find("caiDat").GetComponent<UnityEngine.UI.Button>().Select();
            CallUI.Setting(tab);
        }

        // As the host's "set": the control is pressed (selected), then changed; its change event runs the tab's handler.
        private static void Set(string tab, string control, float value)
        {
            // Selecting and then setting the value fires the slider's change event, which runs the
            // tab's handler.
            var slider = GameSession.Find(tab).transform.Find(control).GetComponent<UnityEngine.UI.Slider>();
            slider.Select();
            slider.value = value;
        }

        [Fact]
        public void SoundFpsCameraAndGameSettingsAreReadBackByTheStartAfterPlayerPrefsReload()
        {
            GameSession.Instance.EnterMap();
            // Four stored values saved here are written back at the end.
            var before = (Setting.Float("Music"), Setting.Int("Fps"), Setting.Float("cameraSize"), Setting.String("percent"));

            OpenSetting("amthanh");
            Set("amthanh", "Music", 0.4f);
            OpenSetting("FPS");
            Set("FPS", "slider", 60);
            Assert.Equal("60", Text(GameSession.Find("FPS").transform.Find("fpsNow")));
            OpenSetting("camera");
            Set("camera", "bar", 5f);
            OpenSetting("setgame");
            Set("setgame", "percent", 1);
            CallUI.CloseSetting();

            // A restart: the stored values only, read back by the load path the start runs.
            typeof(PlayerPrefs).GetMethod("Reload", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
            // Music and the frame rate are set to other values, so the asserts below can pass only
            // if UpdateWhenToGame reads the stored ones.
            Setting.Music = 1f;
            Application.targetFrameRate = -1;
            Setting.UpdateWhenToGame();
            Assert.Equal(0.4f, Setting.Music);
            Assert.Equal(60, Application.targetFrameRate);
            // The stored camera size must reach the main camera.
            Assert.Equal(5f, GameSession.Find("Main Camera").GetComponent<CameraGame>().GetCameraSize(0));
            OpenSetting("setgame");
            Assert.Equal(1f, Panel<SettingUISetGame>("setgame").transform.Find("percent").GetComponent<UnityEngine.UI.Slider>().value);
            CallUI.CloseSetting();

            // Writes back the saved values and applies them, so the next tests see the settings
            // they started with.
            Setting.Float("Music", before.Item1);
            Setting.Int("Fps", before.Item2);
            Setting.Float("cameraSize", before.Item3);
            Setting.String("percent", before.Item4);
            Setting.UpdateWhenToGame();
        }

        [Fact]
        public void HidingOwnGearGoesToTheServerAndLocalHidingIsStored()
        {
            GameSession.Instance.EnterMap();
            OpenSetting("hideObject");
            var panel = Panel<SettingHideObjectGraphics>("hideObject");
            // Turning nonMy on sends the three hide flags with only the first set.
            panel.transform.Find("nonMy").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[37,[1,0,0]]]"));

            // The local hair toggle is stored as hideToc = 1, then switched off so the value does
            // not carry over to other tests.
            panel.transform.Find("tocLocal").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            Assert.Equal(1, Setting.Int("hideToc"));
            panel.transform.Find("tocLocal").GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            CallUI.CloseSetting();
        }

        [Fact]
        public void TheAutoPlayTabStoresItsToggles()
        {
            GameSession.Instance.EnterMap();
            OpenSetting("auto");
            var panel = Panel<SettingAutoScript>("auto").transform;
            // Both values are saved to be written back after the check.
            int move = Setting.Int("autoMove"), pick = Setting.Int("pickTim");
            panel.Find("autoMove").GetComponent<UnityEngine.UI.Toggle>().isOn = move != 1; // a handler given the toggle's value
            panel.Find("pickTim").GetComponent<UnityEngine.UI.Toggle>().isOn = pick != 1;
            // Each toggle flips its stored value: 1 becomes 0 and anything else becomes 1. For
            // example, autoMove 1 turns the toggle off and stores 0.
            Assert.Equal(move == 1 ? 0 : 1, Setting.Int("autoMove"));
            Assert.Equal(pick == 1 ? 0 : 1, Setting.Int("pickTim"));
            Setting.Int("autoMove", move);
            Setting.Int("pickTim", pick);
            CallUI.CloseSetting();
        }

        [Fact]
        public void PetExpFromTheServerFeedsThePetAndUsesUpTheFood()
        {
            GameSession.Instance.EnterMap();
            // The bag becomes pet p1 with 0 exp plus two f1. After the frame gives p1 50 exp with
            // f1 as the food, only p1 may remain, even though f1 held 2. The real bag is put back
            // at the end.
            var bag = Cache.My.My.ruong.data;
            Cache.My.My.ruong.data = new System.Collections.Generic.List<Newtonsoft.Json.Linq.JObject>
            {
                Newtonsoft.Json.Linq.JObject.Parse("{\"id\":\"p1\",\"exp\":0}"), Newtonsoft.Json.Linq.JObject.Parse("{\"id\":\"f1\",\"soluong\":2}"),
            };
            // The wait notice opened here must close again once the frame is handled.
            CallUI.Wait();
            GameSession.ServerSends("42[\"pet::exp\",[\"p1\",50,0,\"f1\"]]");
            Assert.True(GameSession.Until(() => !GameSession.Find("noticeUI").activeSelf));
            var left = Assert.Single(Cache.My.My.ruong.data);
            Assert.Equal(50, (int)left["exp"]);
            Cache.My.My.ruong.data = bag;
        }

        [Fact]
        public void ServerNoticesReachTheBarAndTheDialogAndCloseNoticeClosesIt()
        {
            GameSession.Instance.EnterMap();
            var bar = GameSession.Find("NoticeRun");
            // Clears whatever news the start left on the bar.
            GameSession.Click("NoticeRun"); // whatever the start left on it
            GameSession.ServerSends("42[\"n_t_B\",[\"first news\"]]");
            GameSession.ServerSends("42[\"n_t_B\",[\"second news\"]]");
            // Two news items arrive joined by a comma, the first one first.
            Assert.True(GameSession.Until(() => bar.activeSelf && Text(bar.transform.Find("text")) == "first news, second news"));

            GameSession.ServerSends("42[\"n_t_c\",[\"a dialog\"]]");
            Assert.True(GameSession.Until(() => GameSession.Find("noticeUI").activeSelf));
            Assert.Equal("a dialog", Text(GameSession.Find("noticeUI").transform.Find("TextNoticeUI")));
            // The server's closeNotice frame hides the dialog.
            GameSession.ServerSends("42[\"closeNotice\",[]]");
            Assert.True(GameSession.Until(() => !GameSession.Find("noticeUI").activeSelf));
        }

        [Fact]
        public void LeavingTheGameTellsTheServerAndShowsTheLoginScreenWithoutTheGameUi()
        {
            GameSession.Instance.EnterMap();
            GameSession.OpenLeftMenu();
            // Turned on so that hiding it on leaving can be checked.
            GameSession.Find("LoadingUI").SetActive(true); // a screen the leaving hides
            GameSession.Click("exitGame");
            // Leaving must send its frame, clear Cache.Id, show the login screen and hide loading.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[5]]"));
            Assert.Null(Cache.Id);
            Assert.True(GameSession.Find("loginUI").activeSelf);
            Assert.False(GameSession.Find("LoadingUI").activeSelf);

            // Logs back in so later tests still have a player in a map.
            BackIn();
        }

        [Fact]
        public void NoPlayerOfTheLastMapStaysAfterLeavingAndComingBack()
        {
            GameSession.Instance.EnterMap();
            GameSession.PlayerJoins("p11", 2);
            Assert.True(GameSession.Until(() => CacheGameObject.Players.ContainsKey("p11")), "player not shown");
            // The player layer, found by name, must be the one the cache holds, since that is the
            // layer checked after coming back.
            var layer = CallUI.FindObjectByName("player").transform; // the layer the leaving clears
            Assert.Same(CacheGameObject.LopNhanVat.transform, layer);
            GameSession.MenuRow("exitGame");
            BackIn();
            // After coming back, the layer must hold no child named p11.
            Assert.DoesNotContain(layer.Cast<Transform>(), t => t.name == "p11");
        }

        [Fact]
        public void ADroppedLinkTellsThePlayerReturnsToLoginAndConnectsAgain()
        {
            GameSession.Instance.EnterMap();
            // Kept so that the reconnect can be told apart by a different link.
            var link = GameServer.GameLink.Last;
            link.Drop();
            Assert.True(GameSession.Until(() => !Socket.isConnect), "drop not seen");
            Assert.True(GameSession.Find("loginUI").activeSelf);
            Assert.Contains(GameSession.Find("noticeUI").GetComponentsInChildren<TMP_Text>(true), t => t.text == Msg.Sub("server_disconnect"));
            // Reconnection counts only with the socket up on a new link and encoding
            // round-tripping again.
            Assert.True(GameSession.Until(() => Socket.isConnect && GameServer.GameLink.Last != link && Encode.AesDecode(Encode.AesEncode("k")) == "k"), "not connected again");
            CallUI.CloseNotice();
            BackIn();
        }

        [Fact]
        public void ArrowKeysDoNotMoveThePlayerWhileTheSettingsAreOpen()
        {
            GameSession.Instance.EnterMap();
            GameSession.ClosePanels();
            GameSession.Find("caiDat").GetComponent<UnityEngine.UI.Button>().Select();
            CacheGameObject.SettingController.Open("amthanh");
            // Counts the "-8" frames already sent. The count must be the same after the key is
            // held and released with the settings open.
            int before = GameServer.GameLink.Received.Count(m => m.StartsWith("42[\"-8\""));
            StandInInput.Press(KeyCode.RightArrow);
            // A condition that is never true just lets the limit pass, so the game keeps running
            // while the key is down.
            GameSession.Until(() => false, 1);
            StandInInput.Release(KeyCode.RightArrow);
            GameSession.Until(() => false, 1);
            CacheGameObject.SettingController.Close();
            Assert.Equal(before, GameServer.GameLink.Received.Count(m => m.StartsWith("42[\"-8\"")));
        }

        // Back in, so the shared session stays usable.
        private static void BackIn()
        {
            // Logs in, waits for the player screen, presses play, and waits until the id is set
            // and loading is gone.
            var login = GameSession.Find("loginUI").transform;
            login.Find("inputUsername").GetComponent<TMP_InputField>().text = "player";
            login.Find("inputPassword").GetComponent<TMP_InputField>().text = "secret";
            GameSession.Find("btnLogin").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(GameSession.Until(() => GameSession.Find("playerUI").activeSelf));
            GameSession.Find("playGame").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(GameSession.Until(() => Cache.Id != null && !GameSession.Find("LoadingUI").activeSelf));
        }
    }
}
