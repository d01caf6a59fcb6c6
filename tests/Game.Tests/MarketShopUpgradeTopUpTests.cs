/*
 * Drives the market, shop, upgrade, put-up and top-up screens end to end: each test opens a box
 * through CallUI, clicks its controls, checks the exact frame the client sends, and injects the
 * server's answer with GameSession.ServerSends to check how the UI reacts. A sent frame is checked
 * by taking Mark before the action and then polling SentSince, so only frames received after that
 * point can match. Items and rows are acted on through the preview popup the click opens, whose
 * first button is the row's own action. Each test closes the boxes, notices and inputs it opened
 * so the next test starts clean.
 */
using System.Linq;
using Script.Evtavel;
using Script.Main.BoxUI;
using Script.Main.BoxUI.NangCap;
using Script.Main.BoxUI.Preview;
using Script.Main.BoxUI.hanhtrang.BagItem;
using Script.Main.Message;
using Script.Main.Screen.TabMenuLeft.submit;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MarketShopUpgradeTopUpTests
    {
        /// <summary>
        /// Bag with one equipment item e1 and a stack of five s1. LV is replaced by the level, 0
        /// for the starting state and 1 for the server's result, so the same bag serves both.
        /// </summary>
        private const string Bag = "{\"max\":20,\"maxKho\":20,\"data\":[{\"id\":\"e1\",\"item\":\"ao01\",\"level\":LV,\"lo\":[],\"active\":\"hanhtrang\"},{\"id\":\"s1\",\"item\":\"bot01\",\"soluong\":5,\"active\":\"hanhtrang\"}]}";

        /// <summary>
        /// Splits at the first slash: the part before it names a scene object found through
        /// GameSession.Find, and the rest is a child path under it, so "BoxUI/body/x" looks up
        /// "body/x" beneath BoxUI. With no slash, IndexOf gives -1 and Substring(0, -1) throws.
        /// </summary>
        private static Transform At(string path)
        {
            int cut = path.IndexOf('/');
            return GameSession.Find(path.Substring(0, cut)).transform.Find(path.Substring(cut + 1));
        }

        /// <summary>
        /// Count of frames the server side has received so far, to be handed to SentSince.
        /// </summary>
        private static int Mark() => GameServer.GameLink.Received.Count;

        /// <summary>
        /// Polls until a frame received after the mark equals the expected text exactly, so
        /// argument order and quoting must match character for character.
        /// </summary>
        private static bool SentSince(int mark, string frame) => GameSession.Until(() => GameServer.GameLink.Received.Skip(mark).Contains(frame));

        private static string Text(Transform t, string child) => t.Find(child).GetComponent<TMP_Text>().text;

        // The preview opened by a click: presses its first button (the row's own action).
        private static void PreviewFirstButton()
        {
            // One frame is run first so the preview opened by the preceding click exists before
            // its button is looked up.
            StandInLoop.RunFrame();
            At("preview/ItemPreview/dataListButton/button_item_0").GetComponent<ItemButtonClickController>().ClickBtn();
        }

        /// <summary>
        /// Sets the balance through a server frame and then waits for the cache to show it, so a
        /// purchase starts from a known amount.
        /// </summary>
        private static void Money(long beri)
        {
            GameSession.ServerSends("42[\"master_beri\",[" + beri + "]]");
            Assert.True(GameSession.Until(() => Cache.My.My.tien.beri == beri));
        }

        [Fact]
        public void MarketPageShowsTheServersRowsAndBuyingSendsTheRowsId()
        {
            GameSession.Instance.EnterMap();
            Money(5000);
            int mark = Mark();
            // Opening the market must request page 1, and the mark taken just before keeps earlier
            // frames out of the match.
            CallUI.OpenBox("kigui", "kigui");
            Assert.True(SentSince(mark, "42[\"-15\",[2,[1]]]"), "page 1 not asked for");

            // The answer holds one row, k1, for ao01 at 1200 beri, and the row must show the
            // localized name and the formatted price.
            GameSession.ServerSends("42[\"kg_list\",[[{\"id\":\"k1\",\"item\":\"ao01\",\"beri\":1200,\"level\":1}]]]");
            var content = At("BoxUI/body/kigui/kigui/list/Content");
            Assert.True(GameSession.Until(() => content.GetComponentsInChildren<KiGuiItemData>().Length == 1), "row not shown");
            var row = content.GetComponentsInChildren<KiGuiItemData>().Single();
            Assert.Equal(Msg.Sub("item_ao01"), Text(row.transform, "nameItem"));
            // Only the start is compared, so text after the formatted number does not fail the
            // check.
            Assert.StartsWith(Cover.NumberFormat(1200), Text(row.transform, "textBeri"));
            // No confirmation may be open before the preview action.
            Assert.False(CacheGameObject.NoticeUI.gameObject.activeSelf);

            // Row click, then the preview action, opens the confirmation, and only its confirm
            // button sends the buy with the row id k1.
            row.ButtonClick();
            PreviewFirstButton();
            Assert.True(CacheGameObject.NoticeUI.gameObject.activeSelf, "no confirm");
            mark = Mark();
            CacheGameObject.NoticeUI.ButtonClick1();
            Assert.True(SentSince(mark, "42[\"-15\",[3,[\"k1\"]]]"), "buy not sent");
            CallUI.CloseNotice();
            CallUI.CloseBox();
        }

        [Fact]
        public void ShopBuyReachesTheServerAndItsAnswerFillsTheBagBeside()
        {
            GameSession.Instance.EnterMap();
            Money(5000);
            CallUI.OpenBox("shop", "shop", "shop_1");
            // The first cell of the shop grid. The expected frame below shows it sells hp01 with
            // quantity 1.
            var cell = At("BoxUI/body/shop/shop/grid/view/Content").GetComponentsInChildren<BoxItemShow>().First();
            int mark = Mark();
            cell.ClickBtn();
            PreviewFirstButton();
            Assert.True(SentSince(mark, "42[\"-5\",[1,\"hp01\",1]]"), "buy not sent");

            // Reply with a bag holding seven hp01 and a balance of 4950. The beri check proves the
            // reply was applied before the sell tab is read.
            GameSession.ServerSends("42[\"shop\",[\"1\",{\"max\":20,\"maxKho\":20,\"data\":[{\"id\":\"b9\",\"item\":\"hp01\",\"soluong\":7,\"active\":\"hanhtrang\"}]},{\"beri\":4950,\"ruby\":0,\"exo\":0}]]");
            Assert.True(GameSession.Until(() => Cache.My.My.tien.beri == 4950), "answer not applied");
            var tabs = At("BoxUI/body/shop/tab");
            // The sell tab shows the bag, and its first cell must show the quantity 7 from the
            // reply.
            tabs.GetComponent<Script.Main.BoxUI.Shop.TabShopController>().ClickTab(tabs.Find("sell").gameObject);
            var sell = At("BoxUI/body/shop/sell");
            Assert.True(sell.gameObject.activeSelf);
            Assert.True(GameSession.Until(() => sell.Find("grid/view/Content/item_button_0") != null &&
                                                Text(sell.Find("grid/view/Content/item_button_0"), "textSoLuong") == "7"), "bag cell not filled");
            CallUI.CloseNotice();
            CallUI.CloseBox();
        }

        [Fact]
        public void UpgradeSendsTheChosenItemAndStoneAndPlaysTheServersResult()
        {
            GameSession.Instance.EnterMap();
            // Puts Bag at level 0 in place of the player's bag, so e1 and s1 fill the first two
            // cells.
            GameSession.ServerSends("42[\"r-d-i\",[\"" + Cache.Id + "\"," + Bag.Replace("LV", "0") + "]]");
            Money(5000);
            CallUI.OpenBox("nangcap", "nangcap");
            var grid = At("BoxUI/body/nangcap/nangcap/grid/view/Content");
            // Waits for the second cell's avatar, meaning both entries are drawn.
            Assert.True(GameSession.Until(() => grid.Find("item_button_1") != null && grid.Find("item_button_1/avatar").gameObject.activeSelf), "bag not shown");
            // Each cell is chosen through its preview, equipment first and then the stone, in the
            // order the sent frame lists them.
            foreach (var slot in new[] { "item_button_0", "item_button_1" })
            {
                grid.Find(slot).GetComponent<BoxItemShow>().ClickBtn();
                PreviewFirstButton();
            }
            int mark = Mark();
            At("BoxUI/body/nangcap/nangcap/buttonClick").GetComponent<Button>().onClick.Invoke();
            // The frame lists four slots, and the two unused ones go out as empty strings.
            Assert.True(SentSince(mark, "42[\"-6\",[1,[\"e1\",\"s1\",\"\",\"\"]]]"), "upgrade not sent");

            // Result with e1 at level 1, 4900 beri and a trailing true. The animator must play and
            // the cached e1 must then read level 1.
            GameSession.ServerSends("42[\"nangcap\",[\"1\"," + Bag.Replace("LV", "1") + ",{\"beri\":4900,\"ruby\":0,\"exo\":0},true]]");
            var animator = At("BoxUI/body/nangcap/nangcap/animator");
            Assert.True(GameSession.Until(() => animator.gameObject.activeSelf), "result not played");
            Assert.Equal(1, Cover.Int(Cache.My.GetItem("e1")["level"]));
            // The upgrade button comes back once the result has played.
            Assert.True(GameSession.Until(() => At("BoxUI/body/nangcap/nangcap/buttonClick").gameObject.activeSelf));
            CallUI.CloseBox();
        }

        [Fact]
        public void PuttingAChestItemUpSendsItWithThePriceTyped()
        {
            GameSession.Instance.EnterMap();
            CallUI.OpenBox("kigui", "ruongdo");
            KiGuiRuongDo.Instance.CallData("e1"); // the preview's "kigui" action on a chest item
            var input = At("inputUI/inputList/kigui");
            Assert.True(input.gameObject.activeInHierarchy, "price input not open");
            // The typed price goes out as the number 2500 after the item id.
            input.Find("inputBeri").GetComponent<TMP_InputField>().text = "2500";
            int mark = Mark();
            input.Find("submitKiGui").GetComponent<Button>().onClick.Invoke();
            Assert.True(SentSince(mark, "42[\"-15\",[1,[\"e1\",2500]]]"), "put up not sent");
            // Submitting closes the price input.
            Assert.False(input.gameObject.activeInHierarchy);
            CallUI.CloseBox();
        }

        [Fact]
        public void TopUpCardIsSentAndTheUnpaidAnswerIsShown()
        {
            GameSession.Instance.EnterMap();
            // NapTien sits on a throwaway object only so Click can open the top-up input. The
            // input stays open after the object is destroyed, as the next assertion checks.
            var go = new GameObject("napTienSubmit");
            go.AddComponent<NapTien>().Click();
            Object.Destroy(go);
            var input = At("inputUI/inputList/napthe");
            Assert.True(input.gameObject.activeInHierarchy, "top-up input not open");
            input.Find("inputSeri").GetComponent<TMP_InputField>().text = "SERI1";
            input.Find("inputCode").GetComponent<TMP_InputField>().text = "CODE1";
            long ruby = Cache.My.My.tien.ruby;
            int mark = Mark();
            input.Find("submitCard").GetComponent<Button>().onClick.Invoke();
            // The frame carries 10000 followed by the typed serial and code, in that order.
            Assert.True(SentSince(mark, "42[\"-1\",[39,\"napthe_card\",10000,\"SERI1\",\"CODE1\"]]"), "card not sent");
            var notice = CacheGameObject.NoticeUI;
            // The expected answer is the unpaid one: its text must show in the notice, and the
            // ruby balance must stay as it was.
            Assert.True(GameSession.Until(() => notice.GetComponentsInChildren<TMP_Text>(true).Any(t => t.text == Msg.Sub("napthe_unpaid"))), "unpaid not shown");
            Assert.Equal(ruby, Cache.My.My.tien.ruby);

            CallUI.CloseNotice();
            mark = Mark();
            // The second submit button sends its own frame, and the QR child must then be active
            // with an image set.
            input.Find("submitMoMo").GetComponent<Button>().onClick.Invoke();
            Assert.True(SentSince(mark, "42[\"-1\",[40,10000]]"), "MoMo not sent");
            var momo = input.Find("momo");
            Assert.True(GameSession.Until(() => momo.gameObject.activeSelf && momo.Find("img").GetComponent<Image>().sprite != null), "QR not shown");
            CallUI.CloseNotice();
            CallUI.CloseInput();
        }
    }
}
