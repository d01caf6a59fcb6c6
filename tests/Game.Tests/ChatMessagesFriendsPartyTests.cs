using System.Linq;
using Script;
using Script.Main.Message;
using Script.Main.Screen.TabMenuLeft;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ChatMessagesFriendsPartyTests
    {
        private static void Click(string name) => GameSession.Find(name).GetComponent<Button>().onClick.Invoke();

        // A row of the side menu: the menu refuses clicks while its closing slide runs.
        private static void MenuRow(string name)
        {
            GameSession.Until(() => Resources.FindObjectsOfTypeAll<ParentMenu>().All(m => m.CheckClick()));
            Click(name);
        }

        private static void Frames(float seconds) => GameSession.Until(() => false, (int)System.Math.Ceiling(seconds));

        [Fact]
        public void WorldChatIsSentFromTheMenuAndTheServersLineScrollsAcrossTheTop()
        {
            GameSession.Instance.EnterMap();
            Cache.My.My.tien.beri = 600000;
            MenuRow("chatTheGioi");
            var box = GameSession.Find("chatWorld");
            Assert.True(box.activeInHierarchy);
            box.transform.Find("input").GetComponent<TMP_InputField>().text = "hello world";
            Click("sendBeri");
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1")?.Contains("hello world") == true));
            Assert.Equal("42[\"-1\",[30,1,\"hello world\"]]", GameSession.LastSent("-1"));
            Assert.False(box.activeInHierarchy);

            GameSession.ServerSends("42[\"ctgm\",[{\"ruby\":3,\"beri\":100000,\"exo\":0}]]");
            GameSession.ServerSends("42[\"ctg\",[[\"Bob\",\"hello world\",2]]]");
            var line = ChatWorldControllers.Instance;
            Assert.True(GameSession.Until(() => line.gameObject.activeSelf));
            Assert.Equal(100000, Cache.My.My.tien.beri);
            Assert.Equal("<color=#FF2C25>Bob</color>: hello world", line.GetComponentsInChildren<TMP_Text>(true).First().text);
        }

        [Fact]
        public void RubyChatWithTooLittleRubyIsRefusedWithANotice()
        {
            GameSession.Instance.EnterMap();
            Cache.My.My.tien.ruby = 4;
            MenuRow("chatTheGioi");
            var box = GameSession.Find("chatWorld");
            box.transform.Find("input").GetComponent<TMP_InputField>().text = "poor man's shout";
            Click("sendRuby");
            Frames(1);

            Assert.DoesNotContain(GameServer.GameLink.Received, m => m.Contains("poor man's shout"));
            Assert.Contains(GameSession.Find("noticeUI").GetComponentsInChildren<TMP_Text>(true), t => t.text == Msg.Sub("chat_w_ruby2"));
            Assert.True(box.activeInHierarchy);
            CallUI.CloseNotice();
            CallUI.CloseInput();
        }

        [Fact]
        public void ANewMessageIsNoticedReadAndAnswered()
        {
            GameSession.Instance.EnterMap();
            GameSession.ServerSends("42[\"smsn\",[\"Ann\",\"u77\",\"hi there\",0]]");
            var notice = GameSession.Find("SmsShowNewData");
            Assert.True(GameSession.Until(() => notice.activeSelf));
            Assert.Equal("hi there", notice.transform.Find("content").GetComponent<TMP_Text>().text);

            Click("SmsShowNewData");
            var view = GameSession.Find("sms").transform.Find("viewsms").GetComponent<SmsReadMessageControllers>();
            Assert.True(view.gameObject.activeInHierarchy);
            var shown = view.transform.Find("content/content");
            Assert.StartsWith("Ann (", shown.GetChild(0).GetComponentInChildren<TMP_Text>().text);
            Assert.EndsWith("): hi there", shown.GetChild(0).GetComponentInChildren<TMP_Text>().text);

            view.transform.Find("input").GetComponent<TMP_InputField>().text = "hello Ann";
            Click("send");
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[28,\"u77\",\"hello Ann\"]]"));
            Assert.Equal("hello Ann", shown.GetChild(1).GetComponentInChildren<TMP_Text>().text);
            CallUI.CloseBox();
        }
    }
}
