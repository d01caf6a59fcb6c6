/*
 * Checks the right-side group of entries and the left tab menu in a map: the hotkey letters,
 * button clicks, the slide-in menu, a left-menu row and the theme switch. Each test first enters
 * the map and closes panels, and entries are found by the name they show.
 */
using System.Linq;
using Script.Main.Screen.TabMenuLeft;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SideMenuTests
    {
        // The side menu's buttons, built by its Start from the template, found by the name they show.
        private static RightUIGroupButton Entry(string name) =>
            GameSession.Find("RightUIGroup").GetComponentsInChildren<RightUIGroupButton>().Single(b => b.GetName() == name);

        /// <summary>
        /// The child that shows an entry's hotkey letter.
        /// </summary>
        private static bool KeyHintShown(string name) => Entry(name).transform.Find("gameObkey").gameObject.activeSelf;

        /// <summary>
        /// Closing panels keeps a box left open by an earlier test from hiding what this one opens.
        /// </summary>
        private static void Start()
        {
            GameSession.Instance.EnterMap();
            GameSession.ClosePanels();
        }

        [Fact]
        public void TheLetterShownOnAnEntryRunsIt()
        {
            Start();
            // The letter an entry shows is the key that runs it, so B opens the bag.
            Assert.Equal("B", Entry("bag").GetKey());
            GameSession.Press(KeyCode.B);
            Assert.True(GameSession.Find("BoxUI").activeSelf && GameSession.Find("BoxUI").transform.Find("body/hanhtrang/bag").gameObject.activeInHierarchy,
                "bag not opened");
            CallUI.CloseBox();
        }

        [Fact]
        public void AnEntryCopiedFromTheTemplateAnswersAClickOnItsButton()
        {
            Start();
            Entry("casio_text").transform.Find("button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(GameSession.Find("boxOpengame").activeInHierarchy, "games menu not opened");
            GameSession.Find("boxOpengame").GetComponent<MenuBoxChooseGame>().CloseButton();
        }

        [Fact]
        public void TOpensTheLeftMenuAndItsCloseSlidesItAway()
        {
            Start();
            GameSession.Press(KeyCode.T);
            var menu = GameSession.Find("tabMenu");
            Assert.True(menu.activeSelf && CallUI.UI("tabMenu"), "left menu not opened");
            var parent = menu.GetComponent<ParentMenu>();
            // Close is called only after CheckClick reports the opening slide is done. Both waits
            // are given a limit of 5.
            Assert.True(GameSession.Until(parent.CheckClick, 5), "opening slide not done");
            parent.Close();
            Assert.True(GameSession.Until(() => !menu.activeSelf, 5), "left menu not closed");
        }

        [Fact]
        public void ALeftMenuEntryOpensItsPanelAndTheCloseButtonShutsIt()
        {
            Start();
            GameSession.MenuRow("napTien");
            Assert.True(GameSession.Find("napthe").activeInHierarchy, "top-up input not opened");
            GameSession.Click("closeInput");
            Assert.False(CallUI.UI("inputUI"));
        }

        [Fact]
        public void TheThemeEntrySwitchesOnceConfirmedAndTheKeyHintsFollow()
        {
            Start();
            int theme = Setting.Int("theme");
            // Two confirmed clicks: the first gives 1 from 0 and 0 from any other value, and the
            // second must bring back the start. For example 0, then 1, then 0. The bag's key hint
            // shows only under theme 0, and the theme entry's never shows.
            for (int i = 0; i < 2; i++)
            {
                Entry("theme_text").ButtonClick();
                Assert.True(GameSession.Find("noticeUI").activeSelf, "no confirmation asked");
                GameSession.Press(KeyCode.Return);
                int now = Setting.Int("theme");
                Assert.Equal(i == 0 ? (theme == 0 ? 1 : 0) : theme, now);
                Assert.Equal(now == 0, KeyHintShown("bag"));
                Assert.False(KeyHintShown("theme_text"));
            }
        }
    }
}
