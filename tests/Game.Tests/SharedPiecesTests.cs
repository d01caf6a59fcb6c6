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
            shot.Constructor(new JObject { ["from"] = Cache.Id, ["id"] = "shot" });
            float start = shot.transform.position.x;

            Assert.True(GameSession.Until(() => !shot.gameObject.activeSelf, 5), "the shot did not end");
            Assert.Equal(start + (Cache.My.ScaleRight() ? 10 : -10), shot.transform.position.x, 3);
        }

        [Fact]
        public void TheMenuScrollsToTheRowChosenWithTheArrowKeys()
        {
            GameSession.Instance.EnterMap();
            var rows = Enumerable.Range(0, 6).Select(i => new ArrayList { "row " + i, null }).ToList();
            CallUI.OpenMenu("menu", rows);
            var list = GameSession.Find("menuUI").transform.Find("list").GetComponent<ScrollRect>();
            // The stand-in lays nothing out: the rows are put one under another, 100 high, as the layout would.
            for (int i = 0; i < 6; i++)
                list.content.Find("menu_" + i).localPosition = new Vector3(0, -100 * i, 0);

            for (int i = 0; i < 5; i++) GameSession.Press(KeyCode.DownArrow);

            var row = (RectTransform)list.content.Find("menu_4");
            var view = (RectTransform)list.transform;
            Assert.True(row.Find("click").gameObject.activeSelf);
            Assert.Equal(view.position.y + view.rect.yMax, row.position.y + row.rect.yMax, 3);
            Assert.Equal(0.2f, list.verticalNormalizedPosition, 3);
            CallUI.CloseMenu();
        }

        [Fact]
        public void ASkillSetOnTheHotbarIsUsedByItsSlot()
        {
            GameSession.Instance.EnterMap();
            EventMainControllers.Static.CloseMenu(); // the events panel the game opens on entering
            // The skill as the shared data ("_") describes it.
            var skill = new JObject { ["id"] = "sk_shared", ["type"] = "tancong", ["mp"] = 0, ["typeMp"] = 0, ["avatar"] = "blank" };
            Cache.Skill.Add(skill);
            var slot = GameSession.Find("LeftMenuAllSkill").transform.Find("0").GetComponent<IconSkillController>();
            try
            {
                GameSession.ServerSends("42[\"-24\",[[[\"sk_shared\",1,0,0,0]]]]");
                Assert.True(GameSession.Until(() => Cache.My.My.skill.Count == 1), "skill not learned");
                GanPhimTat.GanPhimChoVatPham("sk_shared", 0, "skill");
                Assert.True(GameSession.Until(() => slot.transform.Find("avatar").gameObject.activeSelf), "slot not set");

                slot.ClickEvent();
                Assert.True(GameSession.Until(() => GameSession.LastSent("-4")?.Contains("[2,[\"sk_shared\"") == true), "skill not used");
            }
            finally
            {
                GameSession.ServerSends("42[\"-24\",[[]]]");
                Cache.My.My.oskill[0] = new JArray { "-1", "-1" };
                GameSession.Until(() => !slot.transform.Find("avatar").gameObject.activeSelf, 3);
                Cache.Skill.Remove(skill);
            }
        }

        [Fact]
        public void TheLanguageListIsShownOneRowALanguage()
        {
            GameSession.Instance.StartToLogin();
            var content = GameSession.Find("Languages").GetComponent<LanguagesControllers>()
                .GetComponentsInChildren<ScrollRect>(true).First().content;
            var names = content.GetComponentsInChildren<MenuBoxChildrenUI>(true)
                .Select(r => r.GetComponentInChildren<TextMeshProUGUI>(true).text);
            Assert.Equal(Cache.ListLanguages.Select(l => Msg.Sub(l.name)), names);
        }

        [Fact]
        public void TheClanSearchShowsARowForEachClanTheServerFound()
        {
            GameSession.Instance.StartToLogin();
            GameSession.ServerSends("42[\"mpt_sea\",[[{\"name\":\"Sea Wolves\",\"level\":\"3\",\"member\":20,\"have\":7,\"icon\":-1,\"thuyenTruong\":\"Tester01\",\"id\":5}]]]");
            TMP_Text Text(Component row, string name) => row.transform.Find(name).GetComponent<TMP_Text>();
            ClanListClanChildControllers Row() => Resources.FindObjectsOfTypeAll<ClanListClanChildControllers>()
                .FirstOrDefault(r => r.gameObject.activeSelf && Text(r, "textName").text == "Sea Wolves");

            Assert.True(GameSession.Until(() => Row() != null), "no row shown");
            Assert.Equal("7/20", Text(Row(), "textMember").text);
            Assert.Equal("Tester01", Text(Row(), "textThuyenTruong").text);
        }
    }
}
