using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.Preview
{
    /// <summary>
    /// One socket of the previewed item: the gem set in it, or an open socket when the id is "0".
    /// </summary>
    public class IItemControllersDaKham : MonoBehaviour
    {
        [SerializeField] private Image avatar;
        [SerializeField] private GameObject empty;
        [SerializeField] private TextMeshProUGUI nameItem;

        /// <summary>
        /// A gem drawn as several frames shows its first frame.
        /// </summary>
        public async void UpdateItem(string id)
        {
            JObject item = id == "0" ? null : Cache.GetItem(id);
            avatar.gameObject.SetActive(false);
            if (item == null)
            {
                empty.SetActive(true);
                nameItem.text = "";
                return;
            }

            empty.SetActive(false);
            nameItem.text = Msg.Sub(Cover.String(item["name"]));
            JObject img = Cover.JObject(item["img"]);
            string src = Cover.String(img["src"]);
            byte num = Cover.Byte(img["num"]);
            Sprite sprite;
            if (num > 1)
            {
                List<Sprite> list = DrawUI.CreateListSpriteY(await Evtavel.Evtavel.GetTexture(src), num);
                sprite = list.Count >= 1 ? list[0] : null;
            }
            else
            {
                sprite = await Evtavel.Evtavel.GetSprite(src);
            }

            // The preview may have moved on to another item while the picture loaded.
            if (!this || !sprite)
            {
                return;
            }

            avatar.sprite = sprite;
            avatar.gameObject.SetActive(true);
        }
    }
}
