/*
 * Checks pieces shared across screens: a shot that moves from the player and then hides, arrow-key
 * scrolling in the menu, and the language list. Each test brings the game only as far as it needs
 * through GameSession, either into the map or to the login screen, and reads its result straight
 * from scene objects and Cache.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Script;
using Script.Evtavel;
using Script.Main.Message;
using Script.Main.Screen;
using Script.MethodEvent.Bag;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SharedPiecesTests
    {
        [Fact]
        public void AShotMovesTenAlongTheFacingThenHidesItselfOnArrival()
        {
            GameSession.Instance.EnterMap();
            // The shot as its skill bundle's prefab holds it; SkillCollider gives it the cast the same way.
            var shot = new GameObject("shot").AddComponent<D02e20e391k>();
            // "from" is the player's Cache.Id, so the shot starts from the player and follows the
            // facing that ScaleRight reports.
            shot.Constructor(new JObject { ["from"] = Cache.Id, ["id"] = "shot" });
            float start = shot.transform.position.x;

            Assert.True(GameSession.Until(() => !shot.gameObject.activeSelf, 5), "the shot did not end");
            // For example, a start of 2 facing right must end at 12, to 3 decimal places.
            Assert.Equal(start + (Cache.My.ScaleRight() ? 10 : -10), shot.transform.position.x, 3);
        }

        [Fact]
        public void TheMenuScrollsToTheRowChosenWithTheArrowKeys()
        {
            GameSession.Instance.InMap();
            // Six rows, each an ArrayList of a label and null.
            var rows = Enumerable.Range(0, 6).Select(i => new ArrayList { "row " + i, null }).ToList();
            CallUI.OpenMenu("menu", rows);
            StandInLoop.RunFrame(); // rows of an earlier menu go at the end of the frame, as in the engine
            var list = GameSession.Find("menuUI").transform.Find("list").GetComponent<ScrollRect>();
            // The stand-in lays nothing out: the rows are put one under another, 100 high, as the layout would.
            for (int i = 0; i < 6; i++)
                list.content.Find("menu_" + i).localPosition = new Vector3(0, -100 * i, 0);

            for (int i = 0; i < 5; i++) GameSession.Press(KeyCode.DownArrow);

            var row = (RectTransform)list.content.Find("menu_4");
            var view = (RectTransform)list.transform;
            Assert.True(row.Find("click").gameObject.activeSelf);
            // The chosen row's top edge must line up with the top edge of the view.
            Assert.Equal(view.position.y + view.rect.yMax, row.position.y + row.rect.yMax, 3);
            // Row 4's top lies 400 below the first row's, and 0.2 means that 400 is four fifths of
            // the scrollable height, since 1 is the top and 0 the bottom.
            Assert.Equal(0.2f, list.verticalNormalizedPosition, 3);
            CallUI.CloseMenu();
        }

        [Fact]
        public void TheLanguageListIsShownOneRowALanguage()
        {
            // The language panel is shown before login, so entering the map is not needed.
            GameSession.Instance.StartToLogin();
            var content = GameSession.Find("Languages").GetComponent<LanguagesControllers>()
                .GetComponentsInChildren<ScrollRect>(true).First().content;
            var names = content.GetComponentsInChildren<MenuBoxChildrenUI>(true)
                .Select(r => r.GetComponentInChildren<TextMeshProUGUI>(true).text);
            // Compared in order, so there must be exactly one row per language, in the order of
            // Cache.ListLanguages.
            Assert.Equal(Cache.ListLanguages.Select(l => Msg.Sub(l.name)), names);
        }
    }
}
