/*
 * Checks the first start up to the login screen: two languages listed with "vi" chosen, messages
 * loaded so a key no longer comes back as itself, the websocket URL built from the host, the
 * socket connected and loading hidden.
 */
using Script.Evtavel;
using Script.Main.Message;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartGoesThroughLanguagesConfigAndSocketsToTheLoginScreen()
        {
            GameSession.Instance.StartToLogin();

            Assert.Equal(2, Cache.ListLanguages.Count);
            Assert.Equal("vi", Setting.String("lang"));
            Assert.NotEqual("loading_data", Msg.Sub("loading_data"));
            Assert.Equal(GameSession.Instance.Home + "game", Cache.WebsocketUrl);
            Assert.True(Socket.isConnect);
            Assert.False(GameSession.Find("LoadingUI").activeSelf);
        }
    }
}
