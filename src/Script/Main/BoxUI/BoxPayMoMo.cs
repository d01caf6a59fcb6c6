/*
 * Decodes a base64 image held in the first element of the given array and shows it as a sprite on
 * img, centred on its pivot; when the bytes are not a loadable image, a notice is shown instead.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI
{
    public class BoxPayMoMo : MonoBehaviour
    {
        [SerializeField] private Image img;

        public void UpdateJ(JArray t)
        {
            byte[] array = System.Convert.FromBase64String(t[0].ToObject<string>());
            // The 1x1 size is only a starting size, because LoadImage resizes the texture to the
            // decoded image.
            Texture2D texture = new Texture2D(1, 1);

            if (texture.LoadImage(array))
            {
                img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else {
                CallUI.Notice("không thể đọc dữ liệu hình ảnh",true);
            }
        }
    }
}
