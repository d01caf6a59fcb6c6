/*
 * Shows one skill row. The name and icon are set once by UpdateAvatar, while the level and the
 * progress toward the next level are re-read from the owning player's skill entry every half
 * second.
 */
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.hanhtrang.SkillItem
{
    using Script.Main.Player;

    public class ItemInfoView : MonoBehaviour
    {
        [SerializeField] Image avatar;
        [SerializeField] TextMeshProUGUI nameSkill;
        [SerializeField] TextMeshProUGUI level;
        [SerializeField] Scrollbar barHp;
        [SerializeField] TextMeshProUGUI levelPhanTram;
        [SerializeField] GameObject active;

        public string Uid = "";
        public int index = -1;
        /// <summary>
        /// Seconds since the last refresh; starting at 999 makes the first Update refresh at once.
        /// </summary>
        public float time = 999f;
        public JObject Skill;

        public void Active(bool status = true)
        {
            active.SetActive(status);
        }

        private JArray _data = null;

        public void ClickBtn()
        {
            // Opens the skill preview in "bag" mode for the local player's own skills and in
            // "view" mode for anyone else's.
            CallUI.OpenPreviewSkill().Show(_data, Uid == Cache.Id ? "bag" : "view");
        }

        public async void UpdateAvatar()
        {
            if (Skill == null) return;
            nameSkill.text = Msg.Sub(Skill["name"].ToString());

            var sprite = await Script.Evtavel.Evtavel.GetSprite(Skill["avatar"].ToString());
            if (!sprite) return;
            avatar.sprite = sprite;
        }

        void CapNhatCacThongTin()
        {
            if (Uid == "" || index == -1) return;
            var _my = CallUI.GetMy(Uid);
            if (index < 0 || index >= _my.My.skill.Count) return;

            // In the entry read here, slot 1 is the level and slot 3 is the progress value.
            var file = _my.My.skill[index];
            if (file == null) return;
            _data = file;
            int lv = file[1].ToObject<int>();
            long cur = Cover.Int(file[3]);

            // Progress is measured against Cache.ExpSkill for the current level, with 999999 used
            // for levels past the table. For example, cur 50 against a max of 200 gives 25%, which
            // is a bar size of 0.25.
            long max = 999999;
            if (lv < Cache.ExpSkill.Count)
                max = Cache.ExpSkill[lv];

            // Clamping keeps the bar and the percent from going above full.
            if (cur > max)
                cur = max;

            float percent = ((float)cur / (float)max) * 100f;
            barHp.size = percent / 100f;
            levelPhanTram.text = $"{percent.ToString(Setting.String("percent"))}%";
            level.text = lv.ToString() ?? "";
        }

        void Update()
        {
            time += Time.deltaTime;
            if (time > 0.5f)
            {
                CapNhatCacThongTin();
                time = 0;
            }
        }
    }
}
