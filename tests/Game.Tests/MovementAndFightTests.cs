using Script.Evtavel;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class MovementAndFightTests
    {
        // In the map with the events panel, which opens on entering, closed as a player would.
        private static void InMap()
        {
            GameSession.Instance.EnterMap();
            GameSession.Press(KeyCode.Escape);
        }

        [Fact]
        public void HoldingRightArrowSendsTheKeysDownThenUp()
        {
            InMap();
            StandInInput.Press(KeyCode.RightArrow);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-8") == "42[\"-8\",\"1,2,1,1\"]", 3), GameSession.LastSent("-8"));
            StandInInput.Release(KeyCode.RightArrow);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-8") == "42[\"-8\",\"1,1,1,1\"]", 3), GameSession.LastSent("-8"));
        }

        [Fact]
        public void DraggingTheJoystickRightSendsTheKeysDownThenUpOnRelease()
        {
            InMap();
            var joystick = GameSession.Find("moveJoystick").GetComponent<FixedJoystick>();
            ((RectTransform)joystick.transform.Find("background")).sizeDelta = new Vector2(200, 200);
            joystick.OnPointerDown(new PointerEventData(EventSystem.current) { position = new Vector2(80, 0) });
            Assert.True(GameSession.Until(() => GameSession.LastSent("-8") == "42[\"-8\",\"1,2,1,1\"]", 3), GameSession.LastSent("-8"));
            joystick.OnPointerUp(new PointerEventData(EventSystem.current));
            Assert.True(GameSession.Until(() => GameSession.LastSent("-8") == "42[\"-8\",\"1,1,1,1\"]", 3), GameSession.LastSent("-8"));
        }
    }
}
