/*
 * Tests of the login screen and of entering the map. A failed login must leave the saved username
 * alone. A real login must list the account's character and bring it into the map. Entering the
 * map must open the events screen without an exception. A beginner tip must show or stay hidden by
 * the character's level. The tip test does not log in again: it builds the server's PLAY answer
 * from the server's own data folder and replays it with the level changed.
 */
using System.Linq;
using Script.Evtavel;
using Script.Main.Guest;
using Script.Main.Message;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Sets the text of a named input field under loginUI.
        /// </summary>
        private static void Fill(string name, string text) =>
            GameSession.Find("loginUI").transform.Find(name).GetComponent<TMP_InputField>().text = text;

        [Fact]
        public void AnEmptyNameIsRefusedByTheLoginCheck()
        {
            GameSession.Instance.StartToLogin();
            // A known saved username shows whether the refused login overwrote it.
            PlayerPrefs.SetString("username", "before");
            Fill("inputUsername", "");
            Fill("inputPassword", "secret");
            GameSession.Find("btnLogin").GetComponent<Button>().onClick.Invoke();
            // One second of frames gives the refused login time to show its notice.
            GameSession.Until(() => false, 1);

            Assert.True(GameSession.Find("noticeUI").activeSelf);
            Assert.Contains(GameSession.Find("noticeUI").GetComponentsInChildren<TMP_Text>(true), t => t.text == Msg.Sub("login_empty"));
            Assert.Equal("before", PlayerPrefs.GetString("username"));
        }

        [Fact]
        public void LoginThenPlayBringsTheChosenCharacterIntoTheMap()
        {
            GameSession.Instance.StartToLogin();
            // A successful login saves the typed name to PlayerPrefs.
            Fill("inputUsername", "tester");
            Fill("inputPassword", "secret");
            GameSession.Find("btnLogin").GetComponent<Button>().onClick.Invoke();
            Assert.True(GameSession.Until(() => GameSession.Find("playerUI").activeSelf), "character list not shown");

            Assert.Equal("tester", PlayerPrefs.GetString("username"));
            Assert.False(GameSession.Find("loginUI").activeSelf);
            var row = GameSession.Find("listChar").transform.Find("content/0");
            // Row 0 of the character list shows the name followed by " lv.".
            Assert.StartsWith("Tester01 lv.", row.Find("namePlayer").GetComponent<TMP_Text>().text);

            GameSession.Find("playGame").GetComponent<Button>().onClick.Invoke();
            Assert.True(GameSession.Until(() => Cache.My != null && GameSession.Find("LoadingUI").activeSelf), "PLAY not answered");
            Assert.True(GameSession.Until(() => !GameSession.Find("LoadingUI").activeSelf), "map not loaded");
            Assert.Equal("Tester01", Cache.My.My.name);
            Assert.True(Cache.My.gameObject.activeInHierarchy);
            // The character is placed under LopNhanVat.
            Assert.Same(CacheGameObject.LopNhanVat.transform, Cache.My.transform.parent);
            Assert.False(GameSession.Find("playerUI").activeSelf);
        }

        [Fact]
        public void EnteringTheMapOpensTheEventsScreenWithoutAnException()
        {
            GameSession.Instance.EnterMap();
            // exitGame leaves the map; Cache.My becomes null, so the next EnterMap plays the
            // character again.
            GameSession.MenuRow("exitGame");
            Assert.True(GameSession.Until(() => Cache.My == null), "still in the map");
            int before = StandInLoop.Exceptions.Count;
            GameSession.Instance.EnterMap();
            GameSession.Until(() => false, 1);
            Assert.True(GameSession.Find("EventUI").activeSelf);
            Assert.Empty(StandInLoop.Exceptions.Skip(before));
        }

        // The server's PLAY answer for the account's first character at that level, built as the server stand-in builds it.
        private static void PlayAtLevel(int level)
        {
            // Reads the socket data under the server's data folder.
            var data = new GameServer.GameData(System.IO.Path.Combine(GameSession.Instance.ServerData, "socket"));
            // Takes the first character of the account "player" and sets its level.
            var character = data.Characters("player")[0];
            character["level"] = level;
            // The PLAY payload is the character's JSON encrypted with LinkAes and the data's key,
            // then quoted as one JSON string argument.
            GameSession.ServerSends("42[\"PLAY\"," + Newtonsoft.Json.JsonConvert.ToString(GameServer.LinkAes.Encode(data.Play(character).ToJsonString(), data.Key)) + "]");
            var loading = GameSession.Find("LoadingUI");
            // Waits for the loading screen to open and then close again.
            Assert.True(GameSession.Until(() => loading.activeSelf) && GameSession.Until(() => !loading.activeSelf), "map not entered");
        }

        [Fact]
        public void TheBeginnerTipShowsOnEnteringAtLevelTwoOrBelowAndPagesUntilClosed()
        {
            GameSession.Instance.InMap();
            var tip = GameSession.Find("Tipt");
            string Page() => GameSession.Find("textPage").GetComponent<TMP_Text>().text;
            // At level 1 the tip opens on page 1/3; nextTip and preTip move between pages and
            // closeTip hides it.
            PlayAtLevel(1);
            Assert.True(tip.activeSelf);
            Assert.Equal("1/3", Page());
            Assert.Equal(Msg.Sub("tip_1"), GameSession.Find("tip_1_sub").GetComponent<TMP_Text>().text);
            GameSession.Click("nextTip");
            Assert.Equal("2/3", Page());
            Assert.True(GameSession.Find("page2").activeSelf);
            Assert.False(GameSession.Find("page1").activeSelf);
            GameSession.Click("preTip");
            Assert.Equal("1/3", Page());
            GameSession.Click("closeTip");
            Assert.False(tip.activeSelf);

            // At level 3 the tip stays hidden.
            PlayAtLevel(3);
            Assert.False(tip.activeSelf);

            PlayAtLevel(2);
            Assert.True(tip.activeSelf);
            // From 1/3 the first two clicks reach 2/3 and 3/3; the third click, past the last
            // page, closes the tip.
            for (int i = 0; i < 3; i++) GameSession.Click("nextTip");
            Assert.False(tip.activeSelf);
        }
    }
}
