/*
 * Exercises the bag, worn-gear slots, chest and item preview of the box UI in a running game
 * session. The tests feed bag and equipment frames as if from the server, open panels and click
 * cells, preview buttons or keys, then check the frames sent and what cells and preview show.
 * Helpers put the local player's id in place of ME, find grid cells by path under BoxUI, and poll
 * GameSession.Until for results. xUnit makes a new instance for each test and calls Dispose after
 * it, so Leave closes the preview, menu, box and notice between tests.
 */
using System.Linq;
using Newtonsoft.Json;
using Script.Main.BoxUI.Preview;
using Script.Main.Message;
using Script.Main.Screen;
using Script.Evtavel;
using Script.Main.BoxUI.hanhtrang.BagItem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BagAndChestTests : System.IDisposable
    {
        // The server's answers, with the local player's id.
        private static void Server(string name, string payload) =>
            GameSession.ServerSends("42[\"" + name + "\"," + payload.Replace("ME", Cache.Id) + "]");

        /// <summary>
        /// Wraps the items into a bag object with max and maxKho 20, under U-bag for the local
        /// player.
        /// </summary>
        private static void ServerBag(string items) =>
            Server("U-bag", "[\"ME\",{\"max\":20,\"maxKho\":20,\"data\":[" + items + "]}]");

        /// <summary>
        /// Includes inactive children and throws if no text of that name exists.
        /// </summary>
        private static string Text(GameObject root, string name) =>
            root.GetComponentsInChildren<TMP_Text>(true).First(t => t.name == name).text;

        /// <summary>
        /// Gives null rather than throwing when the cell is missing, so Shown can test for it.
        /// </summary>
        private static GameObject Cell(string panel, int i) =>
            GameSession.Find("BoxUI").transform.Find("body/hanhtrang/" + panel + "/Content/item_button_" + i)?.gameObject;

        private static GameObject Tab(string name) => GameSession.Find("BoxUI").transform.Find("body/hanhtrang/tab/" + name).gameObject;

        // Shown once filled: a background, and a count unless the item is worn gear.
        private static bool Shown(GameObject cell) => cell != null && cell.transform.Find("backGround").gameObject.activeSelf &&
            (!cell.transform.Find("soLuong").gameObject.activeSelf || Text(cell, "textSoLuong") != "");

        /// <summary>
        /// Only cell 0 is checked, since each test puts a single item in the bag.
        /// </summary>
        private static bool Shows(string panel, string count) => Shown(Cell(panel, 0)) && Text(Cell(panel, 0), "textSoLuong") == count;

        /// <summary>
        /// Builds a used_updated payload: the slot map, then the player's current info and skin
        /// serialized back from Cache so they stay unchanged, then a bag holding the items.
        /// </summary>
        private static string Equip(string trangbi, string items) =>
            "[\"ME\"," + trangbi + "," + JsonConvert.SerializeObject(Cache.My.My.info) + "," + JsonConvert.SerializeObject(Cache.My.My.skin) +
            ",{\"max\":20,\"maxKho\":20,\"data\":[" + items + "]}]";

        // A cell's own click, then a frame, so the preview's old buttons are gone.
        private static void ClickCell(string panel, int i)
        {
            Cell(panel, i).GetComponent<BoxItemShow>().ClickBtn();
            StandInLoop.RunFrame();
        }

        private static GameObject PreviewButton(int i) => GameSession.Find("ItemPreview").transform.Find("dataListButton/button_item_" + i).gameObject;

        private static string[] PreviewLines() => GameSession.Find("dataList").GetComponentsInChildren<TMP_Text>()
            .Where(t => t.name == "cloneInt").Select(t => t.text).ToArray();

        private static void Start()
        {
            GameSession.Instance.EnterMap();
            // Any notice left from entering the map is closed so later notice checks see only the
            // test's own.
            Assert.True(GameSession.Until(() => !CallUI.UI("LoadingUI")), "map still loading");
            CallUI.CloseNotice();
        }

        public void Dispose() => Leave();

        private static void Leave()
        {
            CallUI.ClosePreView();
            CallUI.CloseMenu();
            CallUI.CloseBox();
            CallUI.CloseNotice();
            // The condition is never true and the result is dropped; the call is made only for
            // what Until does while it waits.
            GameSession.Until(() => false, 0);
        }

        [Fact]
        public void TheBagShowsTheServersBagAndUsingAnItemSendsUseAndShowsTheNewCount()
        {
            OpenBagWith("p1", 3);

            ClickCell("bag", 0);
            Assert.True(GameSession.Find("preview").activeSelf);
            Assert.Equal(Msg.Sub("item_potion"), Text(GameSession.Find("ItemPreview"), "nameItem"));
            Assert.Contains(Msg.Sub("item_potion_mota"), PreviewLines());

            GameSession.Press(KeyCode.Return);
            // Return acts on the preview's first button, which for this potion is use: action 1
            // with the item id.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-3") == "42[\"-3\",[1,\"p1\"]]"), "use not sent");
            Assert.False(GameSession.Find("preview").activeSelf);

            // The count drops only when the server sends a bag with 2, which is what the wait
            // below watches for.
            ServerBag("{\"id\":\"p1\",\"item\":\"1\",\"soluong\":2,\"active\":\"hanhtrang\"}");
            Assert.True(GameSession.Until(() => Text(Cell("bag", 0), "textSoLuong") == "2"), "new count not shown");
        }

        /// <summary>
        /// Counts every frame received so far under that name, not only the last one. The closing
        /// quote in the prefix keeps "-3" from also matching "-30".
        /// </summary>
        private static int Sent(string name) => GameServer.GameLink.Received.Count(m => m.StartsWith("42[\"" + name + "\""));

        [Fact]
        public void ReturnOnACellShowsThePreviewEveryTimeAndSendsNothingUntilAButtonIsChosen()
        {
            OpenBagWith("p4", 6);
            // Taken before the cell is clicked, so any use sent by the click or by Return would
            // show in the count.
            int used = Sent("-3");
            ClickCell("bag", 0); // the cell takes the focus, and shows a first preview
            for (int i = 0; i < 3; i++)
            {
                GameSession.Press(KeyCode.LeftArrow);
                Assert.False(GameSession.Find("preview").activeSelf);
                GameSession.Press(KeyCode.Return);
                // The message counts from 2 because the click already showed the first preview.
                Assert.True(GameSession.Find("preview").activeSelf, "preview not shown, time " + (i + 2));
                Assert.Equal(used, Sent("-3"));
            }
        }

        [Fact]
        public void TheRightArrowFromTheTabsEntersTheGridAtItsFirstCell()
        {
            OpenBagWith("p6", 2);
            ClickCell("bag", 0);
            CallUI.ClosePreView();
            GameSession.Press(KeyCode.LeftArrow); // before the first cell: the tabs
            // From the tabs, Right lands on cell 0, and Return there opens its preview.
            GameSession.Press(KeyCode.RightArrow);
            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Find("preview").activeSelf, "first cell not chosen");
        }

        [Fact]
        public void APreviewButtonsClickRunsItsActionAndTheCloseEntryOnlyCloses()
        {
            OpenBagWith("p5", 7);
            int used = Sent("-3");
            ClickCell("bag", 0);
            GameSession.ClickOn(PreviewButton(3).transform); // the close entry
            Assert.False(GameSession.Find("preview").activeSelf);
            Assert.Equal(used, Sent("-3"));
            ClickCell("bag", 0);
            GameSession.ClickOn(PreviewButton(0).transform);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-3") == "42[\"-3\",[1,\"p5\"]]"), "use not sent");
            Assert.False(GameSession.Find("preview").activeSelf);
        }

        [Fact]
        public void EquippingShowsTheItemInItsSlotAndTakingItOffSendsUse()
        {
            Start();
            // Item 2 with quality 1 and no count: worn gear, so its cell shows no soLuong.
            const string sword = "{\"id\":\"s1\",\"item\":\"2\",\"level\":0,\"phamchat\":1,\"active\":\"hanhtrang\"}";
            // m-i-o with an empty list follows each equipment frame here.
            Server("used_updated", Equip("{\"vukhi\":\"s1\"}", sword));
            Server("m-i-o", "[]");
            Assert.True(GameSession.Until(() => Shown(GameSession.Find("vukhi"))), "worn item not shown");

            GameSession.Click("vukhi");
            // One frame passes so the preview's buttons are rebuilt for the slot.
            StandInLoop.RunFrame();
            Assert.Equal(Msg.Sub("item_out"), Text(PreviewButton(0), "textShow"));
            GameSession.Press(KeyCode.Return);
            // Taking off sends the same use frame as using, with the worn item's id.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-3") == "42[\"-3\",[1,\"s1\"]]"), "take-off not sent");

            // An empty string in the vukhi slot unequips; the sword stays in the bag data.
            Server("used_updated", Equip("{\"vukhi\":\"\"}", sword));
            Server("m-i-o", "[]");
            Assert.True(GameSession.Until(() => !Shown(GameSession.Find("vukhi"))), "slot not emptied");
        }

        [Fact]
        public void ARandomStatLineAddsItsLevelAndQualityShareOfTheBase()
        {
            Start();
            // quality 5 gives a base of 5; at level 0 the share is 5%, so ceil(0.25) = 1 more
            ServerBag("{\"id\":\"s7\",\"item\":\"2\",\"level\":0,\"phamchat\":5,\"dong\":[\"sucmanh\"],\"active\":\"hanhtrang\"}");
            GameSession.Click("btnBag");
            // The wait also needs soLuong hidden, since gear has no count.
            Assert.True(GameSession.Until(() => Shown(Cell("bag", 0)) && !Cell("bag", 0).transform.Find("soLuong").gameObject.activeSelf), "bag not shown");
            ClickCell("bag", 0);
            // The line reads the up label, 6 (base 5 plus the 1 above), 0 and the stat name.
            Assert.Contains(Msg.Sub("up") + " 6 0 " + Msg.Sub("rl_sucmanh"), PreviewLines());
        }

        [Fact]
        public void AnEquippedPetShowsFollowsItsOwnerWhenFarAndGoesWhenTakenOff()
        {
            Start();
            const string pet = "{\"id\":\"p9\",\"item\":\"pet01\",\"level\":1,\"exp\":50,\"active\":\"hanhtrang\"}";
            Server("used_updated", Equip("{\"pet\":\"p9\"}", pet));
            GameObject figure = null;
            // The pet is a separate object named player_pet_ with the owner's id.
            Assert.True(GameSession.Until(() => (figure = GameSession.Find("player_pet_" + Cache.Id)) != null), "pet not made");
            Assert.Equal(Msg.Sub("item_pet01"), Text(figure, "namePlayer"));

            // Only a loaded pet follows: it comes back beside its owner once that is more than 5 away.
            var owner = CallUI.GetMy(Cache.Id).transform;
            owner.position = figure.transform.position + new Vector3(8, 0);
            // Starting 8 away puts the pet past the 5 limit; Vector2.Distance drops z, so only x
            // and y count.
            Assert.True(GameSession.Until(() => Vector2.Distance(owner.position, figure.transform.position) < 5), "pet did not follow");

            Server("used_updated", Equip("{\"pet\":\"\"}", pet));
            Assert.True(GameSession.Until(() => !figure), "pet not removed");
        }

        [Fact]
        public void AUseTheServerRefusesShowsItsReason()
        {
            Start();
            // The reason code here is a bare string, not an array.
            GameSession.ServerSends("42[\"used\",\"4\"]");
            Assert.True(GameSession.Until(() => GameSession.Find("noticeUI").activeSelf && GameSession.Find("noticeUI")
                .GetComponentsInChildren<TMP_Text>(true).Any(t => t.text == Msg.Sub("item_dont_level"))), "reason not shown");
        }

        [Fact]
        public void AHotkeyChosenForAnItemIsSentAndKept()
        {
            OpenBagWith("p2", 5);
            ClickCell("bag", 0);
            // The preview's second button opens the slot menu.
            PreviewButton(1).GetComponent<ItemButtonClickController>().ClickBtn();
            Assert.True(GameSession.Find("menuUI").activeSelf, "slot menu not shown");
            GameSession.Find("menuUI").GetComponentsInChildren<MenuBoxChildrenUI>().First(m => m.name == "menu_2").GetComponent<MenuBoxChildrenUI>().ClickBtnChildMenu();
            // Choosing menu_2 puts slot 2 into the frame; the player's oskill keeps the item id
            // and its kind at that index.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-4") == "42[\"-4\",[1,[\"p2\",2,\"item\"]]]"), "hotkey not sent");
            Assert.Equal("[\"p2\",\"item\"]", Cache.My.My.oskill[2].ToString(Formatting.None));
        }

        // The bag, showing one item of the count given.
        private static void OpenBagWith(string id, int count)
        {
            Start();
            ServerBag("{\"id\":\"" + id + "\",\"item\":\"1\",\"soluong\":" + count + ",\"active\":\"hanhtrang\"}");
            GameSession.Click("btnBag");
            Assert.True(GameSession.Until(() => Shows("bag", count.ToString())), "bag not shown");
        }

        // The chest's bag side, showing one item of the count given.
        private static void OpenChestWith(string id, int count)
        {
            Start();
            ServerBag("{\"id\":\"" + id + "\",\"item\":\"1\",\"soluong\":" + count + ",\"active\":\"hanhtrang\"}");
            GameSession.Click("btnBag");
            // A look at the chest first: its panel takes the server's chest answers once it has been opened.
            Tab("khodo").GetComponent<Button>().onClick.Invoke();
            // Switching back to the bag side makes the khohanhtrang cells the ones the tests
            // click.
            Tab("khohanhtrang").GetComponent<Button>().onClick.Invoke();
            Assert.True(GameSession.Until(() => Shows("khohanhtrang", count.ToString())), "bag side not shown");
        }

        [Fact]
        public void StoringAnItemSendsItAndTheChestShowsItThenTakingItOutSendsIt()
        {
            OpenChestWith("p3", 4);
            ClickCell("khohanhtrang", 0);
            Assert.Equal(Msg.Sub("kho_catvao"), Text(PreviewButton(0), "textShow"));
            GameSession.Press(KeyCode.Return);
            // Storing sends action 36 with 1 after the id; taking out below sends the same action
            // with 2.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[36,[\"p3\",1]]]"), "store not sent");

            // The chest answer marks the item active kho, which moves it from the bag side to the
            // chest side.
            Server("u_k_r_d", "[\"ME\",[{\"id\":\"p3\",\"item\":\"1\",\"soluong\":4,\"active\":\"kho\",\"time\":\"1\"}]]");
            Assert.True(GameSession.Until(() => Shows("khodo", "4")), "chest not shown");
            Assert.True(GameSession.Until(() => !Shown(Cell("khohanhtrang", 0))), "stored item still in the bag");

            Tab("khodo").GetComponent<Button>().onClick.Invoke();
            ClickCell("khodo", 0);
            Assert.Equal(Msg.Sub("kho_layra"), Text(PreviewButton(0), "textShow"));
            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[36,[\"p3\",2]]]"), "take-out not sent");
        }

        [Fact]
        public void ReturnOnAChestCellShowsThePreviewAndStoresOnlyOnceChosen()
        {
            OpenChestWith("p5", 2);
            int sent = Sent("-1");
            ClickCell("khohanhtrang", 0); // the cell takes the focus, and shows a first preview
            CallUI.ClosePreView(); // not by an arrow, which the grid would also take (the engine sets no order between the two)
            // The first Return only shows the preview; the second chooses its first button, the
            // store.
            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Find("preview").activeSelf, "preview not shown");
            Assert.Equal(sent, Sent("-1"));
            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[36,[\"p5\",1]]]"), "store not sent");
        }
    }
}
