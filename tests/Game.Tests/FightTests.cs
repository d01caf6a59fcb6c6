/*
 * Tests of fight feedback, PK mode and flags, camera dragging and sea travel, played through
 * GameSession on the shared game. Server events are sent with Send, which wraps a payload into a
 * frame and puts the player's own id where "ME" stands. Requests from the game are read back with
 * LastSent. Menu buttons are clicked only after the left menu reports it accepts clicks. Tests
 * that change the flag set it back to 0, and the sea test returns to land, so the next test starts
 * from the usual map.
 */
using System.Linq;
using Script.Evtavel;
using Script.Main;
using Script.Main.Loading;
using Script.Main.MapGame;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FightTests
    {
        private static string Me => Cache.Id;

        /// <summary>
        /// Builds "42[" plus the quoted name, a comma, the payload and "]", with every "ME"
        /// replaced by the own id. For example, Send("set_co", "[\"ME\",9]") sends
        /// 42["set_co",[id,9]].
        /// </summary>
        private static void Send(string name, string payload) => GameSession.ServerSends("42[\"" + name + "\"," + payload.Replace("ME", Me) + "]");

        // The left menu takes clicks once its slide has ended, as a player waits for it.
        private static void Click(string name)
        {
            // Waits up to five seconds for CheckClick, then clicks whether or not it became true.
            GameSession.Until(() => GameSession.Find("tabMenu").GetComponent<Script.Main.Screen.TabMenuLeft.ParentMenu>().CheckClick(), 5);
            GameSession.Find(name).GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>
        /// The flag is the Animator named pk under the player's own object, found even while
        /// inactive.
        /// </summary>
        private static Animator Flag() => Cache.My.GetComponentsInChildren<Animator>(true).First(a => a.name == "pk");

        [Fact]
        public void DamageHealAndExpTextsRiseOverThePlayer()
        {
            GameSession.Instance.InMap();
            // Current hp, mp, exp and renluyen are read first, so the frames below leave them as
            // they are and only the texts change.
            var hp = Cache.My.My.info.chiso["hp"];
            var mp = Cache.My.My.info.chiso["mp"];
            long exp = Cache.My.My.info.coban.exp, renluyen = Cache.My.My.info.coban.renluyen;
            var holder = Cache.My.textEffDemo.transform.parent;
            // Polls for up to five seconds for a text with exactly this content among the holder's
            // texts, inactive ones included.
            bool Shown(string text) => GameSession.Until(() => holder.GetComponentsInChildren<TextMeshProUGUI>(true).Any(t => t.text == text), 5);

            // A "-25" frame with unchanged hp and mp and a last value of 12 is expected to show
            // "-12 HP".
            Send("-25", "[\"ME\"," + hp + "," + mp + ",0,0,12]");
            Assert.True(Shown("-12 HP"), "damage text not shown");
            // An HP_15 frame with 7 is expected to show "+7 HP".
            Send("HP_15", "[\"ME\"," + hp + ",7]");
            Assert.True(Shown("+7 HP"), "heal text not shown");
            // A "-22" frame with gain 5 and total exp + 5 shows "+5" and sets the stored exp to
            // that total.
            Send("-22", "[\"ME\",5," + (exp + 5) + ",\"\",\"s\"," + renluyen + "]");
            Assert.True(Shown("+5"), "exp text not shown");
            Assert.Equal(exp + 5, Cache.My.My.info.coban.exp);
            // A second "-22" frame with gain 0 restores the old exp; then no active text may start
            // with "+".
            Send("-22", "[\"ME\",0," + exp + ",\"\",\"s\"," + renluyen + "]");
            Assert.True(GameSession.Until(() => !holder.GetComponentsInChildren<TextMeshProUGUI>().Any(t => t.text.StartsWith("+")), 5), "texts not gone");
        }

        [Fact]
        public void AMobTheServerKillsHasNoHpLeft()
        {
            GameSession.Instance.InMap();
            // Spawns one mob, m9, with 50 of 50 hp.
            Send("revice_mob_w", "[[{\"id\":\"m9\",\"uid\":\"u9\",\"x\":2,\"y\":0,\"info\":{\"chiso\":{\"hp\":50,\"hpmax\":50}},\"eff\":[]," +
                                 "\"data\":{\"name\":\"Slime\",\"script\":{\"type\":\"img\"},\"coban\":{\"level\":1}}}]]");
            Assert.True(GameSession.Until(() => CacheGameObject.Players.ContainsKey("m9")), "mob not shown");
            var mob = CacheGameObject.Players["m9"];
            // A "-26" frame with the mob's id drops its hp to 0.
            Send("-26", "[\"m9\"]");
            Assert.True(GameSession.Until(() => mob.My.info.chiso["hp"] == 0, 5), "mob still alive");
            // The del_mob payload is a bare JSON string, not an array.
            Send("del_mob", "\"m9\"");
            // "!mob" uses Unity's object comparison, which is true once the mob's object is
            // destroyed.
            Assert.True(GameSession.Until(() => !mob, 5));
        }

        [Fact]
        public void PkAsksFirstThenSendsModeNineAndTheServersFlagShows()
        {
            GameSession.Instance.InMap();
            // The PK button asks for confirmation first; ButtonClick1 then sends 34 and 9 on "-1".
            Click("btnDoSat");
            Assert.True(GameSession.Find("noticeUI").activeSelf, "no confirmation");
            GameSession.Find("noticeUI").GetComponent<NoticeUI>().ButtonClick1();
            // The failure message is the newest "-1" frame, so a failure shows what was actually
            // sent.
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[34,9]]", 5), GameSession.LastSent("-1"));
            // The flag shows only after the server's set_co: co becomes 9 and the pk Animator is
            // active with id 9.
            Send("set_co", "[\"ME\",9]");
            Assert.True(GameSession.Until(() => Cache.My.My.info.coban.co == 9 && Flag().gameObject.activeSelf && Flag().GetInteger("id") == 9, 5), "flag not shown");
            // set_co 0 hides the flag again, for later tests.
            Send("set_co", "[\"ME\",0]");
            Assert.True(GameSession.Until(() => !Flag().gameObject.activeSelf, 5));
        }

        [Fact]
        public void TheFlagPanelListsTenFlagsAndTheOneChosenIsSent()
        {
            GameSession.Instance.InMap();
            Click("btnDeoCo");
            var panel = GameSession.Find("deoco");
            Assert.True(panel.activeInHierarchy, "flag panel not shown");
            // The panel holds ten flag entries.
            Assert.Equal(10, panel.GetComponentsInChildren<UIChildCoDataControllers>().Length);
            // RightArrow then Return picks an entry. After the confirmation the frame is expected
            // to carry 1.
            GameSession.Press(KeyCode.RightArrow);
            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Find("noticeUI").activeSelf, "no confirmation");
            GameSession.Find("noticeUI").GetComponent<NoticeUI>().ButtonClick1();
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[34,1]]", 5), GameSession.LastSent("-1"));
            // Confirming also leaves settingUI closed.
            Assert.False(GameSession.Find("settingUI").activeSelf);
            Send("set_co", "[\"ME\",1]");
            Assert.True(GameSession.Until(() => Flag().gameObject.activeSelf && Flag().GetInteger("id") == 1, 5), "flag not shown");
            Send("set_co", "[\"ME\",0]");
            Assert.True(GameSession.Until(() => !Flag().gameObject.activeSelf, 5));
        }

        [Fact]
        public void DraggingTheScreenMovesTheCameraOffThePlayerUntilReleased()
        {
            GameSession.Instance.InMap();
            // The screen's drag area passes the pointer to KeoManHinh through its EventTrigger entries.
            var drag = GameSession.Find("keoManHinh").GetComponent<UnityEngine.EventSystems.EventTrigger>();
            var camera = CameraGame.Instance.GetCameraVirtual();
            // The mouse starts at 300, 300. Pressing on the drag area moves the camera's Follow
            // off the player.
            StandInInput.MoveMouse(new Vector3(300, 300));
            drag.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.NotSame(Cache.My.transform, camera.Follow);
            // 100 pixels to the left take what the camera follows 1 unit to the right, inside the map's size box.
            var from = camera.Follow.position;
            StandInInput.MoveMouse(new Vector3(200, 300));
            drag.OnDrag(new UnityEngine.EventSystems.PointerEventData(null));
            // The two positions are compared to three decimal places.
            Assert.Equal(from.x + 1, camera.Follow.position.x, 3);
            // Releasing the pointer gives the camera back to the player.
            drag.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.Same(Cache.My.transform, camera.Follow);
        }

        [Fact]
        public void OnASeaMapThePlayerSailsABoatThatIsGoneOnLand()
        {
            GameSession.Instance.InMap();
            // Travel to map 2 sends a "-2" frame whose array starts with 1 and a list beginning
            // with "2".
            CallUI.Goto("2", null, 3, 0);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-2")?.StartsWith("42[\"-2\",[1,[\"2\"") == true, 5));
            Assert.True(GameSession.Until(() => GameSession.Find("LoadingUI").activeSelf, 5), "sea map not loading");
            // Waits up to the default 20 seconds for a map flagged sea with the loading screen
            // gone.
            Assert.True(GameSession.Until(() => Cache.Map[Cache.IndexMap].sea && !GameSession.Find("LoadingUI").activeSelf), "sea map not entered");
            ThuyenPlayerSea boat = null;
            // The condition stores the boat it finds, so the test can check that same boat after
            // landing.
            Assert.True(GameSession.Until(() => (boat = CacheGameObject.LopChuaKiNang.GetComponentsInChildren<ThuyenPlayerSea>().FirstOrDefault()) != null, 5), "no boat");

            CallUI.Goto("1");
            Assert.True(GameSession.Until(() => GameSession.Find("LoadingUI").activeSelf, 5), "land not loading");
            Assert.True(GameSession.Until(() => !Cache.Map[Cache.IndexMap].sea && !GameSession.Find("LoadingUI").activeSelf), "land not entered");
            // On land the boat must be destroyed (Unity's "!boat") or inactive.
            Assert.True(GameSession.Until(() => !boat || !boat.gameObject.activeInHierarchy, 5), "boat still sailing");
            GameSession.ClosePanels();
        }
    }
}
