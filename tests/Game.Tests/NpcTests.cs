using Script.Evtavel;
using Xunit;

namespace Game.Tests
{
    public class NpcTests
    {
        // The NPC of the map data appears where it stands. A click on its collider (the only way the client offers to
        // reach a character) opens the character menu; no client code offers the shop, market or upgrade box from an NPC.
        [Fact]
        public void TheMapsNpcAppearsAndAClickOnItOpensItsMenu()
        {
            GameSession.Instance.InMap();
            Assert.True(GameSession.Until(() => CallUI.GetPlayer("npc1") != null), "npc not created");
            var npc = CallUI.GetPlayer("npc1");
            Assert.Equal("npc", npc.My.type);
            Assert.Equal(-6f, npc.transform.position.x);
            npc.SendMessage("OnMouseDown"); // the engine's message for a click on its collider
            Assert.True(CallUI.UI("menuUI"), "no menu");
            CallUI.CloseMenu();
            GameSession.ClosePanels();
        }
    }
}
