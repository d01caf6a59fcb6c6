/*
 * Shows one effect icon for the player. The icon is tied to an entry of Cache.My.My.eff by index,
 * and to a skill id and buff slot i. UpdateAvatar loads the icon from the skill in Cache.Skill,
 * preferring the image stored in the buff's own array. UpdateDuLieu checks that the eff entry
 * still matches id and i and shows its time. Otherwise, or when player data is gone, it destroys
 * the icon.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.Player;
using Script.Main.Screen.TabMenuLeft;
using Script.Main.playerUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace Script.Main.Screen.eff
{
    public class EffUiScreen : MonoBehaviour
    {
        [SerializeField] Image avatar;
        [SerializeField] TextMeshProUGUI time;
        /// <summary>
        /// i, index and id start unset (-1, -1, empty) and must be set by the caller before either
        /// method does anything.
        /// </summary>
        [System.NonSerialized] public int i=-1;
        [System.NonSerialized] public int index=-1;
        [System.NonSerialized] public string id="";
        public async void UpdateAvatar()
        {
            if (i == -1 || index == -1 || id.Length <= 0)
            {
                return;
            }
            bool have=false;
            JObject jObject = Cache.Skill.Find((e) => { return e["id"].ToString() == id; });
            if (jObject != null)
            {
                string urlAvatar = Cover.String(jObject["avatar"]);
                // Example: for i 0, the skill's buff[0] must hold at least 8 items for its image
                // at position 7 to replace the skill avatar.
                if (jObject["buff"] != null)
                {
                    JArray jArray = jObject["buff"].ToObject<JArray>();
                    if (jArray.Count > i)
                    {
                        JArray jArray1 = jArray[i].ToObject<JArray>();
                        if (jArray1.Count > 7)
                        {
                            urlAvatar = jArray1[7].ToObject<string>();
                            have=true;
                        }
                        else gameObject.SetActive(false);
                    }
                }
                // The icon is reactivated only if the sprite loaded and came from the buff array.
                if (urlAvatar.Length >= 1)
                {
                    Sprite sprite = await Evtavel.Evtavel.GetSprite(urlAvatar);
                    if (sprite != null)
                    {
                        avatar.sprite = sprite;
                        if (have) gameObject.SetActive(true);
                    }
                }
            }
        }
        public void UpdateDuLieu()
        {
            if (Cache.Id == null||Cache.My==null)
            {
                Destroy(gameObject);
                return;
            }
            if (id.Length <= 0)
            {
                return;
            }
            // Example: index 2 needs at least 3 eff entries; with only 2 entries the icon is
            // destroyed.
            if (Cache.My.My.eff.Count < index + 1)
            {
                Destroy(gameObject);
                return;
            }
            // The entry's items used here are 0 (id), 1 (buff slot) and 3 (the time value).
            JArray jArray = Cache.My.My.eff[index];
            string id1 = jArray[0].ToObject<string>();
            int i1 = jArray[1].ToObject<int>();
            // If the entry at this index now holds another effect, the icon is destroyed rather
            // than showing that effect's time.
            if (id1 != id || i1 != i)
            {
                Destroy(gameObject);
                return;
            }
            // The long at position 3 is formatted by Function.CoverTime.
            time.text = Function.CoverTime(Cover.Long(jArray[3]));
        }
    }
}
