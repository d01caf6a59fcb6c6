using System.Linq;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.BoxUI.hanhtrang.BagItem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BagAndChestTests
    {
        // The server's answers, with the local player's id.
        private static void Server(string name, string payload) =>
            GameSession.ServerSends("42[\"" + name + "\"," + payload.Replace("ME", Cache.Id) + "]");

        private static void ServerBag(string items) =>
            Server("U-bag", "[\"ME\",{\"max\":20,\"maxKho\":20,\"data\":[" + items + "]}]");

        private static string Text(GameObject root, string name) =>
            root.GetComponentsInChildren<TMP_Text>(true).First(t => t.name == name).text;

        private static GameObject Cell(string panel, int i) =>
            GameSession.Find("BoxUI").transform.Find("body/hanhtrang/" + panel + "/Content/item_button_" + i)?.gameObject;

        private static void Click(string name) => GameSession.Find(name).GetComponent<Button>().onClick.Invoke();

        private static string[] PreviewLines() => GameSession.Find("dataList").GetComponentsInChildren<TMP_Text>()
            .Where(t => t.name == "cloneInt").Select(t => t.text).ToArray();

        private static void Start()
        {
            GameSession.Instance.EnterMap();
            Assert.True(GameSession.Until(() => !CallUI.UI("LoadingUI")), "map still loading");
            CallUI.CloseNotice();
        }

        private static void Leave()
        {
            CallUI.ClosePreView();
            CallUI.CloseMenu();
            CallUI.CloseBox();
            CallUI.CloseNotice();
            GameSession.Until(() => false, 0);
        }

        [Fact]
        public void TheBagShowsTheServersBagAndUsingAnItemSendsUseAndShowsTheNewCount()
        {
            Start();
            ServerBag("{\"id\":\"p1\",\"item\":\"1\",\"soluong\":3,\"active\":\"hanhtrang\"}");
            Click("btnBag");
            Assert.True(GameSession.Until(() => Cell("bag", 0) != null && Text(Cell("bag", 0), "textSoLuong") == "3"), "bag not shown");

            GameSession.Press(KeyCode.RightArrow);
            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Find("preview").activeSelf);
            Assert.Equal("item_potion", Text(GameSession.Find("ItemPreview"), "nameItem"));
            Assert.Contains("item_potion_mota", PreviewLines());

            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-3") == "42[\"-3\",[1,\"p1\"]]"), "use not sent");
            Assert.False(GameSession.Find("preview").activeSelf);

            ServerBag("{\"id\":\"p1\",\"item\":\"1\",\"soluong\":2,\"active\":\"hanhtrang\"}");
            Assert.True(GameSession.Until(() => Text(Cell("bag", 0), "textSoLuong") == "2"), "new count not shown");
            Leave();
        }
    }
}
