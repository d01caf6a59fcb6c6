/*
 * Checks the bag's stats and skills tabs and the on-screen joysticks in a map. A stats update is a
 * server frame built from the current stats with chosen keys replaced, and the stats test sends
 * the original back in a finally block so later tests keep them. The skills test opens a skill
 * preview with Return and checks that building it raised no exception. The joystick test presses,
 * drags and releases on each joystick type and checks where its background ends up.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.Message;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StatsAndJoystickTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes the class after each test, so every test ends with the preview and the
        /// box closed whatever it left open.
        /// </summary>
        public void Dispose()
        {
            CallUI.ClosePreView();
            CallUI.CloseBox();
            GameSession.Until(() => false, 0);
        }

        private static Transform Panel(string name) => GameSession.Find("BoxUI").transform.Find("body/hanhtrang/" + name);

        /// <summary>
        /// Opens the bag with its button, then selects the named tab.
        /// </summary>
        private static void OpenTab(string name)
        {
            GameSession.Find("btnBag").GetComponent<Button>().onClick.Invoke();
            Panel("tab/" + name).GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>
        /// A missing root or child gives null instead of throwing, which lets the polling message
        /// show null.
        /// </summary>
        private static string Text(Transform root, string path) => root?.Find(path)?.GetComponent<TMP_Text>().text;

        /// <summary>
        /// Frame carrying the stats JSON and the player's id.
        /// </summary>
        private static void ServerStats(string chiso) =>
            GameSession.ServerSends("42[\"updatemaxcs\",[" + chiso + ",\"" + Cache.Id + "\"]]");

        /// <summary>
        /// Overwrites or adds each key with its int value and returns compact JSON. For example, hp
        /// 80 and hpmax 120 should give the line "80/120".
        /// </summary>
        private static string Changed(string chiso, params (string key, int value)[] changes)
        {
            var o = JObject.Parse(chiso);
            foreach (var (key, value) in changes) o[key] = value;
            return o.ToString(Formatting.None);
        }

        [Fact]
        public void TheStatsTabShowsTheServersStatsAndAServerUpdateChangesThem()
        {
            GameSession.Instance.InMap();
            // Snapshot as JSON so the finally block can send back exactly the stats the test began
            // with.
            string before = JsonConvert.SerializeObject(Cache.My.My.info.chiso);
            var content = Panel("info/content");
            try
            {
                var chiso = Cache.My.My.info.chiso;
                OpenTab("info");
                Assert.True(GameSession.Until(() => Text(content, "hpmax") == Msg.Sub("tt_hpmax") + $": {chiso["hp"]}/{chiso["hpmax"]}", 3), Text(content, "hpmax"));
                // A value of 5 reads as "up" with 5%. After the update to -3 the same line reads
                // "down" with -3%.
                Assert.Equal(Msg.Sub("up") + " " + Msg.Sub("tt_chi_mang") + ": 5%", Text(content, "_chi_mang"));
                Assert.Equal(Msg.Sub("tt_sat_thuong_vat_ly") + ": " + chiso["sat_thuong_vat_ly"], Text(content, "sat_thuong_vat_ly"));

                ServerStats(Changed(before, ("hp", 80), ("hpmax", 120), ("_chi_mang", -3)));
                Assert.True(GameSession.Until(() => Text(content, "hpmax") == Msg.Sub("tt_hpmax") + ": 80/120", 3), Text(content, "hpmax"));
                Assert.Equal(Msg.Sub("down") + " " + Msg.Sub("tt_chi_mang") + ": -3%", Text(content, "_chi_mang"));
            }
            finally
            {
                ServerStats(before);
                // The restore is awaited, so the next test sees the original stats.
                GameSession.Until(() => JsonConvert.SerializeObject(Cache.My.My.info.chiso) == before, 3);
            }
        }

        [Fact]
        public void TheSkillsTabShowsTheLearnedSkillsAndReturnOpensOne()
        {
            GameSession.Instance.InMap();
            OpenTab("skill");
            var content = Panel("skill/content");
            var row = content.Find("skill_0");
            // The row's level text must equal the second field of the first learned skill.
            string level = Cache.My.My.skill[0][1].ToString();
            Assert.Equal(Msg.Sub("tancong"), Text(content, "text_tancong"));
            Assert.Equal(Msg.Sub("skill_s1"), Text(row, "nameSkill"));
            Assert.True(GameSession.Until(() => Text(row, "level") == level, 3), Text(row, "level"));
            // Only one skill is learned, so no second row exists.
            Assert.Null(content.Find("skill_1"));

            // The exception count before Return is compared afterwards to show the preview was
            // built without errors.
            int errors = StandInLoop.Exceptions.Count;
            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Find("preview").activeSelf && GameSession.Find("skillPreview").activeSelf, "skill preview not shown");
            // Its twelve hotkey buttons and the close one, made from the template button, with no error.
            Assert.Equal(13, GameSession.Find("skillPreview").GetComponentsInChildren<Script.Main.BoxUI.Preview.ItemButtonClickController>().Length);
            Assert.Equal(errors, StandInLoop.Exceptions.Count);
        }

        // Dynamic and Floating hide their background until a press, put it under the touch, and hide it on release;
        // Dynamic also slides it along a drag past its threshold (1 radius): a drag 1.5 radii out moves it half a radius.
        [Theory]
        [InlineData("dynamicJoystick", 25)]
        [InlineData("floatingJoystick", 0)]
        public void ThePressShowsTheBackgroundUnderTheTouchAndReleaseHidesIt(string name, float slide)
        {
            GameSession.Instance.InMap();
            var joystick = GameSession.Find(name).GetComponent<Joystick>();
            var background = (RectTransform)joystick.transform.Find("background");
            Assert.False(background.gameObject.activeSelf);

            var touch = new Vector2(300, 120);
            joystick.OnPointerDown(new PointerEventData(EventSystem.current) { position = touch });
            Assert.True(background.gameObject.activeSelf);
            Assert.Equal(touch, (Vector2)background.position);
            Assert.Equal(Vector2.zero, joystick.Direction);

            // The drag reaches 0.75 of the background's width, which is 1.5 radii, to the right.
            // Only Dynamic follows it, by the half radius past its threshold, and 25 matches that
            // for a background 100 wide.
            joystick.OnDrag(new PointerEventData(EventSystem.current) { position = touch + new Vector2(background.sizeDelta.x * 0.75f, 0) });
            Assert.Equal(touch + new Vector2(slide, 0), (Vector2)background.position);
            // The drag is purely rightward and beyond the radius, so Horizontal reads 1.
            Assert.Equal(1, joystick.Horizontal);

            joystick.OnPointerUp(new PointerEventData(EventSystem.current));
            Assert.False(background.gameObject.activeSelf);
            Assert.Equal(Vector2.zero, joystick.Direction);
        }
    }
}
