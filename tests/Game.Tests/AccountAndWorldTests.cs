/*
 * Drives a running game session through registration, login, password change, character creation
 * and map play, and checks both the frames the client sends and how it reacts to frames fed in as
 * if from the server. Each test enters through StartToLogin, EnterMap or the LogIn helper. It then
 * acts on UI objects found by name, by clicks, key presses or direct controller calls, and polls
 * GameSession.Until for the expected sent frame or screen state. Several tests end by dismissing
 * the notice or closing the form they opened.
 */
using System.Linq;
using Script.Evtavel;
using Script.Main.Guest;
using Script.Main.Loading;
using Script.Main.Message;
using Script.Main.Screen.TabMenuLeft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AccountAndWorldTests
    {
        /// <summary>
        /// Looks the panel up by name, then the field by a child path under it. A field that is not
        /// found throws a NullReferenceException at GetComponent rather than failing an assertion.
        /// </summary>
        private static void Fill(string panel, string field, string text) =>
            GameSession.Find(panel).transform.Find(field).GetComponent<TMP_InputField>().text = text;

        /// <summary>
        /// Gives null whenever noticeUI itself is inactive, so a comparison with a message fails
        /// while no notice is up. The search includes inactive children, and First throws if no
        /// TextNoticeUI exists.
        /// </summary>
        private static string Notice() => GameSession.Find("noticeUI").activeSelf
            ? GameSession.Find("noticeUI").GetComponentsInChildren<TMP_Text>(true).First(t => t.name == "TextNoticeUI").text : null;

        /// <summary>
        /// Passes only when the latest frame sent under that event name matches exactly, within a
        /// limit of 5 passed to Until.
        /// </summary>
        private static bool Sent(string name, string frame) => GameSession.Until(() => GameSession.LastSent(name) == frame, 5);

        /// <summary>
        /// Asserts that the character list opens, so tests built on this helper stop here if the
        /// fixed credentials are refused.
        /// </summary>
        private static void LogIn()
        {
            GameSession.Instance.StartToLogin();
            Fill("loginUI", "inputUsername", "maker");
            Fill("loginUI", "inputPassword", "secret");
            GameSession.Click("btnLogin");
            Assert.True(GameSession.Until(() => GameSession.Find("playerUI").activeSelf), "character list not shown");
        }

        [Fact]
        public void RegisteringSendsTheFormAndTheServersYesClosesTheForm()
        {
            GameSession.Instance.StartToLogin();
            // The register form is opened by calling the controller directly, not by a click.
            GameSession.Find("loginUI").GetComponent<MainLoginController>().ButtonReg();
            Assert.True(GameSession.Find("RegUI").activeSelf);
            var captcha = GameSession.Find("RegUI").transform.Find("captchaImage").GetComponent<Image>();
            // The form is filled only after the captcha image has a sprite.
            Assert.True(GameSession.Until(() => captcha.sprite != null, 5), "captcha not shown");
            foreach (var (field, text) in new[] { ("username", "newbie"), ("password", "pass12"), ("rePassword", "pass12"), ("email", "a@b.c"), ("captcha", "x7k") })
                Fill("RegUI", field, text);
            GameSession.Click("btnReg");

            // The expected frame carries username, password, email and captcha in that order;
            // rePassword is not part of it.
            Assert.True(Sent("-1", "42[\"-1\",[7,\"newbie\",\"pass12\",\"a@b.c\",\"x7k\"]]"));
            Assert.True(GameSession.Until(() => !GameSession.Find("RegUI").activeSelf), "form not closed");
            Assert.Equal(Msg.Sub("reg_reg_success"), Notice());
            // A successful registration also clears the form's fields.
            Assert.Equal("", GameSession.Find("RegUI").transform.Find("username").GetComponent<TMP_InputField>().text);
            GameSession.Find("noticeUI").GetComponent<NoticeUI>().ButtonClick();
        }

        [Fact]
        public void ChangingThePasswordSendsBothOnceConfirmedAndShowsTheAnswer()
        {
            GameSession.Instance.EnterMap();
            // Selects the caiDat row, moves down one entry and confirms it, which must bring up
            // the password panel.
            GameSession.MenuRow("caiDat");
            GameSession.Press(KeyCode.DownArrow);
            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Find("password").activeInHierarchy);
            Fill("password", "passOld", "secret");
            Fill("password", "passNew", "better1");
            GameSession.Click("btnPassword");
            // The frame is checked only after this confirmation on the notice.
            GameSession.Find("noticeUI").GetComponent<NoticeUI>().ButtonClick1();

            Assert.True(Sent("-30", "42[\"-30\",[\"_0x5e|secret|better1\"]]"));
            // The notice is expected to show the string the server sent unchanged, not a Msg.Sub
            // lookup as in the registration test.
            GameSession.ServerSends("42[\"n_t_c\",[\"pass_changed\"]]");
            Assert.True(GameSession.Until(() => Notice() == "pass_changed", 5));
            GameSession.Find("noticeUI").GetComponent<NoticeUI>().ButtonClick();
            CallUI.CloseInput();
        }

        [Fact]
        public void CreatingACharacterSendsNameAndLookThenPlaysTheNewOne()
        {
            LogIn();
            GameSession.Click("newPlayer");
            // The looks count as loaded once the sprite preview is active and no notice covers the
            // form.
            Assert.True(GameSession.Until(() => GameSession.Find("newPlayerUI").transform.Find("sprite").gameObject.activeSelf && !GameSession.Find("noticeUI").activeSelf), "looks not loaded");
            GameSession.Press(KeyCode.DownArrow);
            GameSession.Press(KeyCode.DownArrow);
            Fill("newPlayerUI", "inputName", "Maker02");
            GameSession.Click("btnCreate");

            // Only the start of the frame is compared, because the rest holds the look chosen with
            // the arrow presses.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1")?.StartsWith("42[\"-1\",[3,[\"Maker02\",") == true, 5));
            Assert.True(GameSession.Until(() => Cache.My != null && Cache.My.My.name == "Maker02"), "new character not played");
            Assert.False(GameSession.Find("newPlayerUI").activeSelf);
            Assert.True(GameSession.Until(() => !GameSession.Find("LoadingUI").activeSelf), "map not loaded");
        }

        [Fact]
        public void ATakenNameIsRefusedByTheServerAndTheFormStays()
        {
            LogIn();
            GameSession.Click("newPlayer");
            Assert.True(GameSession.Until(() => GameSession.Find("newPlayerUI").transform.Find("sprite").gameObject.activeSelf && !GameSession.Find("noticeUI").activeSelf));
            GameSession.Press(KeyCode.DownArrow);
            Fill("newPlayerUI", "inputName", "Tester01");
            GameSession.Click("btnCreate");

            Assert.True(GameSession.Until(() => GameSession.LastSent("-1")?.StartsWith("42[\"-1\",[3,[\"Tester01\",") == true, 5));
            // Unlike Maker02, Tester01 must come back refused, and the new-character form must
            // stay open behind the notice.
            Assert.True(GameSession.Until(() => Notice() == Msg.Sub("new_exits"), 5), "refusal not shown");
            Assert.True(GameSession.Find("newPlayerUI").activeSelf);
            GameSession.Find("noticeUI").GetComponent<NoticeUI>().ButtonClick();
            GameSession.Find("newPlayerUI").GetComponent<TaoNhanVatMoi>().Close();
            GameSession.Find("playerUI").GetComponent<MainLoginPlayerController>().ExitGameSelectPlayer();
        }

        [Fact]
        public void OtherPlayersJoinMoveByPositionAndKeysAndLeave()
        {
            GameSession.Instance.EnterMap();
            // The second argument sets the joined player's x, which is why the position checked
            // below is 3.
            GameSession.PlayerJoins("p2", 3);
            Assert.True(GameSession.Until(() => CacheGameObject.Players.ContainsKey("p2")), "player not shown");
            var other = CacheGameObject.Players["p2"];
            Assert.Same(CacheGameObject.LopNhanVat.transform, other.transform.parent);
            Assert.Equal(3f, other.transform.position.x);

            GameSession.ServerSends("42[\"pl_move\",[\"p2\",5.5,0]]");
            Assert.True(GameSession.Until(() => other.transform.position.x == 5.5f, 5), "pl_move not applied");
            // The stand-in map has no size box, so its right edge is x 0: the held key is Left.
            GameSession.ServerSends("42[\"mvk\",[\"p2\",[1,0,0,0]]]");
            // From x 5.5, a walk of more than 0.5 to the left is enough; the all-zero frame that
            // follows releases the key.
            Assert.True(GameSession.Until(() => other.transform.position.x < 5f, 5), "held key did not walk");
            GameSession.ServerSends("42[\"mvk\",[\"p2\",[0,0,0,0]]]");

            GameSession.ServerSends("42[\"pl_lea\",[\"p2\"]]");
            // !other turns true once the object is destroyed, through UnityEngine.Object's bool
            // conversion.
            Assert.True(GameSession.Until(() => !other && !CacheGameObject.Players.ContainsKey("p2"), 5), "player not gone");
        }

        [Fact]
        public void AMobWalksToTheXTheServerMovesItTo()
        {
            GameSession.Instance.EnterMap();
            GameSession.ServerSends("42[\"revice_mob_w\",[[{\"id\":\"m1\",\"uid\":\"u1\",\"x\":2,\"y\":0,\"info\":{\"chiso\":{\"hp\":50,\"hpmax\":50}},\"eff\":[]," +
                                    "\"data\":{\"name\":\"Slime\",\"script\":{\"type\":\"img\"},\"coban\":{\"level\":1}}}]]]");
            Assert.True(GameSession.Until(() => CacheGameObject.Players.ContainsKey("m1")), "mob not shown");
            var mob = CacheGameObject.Players["m1"];

            // Each pair in this frame is a mob id and the x to walk to; here m1 goes from 2 to
            // 4.5.
            GameSession.ServerSends("42[\"-5\",[[\"m1\",4.5]]]");
            Assert.True(GameSession.Until(() => mob.transform.position.x == 4.5f, 5), "mob did not walk");
            // This payload is a bare id string, not an array.
            GameSession.ServerSends("42[\"del_mob\",\"m1\"]");
            Assert.True(GameSession.Until(() => !mob, 5));
        }

        [Fact]
        public void APlayerMovedOutOfTheCamerasReachIsHiddenAndShownWhenBack()
        {
            GameSession.Instance.EnterMap();
            GameSession.PlayerJoins("p3", 1);
            Assert.True(GameSession.Until(() => CacheGameObject.Players.ContainsKey("p3")), "player not shown");
            var other = CacheGameObject.Players["p3"];

            GameSession.ServerSends("42[\"pl_move\",[\"p3\",500,0]]");
            // At x 500 the player is hidden (activeSelf false) but kept, so the same object is
            // shown again at x 1.
            Assert.True(GameSession.Until(() => !other.gameObject.activeSelf, 5), "far player still drawn");
            GameSession.ServerSends("42[\"pl_move\",[\"p3\",1,0]]");
            Assert.True(GameSession.Until(() => other.gameObject.activeSelf, 5), "player not drawn again");
            GameSession.ServerSends("42[\"pl_lea\",[\"p3\"]]");
        }

        [Fact]
        public void ChangingZoneListsTheZonesAndMovesToTheOneChosen()
        {
            GameSession.Instance.EnterMap();
            GameSession.Find("btnDoiKhu").GetComponent<ButtonMenu>().Click();
            Assert.True(Sent("-2", "42[\"-2\",[6]]"));
            Assert.True(GameSession.Until(() => GameSession.Find("doikhu").activeInHierarchy), "zone chooser not shown");
            // The row template named prefab is skipped, leaving the two zones, whose second row
            // must read 7/10.
            var rows = GameSession.Find("doikhu").GetComponentsInChildren<ZoneChildShowControllers>().Where(r => r.name != "prefab").ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal("7/10", rows[1].GetComponentsInChildren<TMP_Text>(true).First(t => t.name == "textPlayers").text);

            string from = Cache.My.My.pos.zone;
            GameSession.Press(KeyCode.RightArrow);
            GameSession.Press(KeyCode.Return);
            // The expected target is the zone not currently in: from zone "1" the frame must start
            // with ["1","2"; from any other zone it must start with ["1","1".
            Assert.True(GameSession.Until(() => GameSession.LastSent("-2")?.StartsWith("42[\"-2\",[1,[\"1\",\"" + (from == "1" ? "2" : "1") + "\"") == true, 5));
            Assert.True(GameSession.Until(() => GameSession.Find("LoadingUI").activeSelf, 5), "zone not loading");
            Assert.True(GameSession.Until(() => Cache.My.My.pos.zone != from && !GameSession.Find("LoadingUI").activeSelf), "zone not changed");
            Assert.False(GameSession.Find("settingUI").activeSelf);
        }
    }
}
