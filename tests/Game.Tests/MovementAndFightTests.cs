using System;
using Script.Evtavel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Xunit;

namespace Game.Tests
{
    public class MovementAndFightTests
    {
        /// <summary>
        /// Counts every frame of that event sent so far, so a test can take the count before acting
        /// and see a new send even when the new frame equals an earlier one, which LastSent alone
        /// cannot tell apart.
        /// </summary>
        private static int Sent(string name) => System.Linq.Enumerable.Count(GameServer.GameLink.Received, m => m.StartsWith("42[\"" + name + "\""));

        [Fact]
        public void HoldingRightArrowSendsTheKeysDownThenUp()
        {
            GameSession.Instance.InMap();
            // The key stays held across the frames Until runs; the failure message is the last
            // "-8" frame seen, possibly null.
            StandInInput.Press(KeyCode.RightArrow);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-8") == "42[\"-8\",\"1,2,1,1\"]", 3), GameSession.LastSent("-8"));
            StandInInput.Release(KeyCode.RightArrow);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-8") == "42[\"-8\",\"1,1,1,1\"]", 3), GameSession.LastSent("-8"));
        }

        [Fact]
        public void DraggingTheJoystickRightSendsTheKeysDownThenUpOnRelease()
        {
            GameSession.Instance.InMap();
            // As the host's "drag moveJoystick 40 0": pressed on the joystick, moved right, held, lifted.
            var joystick = GameSession.Find("moveJoystick").GetComponent<FixedJoystick>();
            // The drag is given in screen units from the joystick's own position, 40 to the right
            // of where the press began.
            var at = (Vector2)joystick.transform.position;
            joystick.OnPointerDown(new PointerEventData(EventSystem.current) { position = at });
            joystick.OnDrag(new PointerEventData(EventSystem.current) { position = at + new Vector2(40, 0) });
            Assert.True(GameSession.Until(() => GameSession.LastSent("-8") == "42[\"-8\",\"1,2,1,1\"]", 3), GameSession.LastSent("-8"));
            joystick.OnPointerUp(new PointerEventData(EventSystem.current));
            Assert.True(GameSession.Until(() => GameSession.LastSent("-8") == "42[\"-8\",\"1,1,1,1\"]", 3), GameSession.LastSent("-8"));
        }

        [Fact]
        public void ClickingTheSkillIconSendsItsUseAndTheServersCooldownShowsOnTheIcon()
        {
            GameSession.Instance.InMap();
            var icon = GameSession.Find("centerSkill").transform.Find("0");
            // The skill's stored time must not be later than now before the click, and an earlier
            // test may have just used the skill.
            Assert.True(GameSession.Until(() => Cache.My.My.skill[0][2].ToObject<long>() <= Function.DateNow(), 5), "skill still cooling down");
            // Taken before the click so that a "-4" sent by an earlier test does not pass the
            // check below.
            int before = Sent("-4");
            icon.GetComponent<Button>().onClick.Invoke();
            Assert.True(GameSession.Until(() => Sent("-4") > before, 3), "no -4 sent");
            // The target is what the game has selected (MenuPlayerMmo picks the nearest in reach), or none.
            Assert.Equal("42[\"-4\",[2,[\"s1\",\"right\",\"" + Cache.ClickId + "\"]]]", GameSession.LastSent("-4"));

            // The end time is 1500 ms after now, so once the icon shows it the text must lie
            // between 0 and 1.5, and the last value, 45, must end up as the player's mp.
            GameSession.ServerSends("42[\"-15\",[\"s1\"," + (Function.DateNow() + 1500) + ",0,45]]");
            var text = icon.Find("text").GetComponent<TextMeshProUGUI>();
            Assert.True(GameSession.Until(() => text.gameObject.activeSelf && icon.Find("block").gameObject.activeSelf, 3), "cooldown not shown");
            Assert.InRange(double.Parse(text.text), 0, 1.5);
            Assert.Equal(45, Cache.My.My.info.chiso["mp"]);
        }

        [Fact]
        public void AutoPlayAttacksAMobBesideThePlayer()
        {
            GameSession.Instance.InMap();
            var at = Cache.My.transform.position;
            // FormattableString.Invariant writes the mob's x and y with a dot in any culture;
            // doubled braces are literal braces. The mob stands one unit right of the player.
            GameSession.ServerSends(FormattableString.Invariant($"42[\"revice_mob_w\",[[{{\"id\":\"m5\",\"uid\":\"u5\",\"x\":{at.x + 1},\"y\":{at.y},") +
                                    "\"info\":{\"chiso\":{\"hp\":50,\"hpmax\":50}},\"eff\":[],\"data\":{\"name\":\"Slime\",\"script\":{\"type\":\"img\"},\"coban\":{\"level\":1}}}]]]");
            Assert.True(GameSession.Until(() => CacheGameObject.Players.ContainsKey("m5")), "mob not shown");
            GameSession.Click("autoAttack");
            // The ?. and == true keep the check false, not throwing, while no "-4" has been sent
            // yet.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-4")?.EndsWith(",\"m5\"]]]") == true, 5), "no attack on the mob: " + GameSession.LastSent("-4"));
            // Turns auto play off and removes the mob so that later tests start from a quiet map.
            GameSession.Press(KeyCode.LeftArrow);
            GameSession.ServerSends("42[\"del_mob\",\"m5\"]");
            GameSession.Until(() => false, 1); // a skill is taken again 0.3 s after the last
        }

        [Fact]
        public void ClickingAutoTurnsAutoPlayOnAndAnArrowKeyTurnsItOff()
        {
            GameSession.Instance.InMap();
            var animator = GameSession.Find("autoAttack").transform.Find("animator1").GetComponent<Animator>();
            GameSession.Find("autoAttack").GetComponent<Button>().onClick.Invoke();
            // A condition that never holds makes Until simply run frames for one second; its false
            // result is ignored.
            GameSession.Until(() => false, 1);
            Assert.True(MenuAutoAttackController.AutoAttack);
            Assert.True(animator.GetBool("play"));
            GameSession.Press(KeyCode.LeftArrow);
            // Press already ran a frame with the key down and one with it released, so no further
            // waiting is needed here.
            Assert.False(MenuAutoAttackController.AutoAttack);
            Assert.False(animator.GetBool("play"));
        }

        [Fact]
        public void APlayersLayerKeepsItsFrameWhenTheSameActionIsAskedAgainAndTheUncachedVariantShowsItsFirstFrame()
        {
            GameSession.Instance.InMap();
            // The layer named "quan" is searched among inactive children too.
            var quan = System.Linq.Enumerable.First(Cache.My.GetComponentsInChildren<Script.Main.Player.SheetPlayerObject>(true), l => l.name == "quan");
            var sprite = quan.GetComponent<SpriteRenderer>();
            quan.UpdateAction("dungyen", "standin_quan");
            quan.UpdateFrame(); // the 0.1 s step: the second frame
            var second = sprite.sprite;
            quan.UpdateAction("dungyen", "standin_quan"); // as each update asks for the action it is in
            // Assert.Same compares references, so asking for the action it is already in must not
            // restart the animation at its first frame.
            Assert.Same(second, sprite.sprite);
            quan.UpdateAction0("nhay", "standin_quan");
            // The expected sprite is named from the variant, the action and frame 0.
            Assert.Same(Script.Evtavel.Evtavel.NonGetSprite("standin_quan_nhay_0"), sprite.sprite);
        }
    }
}
