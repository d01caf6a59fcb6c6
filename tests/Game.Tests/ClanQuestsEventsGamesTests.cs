// Clan, quests, events, lucky wheel and chest, dice: the player's action through the game's own handlers to the frame
// it sends, and the server's answer (played by the test) to the panel that shows it.
using System.Linq;
using Script.Evtavel;
using Script.Main.Screen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ClanQuestsEventsGamesTests
    {
        private static string Me => Cache.Id;

        private static void Click(string name)
        {
            var button = GameSession.Find(name).GetComponent<Button>();
            button.Select();
            button.onClick.Invoke();
        }

        private static void Type(string parent, string field, string text) =>
            GameSession.Find(parent).transform.Find(field).GetComponent<TMP_InputField>().text = text;

        private static string Text(string parent, string child) =>
            GameSession.Find(parent).transform.Find(child).GetComponent<TMP_Text>().text;

        /// <summary>Waits for a new frame of that event, sent after the one seen before the action.</summary>
        private static string Sent(string name, string before)
        {
            Assert.True(GameSession.Until(() => GameSession.LastSent(name) != before, 5), name + " not sent");
            return GameSession.LastSent(name);
        }

        private static void Answer(string frame, System.Func<bool> shown)
        {
            GameSession.ServerSends(frame);
            Assert.True(GameSession.Until(shown, 5), "not shown: " + frame);
        }

        /// <summary>Picks an entry of the open menu, as the player clicks it.</summary>
        private static void PickMenu(int i)
        {
            var row = GameSession.Find("menuUI").transform.Find("list/content/menu_" + i);
            Assert.NotNull(row);
            row.GetComponent<MenuBoxChildrenUI>().ClickBtnChildMenu();
        }

        private static string ClanData(int role, string joinName = null) =>
            "{\"bang\":{\"id\":7,\"name\":\"Pirates\",\"member\":20,\"level\":1,\"exp\":500,\"icon\":0,\"tiemnang\":{},\"thongbao\":\"\"," +
            "\"tiemnangcon\":3,\"have\":2,\"ruby\":0,\"beri\":0},\"member\":[{\"id\":\"" + Me + "\",\"name\":\"Me\",\"online\":true,\"role\":" + role +
            ",\"level\":1},{\"id\":\"m2\",\"name\":\"Mate\",\"online\":false,\"role\":1,\"level\":3}],\"join\":[" +
            (joinName == null ? "" : "{\"id\":41,\"name\":\"" + joinName + "\",\"online\":true,\"level\":2}") + "]}";

        [Fact]
        public void ClanCreateSendsNameAndIconThenTheAnswerSetsRubyAndClosesTheBox()
        {
            GameSession.Instance.EnterMap();
            Clan.IconCost.Clear();
            Clan.IconCost.Add(new ClassIconCost { icon = "", ruby = 10, sheet = 1 });
            Cache.My.My.tien.ruby = 50;
            CallUI.OpenBox("clanpanel", "clancreate");
            var icon = GameSession.Find("clancreate").transform.Find("content/content").GetComponentsInChildren<ClanIconChildControllers>().Single();
            icon.Click();
            Type("clancreate", "inputName", "Pirates");
            var before = GameSession.LastSent("-7");
            Click("btnCreateClan");

            Assert.Equal("42[\"-7\",[1,0,\"Pirates\"]]", Sent("-7", before));
            Answer("42[\"ptcreatesuccess\",[40]]", () => Cache.My.My.tien.ruby == 40);
            Assert.False(GameSession.Find("BoxUI").activeSelf);
        }
    }
}
