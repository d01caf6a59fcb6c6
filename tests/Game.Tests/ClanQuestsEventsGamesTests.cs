// Clan, quests, events, lucky wheel and chest, dice: the player's action through the game's own handlers to the frame
// it sends, and the server's answer (played by the test) to the panel that shows it.
using System.Linq;
using Script.Evtavel;
using Script.Main.Message;
using Script.Main.Screen;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test enters the map, drives the game's UI the way a player would, and checks the frame
    /// the game sends and the panel that shows the server's answer. Actions go through the helpers:
    /// Click, Type, GameSession.ClickOn, Letter and MenuRow. Before each action, a test records the
    /// last frame of that event name, then waits for a different frame and checks its text. It then
    /// plays the server's side by injecting a frame with Answer and waits until the cache or a
    /// panel shows it. The helpers keep no state of their own: everything they read or change lives
    /// in GameSession and the game's static caches, such as Cache, Clan and CacheGameObject.
    /// </summary>
    public class ClanQuestsEventsGamesTests
    {
        /// <summary>
        /// The local player's id, spliced into server frames and bag rows so the game takes them as
        /// its own player's data.
        /// </summary>
        private static string Me => Cache.Id;

        private static void Click(string name)
        {
            // Select runs before the click so the event system's selection is set as a real click
            // would leave it; on a TMP_InputField, Select also marks it focused.
            var button = GameSession.Find(name).GetComponent<Button>();
            button.Select();
            button.onClick.Invoke();
        }

        /// <summary>
        /// Assigning the text property fires onValueChanged only when the new text differs from the
        /// current one, and null is stored as an empty string, so typing the same text twice raises
        /// one event.
        /// </summary>
        private static void Type(string parent, string field, string text) =>
            GameSession.Find(parent).transform.Find(field).GetComponent<TMP_InputField>().text = text;

        /// <summary>
        /// Reads the text of a child found by its path under the named object; a missing child ends
        /// in a NullReferenceException rather than an assertion message.
        /// </summary>
        private static string Text(string parent, string child) =>
            GameSession.Find(parent).transform.Find(child).GetComponent<TMP_Text>().text;

        /// <summary>Waits for a new frame of that event, sent after the one seen before the action.</summary>
        private static string Sent(string name, string before)
        {
            // Newness is judged by string inequality with `before`, so a frame resent with exactly
            // the same text is not seen and the wait fails with "not sent".
            Assert.True(GameSession.Until(() => GameSession.LastSent(name) != before, 5), name + " not sent");
            return GameSession.LastSent(name);
        }

        /// <summary>
        /// Only a prefix is checked, so trailing arguments stay open; for example,
        /// "42[\"-7\",[5,7," pins the clan id 7 but not what follows it.
        /// </summary>
        private static void AssertSent(string name, string before, string start) =>
            Assert.True(GameSession.Until(() => GameSession.LastSent(name) != before && GameSession.LastSent(name).StartsWith(start), 5),
                "expected " + start + ", last " + GameSession.LastSent(name));

        /// <summary>
        /// Collects the rows under a panel's content path, or under the panel itself when content
        /// is null, keeping only components whose own object is active.
        /// </summary>
        private static T[] Rows<T>(string panel, string content = "content/content") where T : Component =>
            (content == null ? GameSession.Find(panel).transform : GameSession.Find(panel).transform.Find(content)).GetComponentsInChildren<T>().Where(r => r.gameObject.activeSelf).ToArray();

        private static string Field<T>(T row, string child) where T : Component => row.transform.Find(child).GetComponent<TMP_Text>().text;

        /// <summary>
        /// Sends a whole U-bag frame with a capacity of 20 for max and maxKho; for example,
        /// Bag(BagRow("w1","ve_quay",2)) sends a data array holding that one row.
        /// </summary>
        private static void Bag(params string[] rows) =>
            GameSession.ServerSends("42[\"U-bag\",[\"" + Me + "\",{\"max\":20,\"maxKho\":20,\"data\":[" + string.Join(",", rows) + "]}]]");

        private static string BagRow(string id, string item, int n) =>
            "{\"id\":\"" + id + "\",\"item\":\"" + item + "\",\"soluong\":" + n + ",\"active\":\"hanhtrang\"}";

        /// <summary>
        /// The frame goes in as though the socket received it, and the wait's failure message
        /// quotes the frame that was not shown.
        /// </summary>
        private static void Answer(string frame, System.Func<bool> shown)
        {
            GameSession.ServerSends(frame);
            Assert.True(GameSession.Until(shown, 5), "not shown: " + frame);
        }

        /// <summary>Picks an entry of the open menu, as the player clicks it.</summary>
        private static void PickMenu(int i)
        {
            // Entries are named menu_0, menu_1 and so on under list/content, so i is the
            // zero-based position in the open menu.
            var row = GameSession.Find("menuUI").transform.Find("list/content/menu_" + i);
            Assert.NotNull(row);
            GameSession.ClickOn(row);
        }

        /// <summary>
        /// Clan 7 has room for 20 and "have":2, which matches its two members: the local player,
        /// with the given role, and m2. tiemnangcon starts at 3. joinName adds one join request
        /// with id 41, which the accept test expects to see in the sent frame.
        /// </summary>
        private static string ClanData(int role, string joinName = null) =>
            "{\"bang\":{\"id\":7,\"name\":\"Pirates\",\"member\":20,\"level\":1,\"exp\":500,\"icon\":0,\"tiemnang\":{},\"thongbao\":\"\"," +
            "\"tiemnangcon\":3,\"have\":2,\"ruby\":0,\"beri\":0},\"member\":[{\"id\":\"" + Me + "\",\"name\":\"Me\",\"online\":true,\"role\":" + role +
            ",\"level\":1," + Skin + "},{\"id\":\"m2\",\"name\":\"Mate\",\"online\":false,\"role\":1,\"level\":3," + Skin + "}],\"join\":[" +
            (joinName == null ? "" : "{\"id\":41,\"name\":\"" + joinName + "\",\"online\":true,\"level\":2," + Skin + "}") + "]}";

        private const string Skin = "\"skin\":{\"ao\":\"standin_ao\",\"quan\":\"standin_quan\",\"tay\":\"standin_tay\",\"dau\":\"standin_dau\"," +
            "\"lung\":\"standin_lung\",\"toc\":\"standin_toc\",\"non\":\"standin_non\",\"id\":\"\"}";

        [Fact]
        public void ClanCreateSendsNameAndIconThenTheAnswerSetsRubyAndClosesTheBox()
        {
            GameSession.Instance.EnterMap();
            // The icon-cost list is replaced by a single entry so the create box builds exactly
            // one icon row, which Single() needs.
            Clan.IconCost.Clear();
            Clan.IconCost.Add(new ClassIconCost { icon = "", ruby = 10, sheet = 1 });
            // Ruby starts at 50 so the answer's 40 shows up as a change, proving the answer sets
            // the value.
            Cache.My.My.tien.ruby = 50;
            CallUI.OpenBox("clanpanel", "clancreate");
            var icon = GameSession.Find("clancreate").transform.Find("content/content").GetComponentsInChildren<ClanIconChildControllers>().Single();
            GameSession.ClickOn(icon);
            Type("clancreate", "inputName", "Pirates");
            var before = GameSession.LastSent("-7");
            Click("btnCreateClan");

            Assert.Equal("42[\"-7\",[1,0,\"Pirates\"]]", Sent("-7", before));
            Answer("42[\"ptcreatesuccess\",[40]]", () => Cache.My.My.tien.ruby == 40);
            // The create answer must also close the whole box, not just update the ruby.
            Assert.False(GameSession.Find("BoxUI").activeSelf);
        }
        [Fact]
        public void ClanSearchListsTheFoundClansAndARowAsksToJoinIt()
        {
            GameSession.Instance.EnterMap();
            // The noclan answer leaves the player without a clan before the clan list opens.
            Answer("42[\"noclan\",[\"" + Me + "\"]]", () => !Clan.HaveClan());
            CallUI.OpenBox("clanpanel", "clanlist");
            Type("clanlist", "inputSearch", "Pi");
            var before = GameSession.LastSent("-7");
            Click("btnSearchClan");
            AssertSent("-7", before, "42[\"-7\",[2,\"Pi\"]]");

            Answer("42[\"mpt_sea\",[[{\"name\":\"Pirates\",\"level\":\"3\",\"member\":20,\"have\":5,\"icon\":0,\"thuyenTruong\":\"Cap\",\"id\":7}]]]",
                () => Rows<ClanListClanChildControllers>("clanlist").Length == 1);
            var row = Rows<ClanListClanChildControllers>("clanlist")[0];
            Assert.Equal("Pirates", Field(row, "textName"));
            // "5/20" joins the frame's have (5) and member (20), so member is the capacity and
            // have is the count.
            Assert.Equal("5/20", Field(row, "textMember"));
            before = GameSession.LastSent("-7");
            GameSession.ClickOn(row);
            PickMenu(0);
            // The 7 after the 5 is the id from the row's search result; the rest of the frame is
            // left open.
            AssertSent("-7", before, "42[\"-7\",[5,7,");
        }

        [Fact]
        public void ClanMembersShowRoleChangesAndAnAcceptedRequestLeavesTheList()
        {
            GameSession.Instance.EnterMap();
            // The wait covers both the clan and its one join request, so the request tab later has
            // a row to show.
            Answer("42[\"pt_Data\",[" + ClanData(3, "Newbie") + "]]", () => Clan.HaveClan() && Clan.GetData().join.Count == 1);
            GameSession.Letter(KeyCode.C);
            GameSession.ClickTab("clanpanel", "clanmen");
            Assert.Equal(2, Rows<ClanIndexMenberChild>("clanmen").Length);
            var mate = Rows<ClanIndexMenberChild>("clanmen").Single(r => r.GetID() == "m2");
            // The row object fetched before the answer is updated in place, so the same `mate`
            // reference shows Msg.Sub("clan_role_2").
            Answer("42[\"clan_upRole\",[2,\"m2\"]]", () => Field(mate, "textRole") == Msg.Sub("clan_role_2"));
            // A member who joins and leaves before the list is rebuilt has no row; the count still follows the data.
            Answer("42[\"clan_newbie\",[{\"id\":\"m3\",\"name\":\"Third\",\"online\":true,\"role\":1,\"level\":1," + Skin + "}]]",
                () => Clan.GetData().bang.have == 3);
            // The newbie answer raised have from 2 to 3; this removal brings the member count back
            // to 2, and have back to 2 as well.
            Answer("42[\"clan_del_mem\",[\"m3\"]]", () => Clan.GetData().member.Count == 2);
            Assert.Equal(2, Clan.GetData().bang.have);

            GameSession.ClickTab("clanpanel", "clanmen_xin");
            var request = Rows<ClanIndexMenberXinChild>("clanmen_xin").Single();
            Assert.Equal("Newbie", Field(request, "textName"));
            var before = GameSession.LastSent("-7");
            GameSession.ClickOn(request, "btnAcp");
            // The 41 in the frame is the join request's id from ClanData.
            AssertSent("-7", before, "42[\"-7\",[7,41,1,");
            Answer("42[\"clan_duyet_del\",[41]]", () => Rows<ClanIndexMenberXinChild>("clanmen_xin").Length == 0);
            Assert.Empty(Clan.GetData().join);
        }

        [Fact]
        public void ClanNoticeIsSentFromTheEditFormAndTheServersTextIsShown()
        {
            GameSession.Instance.EnterMap();
            Answer("42[\"pt_Data\",[" + ClanData(2) + "]]", () => Clan.HaveClan());
            GameSession.Letter(KeyCode.C);
            Assert.Equal("Pirates", Text("clanindex", "nameCLan"));
            Click("btnEditNotice");
            Type("formEditNotice", "input", "Ahoy");
            var before = GameSession.LastSent("-7");
            Click("btnNotice");
            AssertSent("-7", before, "42[\"-7\",[3,\"Ahoy\"]]");
            // The server's text "Ahoy all" differs from the typed "Ahoy", so the panel is shown to
            // display the answer, not the input.
            Answer("42[\"clan_notice_up\",[\"Ahoy all\"]]", () => Text("clanindex", "noticeClan") == "Ahoy all");
        }

        [Fact]
        public void ClanPotentialIsRaisedFromItsMenuAndTheAnswerRedrawsThePanel()
        {
            GameSession.Instance.EnterMap();
            Answer("42[\"pt_Data\",[" + ClanData(3) + "]]", () => Clan.HaveClan());
            GameSession.Letter(KeyCode.C);
            GameSession.ClickTab("clanpanel", "clantiemnang");
            var row = Rows<ClanTiemNangChild>("clantiemnang").Single();
            // Level "0" comes from the empty tiemnang object in ClanData.
            Assert.Equal("0", Field(row, "textLevel"));
            var before = GameSession.LastSent("-7");
            GameSession.ClickOn(row);
            PickMenu(1);
            AssertSent("-7", before, "42[\"-7\",[14,\"hp\",2,");
            // The answer sets hp to level 2, and its last value, 1, becomes the remaining points,
            // down from the 3 in ClanData.
            Answer("42[\"clan_up_tn\",[\"hp\",2,\"" + Me + "\",1]]", () => Field(row, "textLevel") == "2");
            Assert.Equal("1", Text("clantiemnang", "tiemNangCon"));
        }

        [Fact]
        public void QuestLineAndPanelFollowTheServersQuestSteps()
        {
            GameSession.Instance.EnterMap();
            // The frame carries only indices and have (0); the target of 10 and the quest text
            // come from the game's own quest data.
            Answer("42[\"questNext\",[\"" + Me + "\",{\"index\":0,\"index2\":1,\"have\":0}]]",
                () => CacheGameObject.Question.text == "- " + Msg.Sub("q_1_kill") + " (0/10)");
            Assert.True(CacheGameObject.Question.gameObject.activeInHierarchy, "quest line not on screen");
            // up_questHave changes only the count, and the text goes from (0/10) to (3/10).
            Answer("42[\"up_questHave\",[3]]", () => CacheGameObject.Question.text == "- " + Msg.Sub("q_1_kill") + " (3/10)");
            GameSession.Letter(KeyCode.B);
            GameSession.ClickTab("hanhtrang", "quest");
            Assert.Contains(Rows<TMP_Text>("quest"), t => t.text == "- " + Msg.Sub("q_1_kill") + " (3/10)");
            // The search includes inactive children, so a finishQuest text under the player counts
            // even if its object is hidden.
            Answer("42[\"finishQuest\",[\"" + Me + "\"]]",
                () => Cache.My.GetComponentsInChildren<TMP_Text>(true).Any(t => t.text == Msg.Sub("finishQuest")));
        }

        [Fact]
        public void EventRewardIsClaimedFromItsRowAndTheServersCountIsShown()
        {
            GameSession.Instance.EnterMap();
            // gift hoa [0] means nothing has been claimed yet; the row's limit of 2 in "(0/2)"
            // comes from the game's event data, not from this frame.
            Answer("42[\"res_evt\",[{\"data\":{\"hoa\":25},\"gift\":{\"hoa\":[0]}}]]", () => Cache.My.My.events.data.ContainsKey("hoa"));
            GameSession.MenuRow("suKien");
            Assert.True(GameSession.Until(() => Rows<EventButtonDoiQua>("EventUI", "rows").Length == 1));
            var row = Rows<EventButtonDoiQua>("EventUI", "rows")[0];
            Assert.Equal("(0/2)", Field(row, "textDadoi"));
            var before = GameSession.LastSent("-27");
            GameSession.ClickOn(row, "buttonNe");
            AssertSent("-27", before, "42[\"-27\",[4,[0,0,0]]]");
            // The second res_evt updates the claimed count to 1, so the same row object reads
            // "(1/2)".
            Answer("42[\"res_evt\",[{\"data\":{\"hoa\":15},\"gift\":{\"hoa\":[1]}}]]", () => Field(row, "textDadoi") == "(1/2)");
            EventMainControllers.Static.CloseMenu();
        }

        [Fact]
        public void EventEditorAddsAnEventWithAnItemAndExportsThemAsJson()
        {
            GameSession.Instance.EnterMap();
            GameSession.Letter(KeyCode.E);
            // The add button stays hidden until editor mode is turned on by btnEventEditor.
            Assert.False(GameSession.Find("btnAddEvent").activeInHierarchy);
            Click("btnEventEditor");
            Click("btnAddEvent");
            // Two tabs means the added event sits beside the one already listed, so it is picked
            // at index 1.
            Assert.True(GameSession.Until(() => Rows<ButtonEventMainLeft>("EventUI", "tabButton/content").Length == 2));
            GameSession.ClickOn(Rows<ButtonEventMainLeft>("EventUI", "tabButton/content")[1]);
            Click("btnEditTitle");
            Type("gameObjectEditorTitle", "titleEditor", "Roses");
            Assert.Equal("Roses", Text("EventUI", "title"));
            Click("btnAddReward");
            Assert.True(GameSession.Until(() => Rows<EventButtonDoiQua>("EventUI", "rows").Length == 1));
            GameSession.ClickOn(Rows<EventButtonDoiQua>("EventUI", "rows")[0], "btnThemMoi");
            Type("gameObAdd", "textSearch", "hp");
            Click("btnSearchItem");
            GameSession.ClickOn(Rows<BoxItemShowPre>("gameObAdd", "list").Single(r => Field(r, "idItem") == "hp01"));
            Type("formEditor", "inputSoLuong", "5");
            Click("btnSaveItem");
            Click("btnExport");
            // The export box starts with "module.exports =", which is removed before the rest is
            // parsed as a JSON array.
            var json = Newtonsoft.Json.Linq.JArray.Parse(GameSession.Find("ImportJSON").GetComponent<TMP_InputField>().text.Substring("module.exports =".Length));
            // The path reaches the new event at list index 1; its first item carries the searched
            // id hp01 and the count 5 typed in inputSoLuong.
            Assert.Equal("[\"hp01\",5,0,1,0]", json[0]["list"][1]["list"][0]["items"][0].ToString(Newtonsoft.Json.Formatting.None));
            Assert.Contains("\"Roses\"", GameSession.Find("inputExportLang").GetComponent<TMP_InputField>().text);
            Click("btnDeleteEvent");
            // The delete goes through only after button1 is clicked, and the tab count then drops
            // back to one.
            Click("button1");
            Assert.True(GameSession.Until(() => Rows<ButtonEventMainLeft>("EventUI", "tabButton/content").Length == 1));
            EventMainControllers.Static.CloseMenu();
        }

        [Fact]
        public void WheelTicketOpensTheWheelAndASpinAnswerUpdatesTheTicketCount()
        {
            GameSession.Instance.EnterMap();
            Bag(BagRow("w1", "ve_quay", 2));
            // Using the item before the bag frame reaches the cache would find nothing to use.
            Assert.True(GameSession.Until(() => Cache.My.GetItem("w1", "all") != null));
            SocketItem.UsedItem("w1");
            var choice = Rows<LuckWheelPanelChild>("LuckyWheelUI", "list").Single();
            Assert.Equal("2", Field(choice, "textCount"));
            var before = GameSession.LastSent("-31");
            Click("btnWheel");
            AssertSent("-31", before, "42[\"-31\",[1,1,0]]");
            // The wheel answer carries a new bag with ve_quay at 1, which the choice row's count
            // follows.
            Answer("42[\"wheel\",[[3],[],{\"max\":20,\"maxKho\":20,\"data\":[" + BagRow("w1", "ve_quay", 1) + "]},{\"ruby\":0,\"beri\":0,\"exo\":0}]]",
                () => Field(choice, "textCount") == "1");
            // The spin gets a longer wait of 10, and btnWheel coming back marks the end of the
            // spin.
            Assert.True(GameSession.Until(() => GameSession.Find("btnWheel").activeSelf, 10), "wheel did not stop");
            GameSession.Find("LuckyWheelUI").GetComponent<LuckyWheelScriptControllers>().CloseT();
        }

        [Fact]
        public void LuckyChestOpensFromTheBagAndTheRollLandsOnTheServersReward()
        {
            GameSession.Instance.EnterMap();
            Bag(BagRow("c1", "ruong_vang", 1));
            Assert.True(GameSession.Until(() => Cache.My.GetItem("c1", "all") != null));
            SocketItem.UsedItem("c1");
            Assert.True(GameSession.Find("boxLuckyUI").activeSelf);
            var rewards = Rows<Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow>("boxLuckyUI");
            // The chest shows three possible rewards before it is opened.
            Assert.Equal(3, rewards.Length);
            var before = GameSession.LastSent("-10");
            Click("mo1");
            AssertSent("-10", before, "42[\"-10\",[\"ruong_vang\",1]]");
            Answer("42[\"lucky\",[\"" + Me + "\",[1],{\"max\":20,\"maxKho\":20,\"data\":[]},{\"ruby\":0,\"beri\":0,\"exo\":0}]]",
                () => GameSession.Find("mo1").activeSelf);
            // The answer's [1] marks only the reward at index 1 as selected, and the empty bag in
            // the same answer removes c1.
            Assert.Equal(new[] { false, true, false }, rewards.Select(r => r.transform.Find("select").gameObject.activeSelf));
            Assert.Null(Cache.My.GetItem("c1", "all"));
            GameSession.Find("boxLuckyUI").GetComponent<RuongLuckyScript>().CallButton2();
        }

        /// <summary>
        /// The dice table is the taixiu sibling of boxOpengame, not its child of the same name,
        /// which is the open button.
        /// </summary>
        private static Transform DiceGame => GameSession.Find("boxOpengame").transform.parent.Find("taixiu");

        // A pointer pressed on the object and moved by `by` in steps, one drag event a frame, as the event system sends them.
        private static void Drag(GameObject target, Vector2 by, int steps)
        {
            var at = (Vector2)target.transform.position;
            var trigger = target.GetComponent<EventTrigger>();
            trigger.OnPointerDown(new PointerEventData(EventSystem.current) { position = at });
            // The drag stops early once the target is deactivated, as when the cup lifts partway
            // through a drag.
            for (int i = 1; i <= steps && target.activeInHierarchy; i++)
            {
                // With by (50,0) and 5 steps, the pointer goes to at+(10,0), at+(20,0) and on to
                // at+(50,0), so the last event lands exactly at the full offset.
                trigger.OnDrag(new PointerEventData(EventSystem.current) { position = at + by * i / steps });
                // One frame runs after each drag event, so each move is handled before the next
                // one.
                StandInLoop.RunFrame();
            }
        }

        /// <summary>
        /// Counts the table's direct children that are active and named as Instantiate names
        /// copies, for example "nutTai(Clone)".
        /// </summary>
        private static int Markers(string name) =>
            DiceGame.Cast<Transform>().Count(t => t.name == name + "(Clone)" && t.gameObject.activeSelf);

        [Fact]
        public void DiceBetIsSentAndTheRoundsBetsResultAndHistoryAreShown()
        {
            GameSession.Instance.EnterMap();
            Answer("42[\"U-amount\",[\"" + Me + "\",{\"ruby\":0,\"beri\":100000,\"exo\":0}]]", () => Cache.My.My.tien.beri == 100000);
            var game = DiceGame.GetComponent<TaiXiuGameControllers>();
            GameSession.MenuRow("miniGame");
            var before = GameSession.LastSent("game");
            // The open button is taken from under boxOpengame because the table beside it carries
            // the same name.
            var open = GameSession.Find("boxOpengame").transform.Find("taixiu").GetComponent<Button>();
            open.Select();
            open.onClick.Invoke();
            AssertSent("game", before, "42[\"game\",[1,[1]]]");

            // The table moves with the pointer, and the game goes on where it was put.
            var table = (RectTransform)DiceGame;
            var from = table.anchoredPosition;
            Drag(DiceGame.gameObject, new Vector2(50, 0), 5);
            // Exact equality means the table follows the whole pointer offset, with nothing lost
            // to a drag threshold.
            Assert.Equal(from + new Vector2(50, 0), table.anchoredPosition);

            Click("btnCuocTai");
            Assert.True(GameSession.Find("inPutCuocTai").activeSelf);
            Click("cuoc5");
            before = GameSession.LastSent("game");
            Click("btnDatCuoc");
            // cuoc5 puts 5000 into the bet, and since btnCuocTai was chosen, the bet goes out with
            // true.
            AssertSent("game", before, "42[\"game\",[1,[3,5000,true]]]");
            // The local player's tai bet of 5000 fills myCuocTai, the other player's bet of 2000
            // fills CuocXiu, and round 12 shows as "#.12".
            Answer("42[\"game:tx\",[{\"id\":12,\"list\":[{\"tai\":true,\"bet\":5000,\"uid\":\"" + Me + "\"},{\"tai\":false,\"bet\":2000,\"uid\":\"x\"}]}]]",
                () => Field(game, "myCuocTai") == Cover.NumberFormat(5000));
            Assert.Equal(Cover.NumberFormat(2000), Field(game, "CuocXiu"));
            Assert.Equal("#.12", Field(game, "idPhien"));

            // The dice clip's end event reveals the result.
            var dice = GameSession.Find("diceAnimation");
            // The dice show 1+2+3 = 6, which the checks below expect to come out as xiuWin.
            Answer("42[\"game:tx\",[{\"status\":\"result\",\"time\":10,\"x1\":1,\"x2\":2,\"x3\":3}]]", () => dice.activeSelf);
            // The result panels are checked only after the animation object turns itself off.
            Assert.True(GameSession.Until(() => !dice.activeSelf, 5), "the dice animation did not end");
            Assert.True(GameSession.Find("xiuWin").activeSelf);
            Assert.False(GameSession.Find("taiWin").activeSelf);

            before = GameSession.LastSent("game");
            Click("btnLichSu");
            AssertSent("game", before, "42[\"game\",[1,[4]]]");
            Answer("42[\"game:tx\",[{\"history\":[{\"time\":0,\"id\":5,\"status\":1,\"bet\":1000,\"tai\":true,\"betwin\":2000,\"uid\":\"" + Me + "\"}]}]]",
                () => Rows<TaiXiuHistory>("menuLichsu", null).Length == 1);
            // The history row's id of 5 is shown as "#.5".
            Assert.Equal("#.5", Field(Rows<TaiXiuHistory>("menuLichsu", null)[0], "phien"));
            game.CloseGame();
        }

        [Fact]
        public void DiceMarkersFollowTheRoundsSide()
        {
            GameSession.Instance.EnterMap();
            var game = DiceGame.GetComponent<TaiXiuGameControllers>();
            game.OpenGame();
            // A log of [true,true,false] draws two nutTai markers and one nutXiu marker.
            Answer("42[\"game:tx\",[{\"log\":[true,true,false]}]]", () => Markers("nutTai") == 2);
            Assert.Equal(1, Markers("nutXiu"));
            // With peek on, the result waits under the cup: a short drag leaves it covered, one past its bounds lifts it.
            Click("btnNan");
            var cup = GameSession.Find("draDia");
            Answer("42[\"game:tx\",[{\"status\":\"result\",\"time\":20,\"x1\":1,\"x2\":2,\"x3\":3}]]", () => cup.activeSelf);
            Drag(cup, new Vector2(20, 0), 5);
            // A drag of 20 along x stays inside the cup's bounds, so the result stays covered.
            Assert.True(cup.activeSelf);
            Drag(cup, new Vector2(0, 300), 10);
            Assert.False(cup.activeSelf);
            Assert.True(GameSession.Find("xiuWin").activeSelf);
            // A marker for this round's xiu result is added to the log, taking nutXiu from 1 to 2.
            Assert.True(GameSession.Until(() => Markers("nutXiu") == 2, 2), "a roll of 6 is not marked as xiu");
            Click("btnNan");
            game.CloseGame();
        }
    }
}
