using System.Linq;
using Script.Evtavel;
using Script.Main.Message;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TrainingSettingsNoticesTests
    {
        private static Transform Under(string root, string path) => GameSession.Find(root).transform.Find(path);
        private static string Text(Transform t) => t.GetComponent<TMP_Text>().text;

        [Fact]
        public void TrainingStepGoesOutByKeysAndTheAnswerRefreshesThePanel()
        {
            GameSession.Instance.EnterMap();
            CallUI.OpenBox("renluyen", "renluyen");
            StandInLoop.RunFrame();
            var box = GameSession.Find("renluyen").transform.Find("renluyen");
            Assert.True(box.gameObject.activeSelf);
            var steps = box.GetComponentsInChildren<RenLuyenChildButtonUpController>(true);
            Assert.Equal(4, steps.Length);
            Assert.All(steps, b => Assert.False(b.gameObject.activeSelf));

            GameSession.ServerSends("42[\"m_r_l_u\",[{\"coban\":{\"he\":1,\"level\":1,\"renluyen\":50,\"renLuyenAll\":50}," +
                "\"chiso\":{\"hp\":100,\"hpmax\":100,\"mp\":50,\"mpmax\":50,\"speed\":400,\"nhaylen\":280}," +
                "\"renluyen\":{\"sucmanh\":3}},\"" + Cache.Id + "\"]]");
            Assert.True(GameSession.Until(() => Cache.My.My.info.coban.renluyen == 50));
            Assert.Equal(new[] { true, true, false, false }, steps.Select(b => b.gameObject.activeSelf));
            Assert.True(GameSession.Until(() => Text(box.Find("renluyen")) == "50"));

            GameSession.Press(KeyCode.RightArrow);
            GameSession.Press(KeyCode.Return);
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[38,0,1]]"));
        }

        private const string ChiSo = "{\"hp\":100,\"hpmax\":100,\"mp\":50,\"mpmax\":50,\"speed\":400,\"nhaylen\":280}";

        private static LearnSkillChildControllers[] SkillRows() =>
            LearnSkillControllers.Instance.GetComponentsInChildren<LearnSkillChildControllers>().Where(r => r.name != "prefab").ToArray();

        [Fact]
        public void LearningASkillAsksTheServerAndItsAnswerClosesTheBoxAndEmptiesTheList()
        {
            GameSession.Instance.EnterMap();
            CallUI.OpenBox("learnskill", "learnskill");
            var row = Assert.Single(SkillRows()); // s2 is for another class
            Assert.Equal("s1", Text(row.transform.Find("nameSkill")));

            row.ButtonLearn();
            Assert.True(GameSession.Until(() => GameSession.LastSent("-1") == "42[\"-1\",[44,\"s1\"]]"));
            GameSession.ServerSends("42[\"lernt_skill\",[[[\"s1\",1,0,\"0\",0]]," + ChiSo + "]]");
            Assert.True(GameSession.Until(() => !GameSession.Find("BoxUI").activeSelf && MyAction.HaveSkill("s1")));
            Assert.Contains(GameSession.Find("noticeUI").GetComponentsInChildren<TMP_Text>(true), t => t.text == Msg.Sub("skill_lert_ok"));

            CallUI.OpenBox("learnskill", "learnskill");
            StandInLoop.RunFrame();
            Assert.Empty(SkillRows());
            Assert.Contains(LearnSkillControllers.Instance.GetComponentsInChildren<TMP_Text>(), t => t.text == Msg.Sub("no_skill_lern"));
            GameSession.ServerSends("42[\"lernt_skill\",[[]," + ChiSo + "]]");
            Assert.True(GameSession.Until(() => !MyAction.HaveSkill("s1")));
            CallUI.CloseNotice();
        }
    }
}
