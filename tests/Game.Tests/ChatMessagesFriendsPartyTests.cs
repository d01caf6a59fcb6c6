/*
 * End-to-end tests of world chat, private messages, friends, the party and the map's player menu,
 * all driven through GameSession against one running game and its server link. A test enters the
 * map and clicks or types into scene objects found by name. It then waits with GameSession.Until
 * until the frame the game sends appears, and reads it back with LastSent. The server's side is
 * played by injecting "42[...]" frames with ServerSends, after which the test waits for the UI to
 * change. Every test shares GameSession.Instance, so each closes the boxes it opened and removes
 * players it added, and the next test starts in the map.
 */
using System.Linq;
using Script;
using Script.Main.Message;
using Script.Main.Screen.TabMenuLeft;
using Script.Evtavel;
using Newtonsoft.Json.Linq;
using Script.Main.Screen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test assumes the game state that earlier tests left; EnterMap and InMap log in only on
    /// the first call.
    /// </summary>
    public class ChatMessagesFriendsPartyTests
    {

        /// <summary>
        /// Raw JSON spliced unquoted into the jonewf frames as the friend's skin object; every
        /// field holds an empty string.
        /// </summary>
        private const string Skin = "{\"ao\":\"\",\"quan\":\"\",\"tay\":\"\",\"dau\":\"\",\"lung\":\"\",\"toc\":\"\",\"non\":\"\",\"id\":\"\"}";

        // A row of the side menu: the menu refuses clicks while its closing slide runs.
        private static void Frames(float seconds) => GameSession.Until(() => false, (int)System.Math.Ceiling(seconds));

        [Fact]
        public void WorldChatIsSentFromTheMenuAndTheServersLineScrollsAcrossTheTop()
        {
            GameSession.Instance.EnterMap();
            // Sets a known beri balance before sending. The ctgm frame later overwrites it with
            // 100000, which the test checks.
            Cache.My.My.tien.beri = 600000;
            GameSession.MenuRow("chatTheGioi");
            var box = GameSession.Find("chatWorld");
            Assert.True(box.activeInHierarchy);
            box.transform.Find("input").GetComponent<TMP_InputField>().text = "hello world";
            GameSession.Click("sendBeri");
            // The send reaches the server asynchronously, so the test polls. The "?." and "==
            // true" make the check false, not a crash, while no "-1" frame has been sent yet.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1")?.Contains("hello world") == true));
            // The whole frame must match: event "-1" with the array 30, 1 and the typed text.
            Assert.Equal("42[\"-1\",[30,1,\"hello world\"]]", GameSession.LastSent("-1"));
            // After a successful send the chat box closes.
            Assert.False(box.activeInHierarchy);

            // The server's currency update, in which beri 100000 replaces the 600000 set above.
            GameSession.ServerSends("42[\"ctgm\",[{\"ruby\":3,\"beri\":100000,\"exo\":0}]]");
            // A world line as name, text and a third value 2; the expected rendering wraps the
            // name in a colour tag, then ": " and the text.
            GameSession.ServerSends("42[\"ctg\",[[\"Bob\",\"hello world\",2]]]");
            var line = ChatWorldControllers.Instance;
            // The scrolling line's object is inactive until a line arrives, so the test waits for
            // it to activate.
            Assert.True(GameSession.Until(() => line.gameObject.activeSelf));
            Assert.Equal(100000, Cache.My.My.tien.beri);
            // Searches inactive children too and takes the first text component, which must hold
            // the formatted line.
            Assert.Equal("<color=#FF2C25>Bob</color>: hello world", line.GetComponentsInChildren<TMP_Text>(true).First().text);
        }

        [Fact]
        public void RubyChatWithTooLittleRubyIsRefusedWithANotice()
        {
            GameSession.Instance.EnterMap();
            // Ruby is set to 4, a balance the send button refuses.
            Cache.My.My.tien.ruby = 4;
            GameSession.MenuRow("chatTheGioi");
            var box = GameSession.Find("chatWorld");
            box.transform.Find("input").GetComponent<TMP_InputField>().text = "poor man's shout";
            GameSession.Click("sendRuby");
            // Frames(1) runs frames for a full second, because its condition never holds; this
            // gives a refused send time to show.
            Frames(1);

            // Scans every frame received, not only the newest, so no frame at all may carry the
            // text.
            Assert.DoesNotContain(GameServer.GameLink.Received, m => m.Contains("poor man's shout"));
            // The refusal is shown as the chat_w_ruby2 notice, searched among inactive texts too.
            Assert.Contains(GameSession.Find("noticeUI").GetComponentsInChildren<TMP_Text>(true), t => t.text == Msg.Sub("chat_w_ruby2"));
            // The chat box stays open after the refusal.
            Assert.True(box.activeInHierarchy);
            // Both the notice and the input are closed so that later tests start with nothing
            // open.
            CallUI.CloseNotice();
            CallUI.CloseInput();
        }

        [Fact]
        public void ANewMessageIsNoticedReadAndAnswered()
        {
            GameSession.Instance.EnterMap();
            // A private message frame with sender name Ann, sender id u77, the text and a trailing
            // 0.
            GameSession.ServerSends("42[\"smsn\",[\"Ann\",\"u77\",\"hi there\",0]]");
            var notice = GameSession.Find("SmsShowNewData");
            // The new-message notice pops up on its own and shows the text in its content child.
            Assert.True(GameSession.Until(() => notice.activeSelf));
            Assert.Equal("hi there", notice.transform.Find("content").GetComponent<TMP_Text>().text);

            // Clicking the notice opens the reading view for that conversation.
            GameSession.Click("SmsShowNewData");
            var view = GameSession.Find("sms").transform.Find("viewsms").GetComponent<SmsReadMessageControllers>();
            Assert.True(view.gameObject.activeInHierarchy);
            var shown = view.transform.Find("content/content");
            // Exactly one entry is expected. A second would mean an earlier conversation's entries
            // were not cleared.
            Assert.True(GameSession.Until(() => shown.childCount == 1), "an earlier talk still shown");
            // Only the start and the end of the entry are checked; the part between the
            // parentheses is not asserted.
            Assert.StartsWith("Ann (", shown.GetChild(0).GetComponentInChildren<TMP_Text>().text);
            Assert.EndsWith("): hi there", shown.GetChild(0).GetComponentInChildren<TMP_Text>().text);

            view.transform.Find("input").GetComponent<TMP_InputField>().text = "hello Ann";
            GameSession.Click("send");
            // The reply goes out on "-1" as 28, the id taken from the incoming message (u77), and
            // the text.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[28,\"u77\",\"hello Ann\"]]"));
            // The sent reply is added as the second entry under the received one, without waiting
            // for the server.
            Assert.Equal("hello Ann", shown.GetChild(1).GetComponentInChildren<TMP_Text>().text);
            CallUI.CloseBox();
        }

        [Fact]
        public void TheMessageListAsksTheServerForUnknownNamesAndShowsThem()
        {
            GameSession.Instance.EnterMap();
            // Opens a conversation directly by id u91, for which the game has no name.
            CallUI.OpenBox("sms", "viewsms", "u91");
            var view = GameSession.Find("sms").transform.Find("viewsms");
            view.Find("input").GetComponent<TMP_InputField>().text = "are you there?";
            GameSession.Click("send");
            CallUI.CloseBox();

            // Opening the list makes the game ask for names of unknown ids: 29 with an array
            // holding u91.
            GameSession.Click("openSms");
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[29,[\"u91\"]]]"));
            // The server answers with id and name pairs, here u91 to Cid.
            GameSession.ServerSends("42[\"smsp\",[[[\"u91\",\"Cid\"]]]]");
            var rows = GameSession.Find("sms").transform.Find("listsms/Content");
            // The row appears once the name is filled in, so the test polls for a row named Cid.
            Assert.True(GameSession.Until(() => rows.GetComponentsInChildren<SmsChildListControllers>().Any(r =>
                r.transform.Find("nameSend").GetComponent<TMP_Text>().text == "Cid")));
            var row = rows.GetComponentsInChildren<SmsChildListControllers>().First(r => r.transform.Find("nameSend").GetComponent<TMP_Text>().text == "Cid");
            // The row's count child shows the last message, prefixed with the player's own name
            // and ": ".
            Assert.Equal(Cache.My.My.name + ": are you there?", row.transform.Find("count").GetComponent<TMP_Text>().text);
            CallUI.CloseBox();
        }

        [Fact]
        public void AFriendAddedByNameJoinsTheOpenFriendList()
        {
            GameSession.Instance.EnterMap();
            // MenuRow closes open panels, opens the left menu with T and clicks the friends entry.
            GameSession.MenuRow("banBe");
            var panel = GameSession.Find("friends").transform.Find("listfriend");
            Assert.True(panel.gameObject.activeInHierarchy);
            panel.Find("textName").GetComponent<TMP_InputField>().text = "Eve";
            GameSession.Click("add");
            // Adding by name sends 31, 1 and the typed name on "-1".
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[31,1,\"Eve\"]]"));

            // The server pushes the new friend with online true, while the friend list is open.
            GameSession.ServerSends("42[\"jonewf\",[{\"id\":\"u50\",\"name\":\"Eve\",\"skin\":" + Skin + ",\"online\":true}]]");
            var rows = panel.Find("content/content");
            Assert.True(GameSession.Until(() => rows.GetComponentsInChildren<FriendsChildControllers>().Any(r =>
                r.transform.Find("nameText").GetComponent<TMP_Text>().text == "Eve")));
            var row = rows.GetComponentsInChildren<FriendsChildControllers>().First(r => r.transform.Find("nameText").GetComponent<TMP_Text>().text == "Eve");
            // An online friend's lastOnline text is the fri_on message rather than a time.
            Assert.Equal(Msg.Sub("fri_on"), row.transform.Find("lastOnline").GetComponent<TMP_Text>().text);
            CallUI.CloseBox();
        }

        [Fact]
        public void AFriendsInfoIsAskedOfTheServerAndShownInThePlayerBox()
        {
            GameSession.Instance.EnterMap();
            // The friend is pushed before the list is opened, and offline, so the list must show
            // friends it already holds.
            GameSession.ServerSends("42[\"jonewf\",[{\"id\":\"u60\",\"name\":\"Fay\",\"skin\":" + Skin + ",\"online\":false}]]");
            GameSession.MenuRow("banBe");
            var rows = GameSession.Find("friends").transform.Find("listfriend/content/content");
            Assert.True(GameSession.Until(() => rows.GetComponentsInChildren<FriendsChildControllers>().Any(r =>
                r.transform.Find("nameText").GetComponent<TMP_Text>().text == "Fay")));
            // Clicking the friend's row opens the menu box, whose first entry is named menu_0.
            GameSession.ClickOn(rows.GetComponentsInChildren<FriendsChildControllers>().First(r => r.transform.Find("nameText").GetComponent<TMP_Text>().text == "Fay"));
            var entry = GameSession.Find("menuUI").GetComponentsInChildren<MenuBoxChildrenUI>().First(m => m.name == "menu_0");
            entry.ClickBtnChildMenu();
            // Asking for the friend's info sends 32 and the friend's id.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[32,\"u60\"]]"));

            // The reply is built by serializing the player's own data and changing only id and
            // name, so it has the full player shape.
            var fay = JObject.FromObject(Cache.My.My);
            fay["id"] = "u60";
            fay["name"] = "Fay";
            // Formatting.None keeps the JSON on one line inside the frame string.
            GameSession.ServerSends("42[\"fri_view\",[" + fay.ToString(Newtonsoft.Json.Formatting.None) + "]]");
            var use = GameSession.Find("players").transform.Find("use");
            Assert.True(GameSession.Until(() => use.gameObject.activeInHierarchy));
            Assert.Equal("Fay", use.Find("namePlayer").GetComponent<TMP_Text>().text);
            // The map object that GetMy returns for u60 stays inactive; viewing the info does not
            // place that player in the map.
            Assert.False(CallUI.GetMy("u60").gameObject.activeSelf);
            CallUI.CloseBox();
        }

        [Fact]
        public void AnAcceptedPartyInviteListsTheMembersAndTheLeaderKicksOne()
        {
            GameSession.Instance.EnterMap();
            // A party invite frame carrying 4, the key key9 and the inviter Gus, which opens a
            // notice.
            GameSession.ServerSends("42[\"group\",[4,\"key9\",\"Gus\"]]");
            var notice = GameSession.Find("noticeUI");
            Assert.True(GameSession.Until(() => notice.activeSelf));
            // ButtonClick1 accepts the invite. The answer on "-9" is 3 with the same key.
            notice.GetComponent<Script.Main.Loading.NoticeUI>().ButtonClick1();
            Assert.True(GameSession.Until(() => GameSession.LastSent("-9") == "42[\"-9\",[3,\"key9\"]]"));

            // The server first sends group 5, then the member list: the player with role 1 and Gus
            // with role 0.
            GameSession.ServerSends("42[\"group\",[5]]");
            GameSession.ServerSends("42[\"group\",[1,[{\"uid\":\"" + Cache.Id + "\",\"name\":\"me\",\"role\":1},{\"uid\":\"u70\",\"name\":\"Gus\",\"role\":0}]]]");
            var party = GroupPlayers.Instance;
            Assert.True(GameSession.Until(() => party.HaveInGroup("u70")));
            // By the time the members are listed, the invite notice has closed.
            Assert.False(notice.activeSelf);
            // Single fails if Gus has no row or more than one row, inactive rows included.
            var gus = party.GetComponentsInChildren<GroupInfoPlayers>(true).Single(r => r.transform.Find("namePlayers").GetComponent<TMP_Text>().text == "Gus");
            Assert.True(party.IsPc());

            GameSession.ClickOn(gus);
            // The kick entry is found by its shown text, btn_kick_p.
            var kick = GameSession.Find("menuUI").GetComponentsInChildren<MenuBoxChildrenUI>().Single(m => m.transform.Find("nameString").GetComponent<TMP_Text>().text == Msg.Sub("btn_kick_p"));
            kick.ClickBtnChildMenu();
            // Kicking sends 6 and Gus's id on "-9".
            Assert.True(GameSession.Until(() => GameSession.LastSent("-9") == "42[\"-9\",[6,\"u70\"]]"));
            // The server confirms the removal with 3, the name and the id.
            GameSession.ServerSends("42[\"group\",[3,\"Gus\",\"u70\"]]");
            Assert.True(GameSession.Until(() => !party.HaveInGroup("u70")));
            // Frames(0.1f) rounds up to one second of frames, which gives the removed row time to
            // leave.
            Frames(0.1f);
            // Without the includeInactive flag only active rows count, so only the player's own
            // row may remain.
            Assert.Single(party.GetComponentsInChildren<GroupInfoPlayers>());

            // Group 0 ends the party, and even the player's own id leaves it.
            GameSession.ServerSends("42[\"group\",[0]]");
            Assert.True(GameSession.Until(() => !party.HaveInGroup(Cache.Id)));
        }

        /// <summary>
        /// Names of the active party rows, in child order.
        /// </summary>
        private static string[] PartyShown() => GroupPlayers.Instance.GetComponentsInChildren<GroupInfoPlayers>()
            .Select(r => r.transform.Find("namePlayers").GetComponent<TMP_Text>().text).ToArray();

        [Fact]
        public void APartyMemberSeesTheMembersOnScreenAndLeavesFromItsOwnRow()
        {
            GameSession.Instance.InMap();
            // Here Hal has role 1 and the player has role 0, so the player is not the one who can
            // kick.
            GameSession.ServerSends("42[\"group\",[1,[{\"uid\":\"u71\",\"name\":\"Hal\",\"role\":1},{\"uid\":\"" + Cache.Id + "\",\"name\":\"me\",\"role\":0}]]]");
            Assert.True(GameSession.Until(() => PartyShown().Length == 2), "party not shown");
            // The rows follow the order of the member list in the frame.
            Assert.Equal(new[] { "Hal", "me" }, PartyShown());

            // The row's click, as the scene wires it on the rows' template.
            GameSession.ClickOn(GroupPlayers.Instance.GetComponentsInChildren<GroupInfoPlayers>().Last());
            // The btn_roi entry sends a bare 4 on "-9", and the server answers with group 0.
            GameSession.Find("menuUI").GetComponentsInChildren<MenuBoxChildrenUI>()
                .Single(m => m.transform.Find("nameString").GetComponent<TMP_Text>().text == Msg.Sub("btn_roi")).ClickBtnChildMenu();
            Assert.True(GameSession.Until(() => GameSession.LastSent("-9") == "42[\"-9\",[4]]"), "leave not sent");
            GameSession.ServerSends("42[\"group\",[0]]");
            Assert.True(GameSession.Until(() => PartyShown().Length == 0), "party still shown");
        }

        [Fact]
        public void AnotherPlayersGearOpensFromItsMenuWithoutAnException()
        {
            GameSession.Instance.InMap();
            // Only exceptions logged after this count are checked, so failures left by earlier
            // tests do not count.
            int before = StandInLoop.Exceptions.Count;
            // The joining player is named "Other_p10" and stands at x 2.
            GameSession.PlayerJoins("p10", 2);
            Assert.True(GameSession.Until(() => CacheGameObject.Players.ContainsKey("p10")), "player not shown");
            // SendMessage with OnMouseDown plays the click that the engine would send to the
            // player's collider.
            CacheGameObject.Players["p10"].SendMessage("OnMouseDown");
            GameSession.Find("menuUI").GetComponentsInChildren<MenuBoxChildrenUI>()
                .Single(m => m.transform.Find("nameString").GetComponent<TMP_Text>().text == Msg.Sub("player_viewinfo_d")).ClickBtnChildMenu();

            var use = GameSession.Find("players").transform.Find("use");
            Assert.True(GameSession.Until(() => use.gameObject.activeInHierarchy), "gear not shown");
            // One more second of frames lets work that runs after the box opens raise its
            // exceptions before the check.
            Frames(1);
            Assert.Equal("Other_p10", use.Find("namePlayer").GetComponent<TMP_Text>().text);
            Assert.Empty(StandInLoop.Exceptions.Skip(before));
            CallUI.CloseBox();
            // The leave frame removes p10, so later tests do not meet it.
            GameSession.ServerSends("42[\"pl_lea\",[\"p10\"]]");
        }

        [Fact]
        public void AnNpcSpeaksALineOfItsScriptAboveItsHeadWithoutLoggingIt()
        {
            GameSession.Instance.EnterMap();
            // A service list with one NPC whose chat holds an empty line and "Welcome aboard", and
            // no mobs, items or players.
            GameSession.ServerSends("42[\"m_service_list\",[{\"npc\":[{\"id\":\"n5\",\"name\":\"Old Sailor\",\"pos\":[1,1],\"chat\":[\"\",\"Welcome aboard\"]}],\"mob\":[],\"item\":[],\"player\":[]}]]");
            Assert.True(GameSession.Until(() => CallUI.GetMy("n5") != null));
            var npc = CallUI.GetMy("n5");
            // The empty line says nothing, so only the other line can be heard.
            Assert.True(GameSession.Until(() => npc.IsChat, 30), "the NPC never spoke");
            // The bubble named Chat is searched among inactive children too.
            var bubble = npc.GetComponentsInChildren<Transform>(true).First(t => t.name == "Chat");
            Assert.Equal("Welcome aboard", bubble.Find("textChat").GetComponent<TMP_Text>().text);
            // The NPC's line must not appear in the message list.
            Assert.DoesNotContain(SmsListControllers.Instance.GetList(), m => m.content == "Welcome aboard");
        }

        [Fact]
        public void ClickingAnotherPlayerOnTheMapOffersItsMenuAndInvitesItToTheParty()
        {
            GameSession.Instance.EnterMap();
            // Panels left open by earlier tests could stop the click from reaching the player.
            GameSession.ClosePanels();
            GameSession.PlayerJoins("p9", 2);
            Assert.True(GameSession.Until(() => CacheGameObject.Players.ContainsKey("p9")), "player not shown");
            CacheGameObject.Players["p9"].SendMessage("OnMouseDown"); // the engine's message for a click on its collider

            // The invite entry is found by its shown text, gr_moi_bt.
            var invite = GameSession.Find("menuUI").GetComponentsInChildren<MenuBoxChildrenUI>()
                .Single(m => m.transform.Find("nameString").GetComponent<TMP_Text>().text == Msg.Sub("gr_moi_bt"));
            invite.ClickBtnChildMenu();
            // The party invite sends 2 and the clicked player's id on "-9".
            Assert.True(GameSession.Until(() => GameSession.LastSent("-9") == "42[\"-9\",[2,\"p9\"]]"), "invite not sent");
            // The notice is closed and p9 leaves, so later tests start with neither.
            CallUI.CloseNotice();
            GameSession.ServerSends("42[\"pl_lea\",[\"p9\"]]");
        }
    }
}
