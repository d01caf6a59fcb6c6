/*
 * Places a layered backdrop relative to the visible screen: a sky sprite, four parallax layers
 * (may, bien, nui2, nui1) and a solid fill sprite under each layer. Each layer is anchored at a
 * fixed fraction of screen height: 70, 60, 50 and 40 percent. That point is converted to world
 * space and shifted by a per-layer offset from Cache.Background. Its fill hangs below it, using
 * the sky height stored by UpdateNenBauTroi and the layer size from Cache.BackgroundSize.
 * UpdateNenBauTroi should run before UpdateLoop, because the fills use a sky height of 0 until it
 * does.
 */
using UnityEngine;

namespace Script.Main
{
    public class CameraBackground : MonoBehaviour
    {
        [SerializeField] protected GameObject may;
        [SerializeField] protected GameObject bien;
        [SerializeField] protected GameObject nui1;
        [SerializeField] protected GameObject nui2;
        [SerializeField] protected Camera cameraGame;
        [SerializeField] private SpriteRenderer _nenBautroi;
        [SerializeField] private SpriteRenderer _nenMay;
        [SerializeField] private SpriteRenderer _nenBien;
        [SerializeField] private SpriteRenderer _nenNui1;
        [SerializeField] private SpriteRenderer _nenNui2;
        public float parallaxFactor = 0.5f;
        /// <summary>
        /// Height of the sky sprite as last set by UpdateNenBauTroi. Every fill placement subtracts
        /// half of it, so it stays 0 until that method is called.
        /// </summary>
        private float _size;

        private void Start()
        {
            // Sizes the sky to the screen at 100 pixels per world unit, so a 1920x1080 view gives
            // 19.2 x 10.8 units. SpriteRenderer.size only changes the drawn area when the renderer
            // uses Sliced or Tiled draw mode.
            _nenBautroi.size = new Vector2(cameraGame.pixelWidth / 100f, cameraGame.pixelHeight / 100f);
        }

        public void UpdateNenBauTroi(string color, float width, float height)
        {
            // The literal text "null" hides the layer by making its colour fully transparent
            // instead of converting it with Cover.Color. The same rule holds in the other four
            // setters.
            if (color == "null")
            {
                _nenBautroi.color = new Color(0f, 0f, 0f, 0f);
            }
            else
            {
                _nenBautroi.color = Cover.Color(color);
            }
            _nenBautroi.size = new Vector2(width, height);
            _size = height;
        }

        public void UpdateNenMay(string color, float width, float height)
        {
            if (color == "null")
            {
                _nenMay.color = new Color(0f, 0f, 0f, 0f);
            }
            else
            {
                _nenMay.color = Cover.Color(color);
            }
            _nenMay.size = new Vector2(width, height);
        }

        public void UpdateNenBien(string color, float width, float height)
        {
            if (color == "null")
            {
                _nenBien.color = new Color(0f, 0f, 0f, 0f);
            }
            else
            {
                _nenBien.color = Cover.Color(color);
            }
            _nenBien.size = new Vector2(width, height);
        }

        public void UpdateNenNui1(string color, float width, float height)
        {
            if (color == "null")
            {
                _nenNui1.color = new Color(0f, 0f, 0f, 0f);
            }
            else
            {
                _nenNui1.color = Cover.Color(color);
            }
            _nenNui1.size = new Vector2(width, height);
        }

        public void UpdateNenNui2(string color, float width, float height)
        {
            if (color == "null")
            {
                _nenNui2.color = new Color(0f, 0f, 0f, 0f);
            }
            else
            {
                _nenNui2.color = Cover.Color(color);
            }
            _nenNui2.size = new Vector2(width, height);
        }

        private void UpdateMay()
        {
            if (!Cache.My)
            {
                return;
            }
            // The layer anchor is the screen's left edge at 70 percent of its height, turned into
            // world coordinates and then moved up or down by the "may" offset.
            float j = cameraGame.pixelHeight;
            float height = j * 70f / 100f;
            Vector3 i = new Vector3(0, height, 0);
            Vector3 screenToWorldPoint1 = Camera.main.ScreenToWorldPoint(i);
            screenToWorldPoint1.y += Cache.Background["may"];
            Vector3 screenToWorldPoint2 = new Vector3(cameraGame.gameObject.transform.position.x, screenToWorldPoint1.y, screenToWorldPoint1.z);
            float posX = (Mathf.Lerp(screenToWorldPoint1.x, screenToWorldPoint2.x, Time.fixedDeltaTime * 0.1f)) * parallaxFactor;
            posX = (-cameraGame.transform.position.x * 0.00001f * Time.fixedDeltaTime * 0.1f);
            // With a 0.02 s fixed step the interpolation factor is 0.002, so the result stays
            // almost at the left-edge world x before parallaxFactor scales it. For example, a left
            // edge at x 10 with a factor of 0.5 puts the layer near x 5.
            posX = Mathf.Lerp(screenToWorldPoint1.x, posX, Time.fixedDeltaTime * 0.1f) * parallaxFactor;
            may.transform.position = new Vector3(posX, screenToWorldPoint1.y, may.transform.position.z);
            // j * 100 / 100 is the full pixel height, so the sky is pinned to the top-left corner
            // of the screen.
            float y = j * 100f / 100;
            //for bg
            Vector3 o = new Vector3(0, y, 0);
            Vector3 screenToWorldPoint2222 = Camera.main.ScreenToWorldPoint(o);
            _nenBautroi.gameObject.transform.position = new Vector3(screenToWorldPoint2222.x, screenToWorldPoint2222.y, _nenBautroi.transform.position.z);

            float y2 = 0f;
            // A zero or negative layer size leaves the extra drop at 0, so the fill sits only half
            // the sky height below the anchor.
            if (Cache.BackgroundSize["may"] > 0)
            {
                y2 = Cache.BackgroundSize["may"] / 2;
            }
            // Fill y = anchor y - sky height / 2 - layer size / 2, so anchor 2, sky height 4 and
            // layer size 3 give 2 - 2 - 1.5 = -1.5. Its x follows the screen's left edge, not the
            // parallax x.
            _nenMay.gameObject.transform.position = new Vector3(screenToWorldPoint1.x, screenToWorldPoint1.y - _size / 2 - y2, _nenMay.transform.position.z);
        }
    
        private void UpdateBien()
        {
            if (!Cache.My)
            {
                return;
            }
            float j = cameraGame.pixelHeight;
            // Same placement as UpdateMay, anchored at 60 percent of screen height with the "bien"
            // offset and size, and with no sky step.
            float height = j * 60f / 100f;
            Vector3 i = new Vector3(0, height, 0);
            Vector3 screenToWorldPoint1 = Camera.main.ScreenToWorldPoint(i);
            screenToWorldPoint1.y += Cache.Background["bien"];
            Vector3 screenToWorldPoint2 = new Vector3(cameraGame.gameObject.transform.position.x, screenToWorldPoint1.y, screenToWorldPoint1.z);
            float posX = (Mathf.Lerp(screenToWorldPoint1.x, screenToWorldPoint2.x, Time.fixedDeltaTime * 0.1f)) * parallaxFactor;
            bien.transform.position = new Vector3(posX, screenToWorldPoint1.y, bien.transform.position.z);
            float y = 0f;
            if (Cache.BackgroundSize["bien"] > 0)
            {
                y = Cache.BackgroundSize["bien"] / 2;
            }
            _nenBien.gameObject.transform.position = new Vector3(screenToWorldPoint1.x, screenToWorldPoint1.y - _size / 2 - y, _nenBien.transform.position.z);
        }
    
        private void UpdateNui2()
        {
            if (!Cache.My)
            {
                return;
            }
            float j = cameraGame.pixelHeight;
            // Anchored at 50 percent of screen height with the "nui2" offset and size; otherwise
            // it matches UpdateBien.
            float height = j * 50f / 100f;
            Vector3 i = new Vector3(0, height, 0);
            Vector3 screenToWorldPoint1 = Camera.main.ScreenToWorldPoint(i);
            screenToWorldPoint1.y += Cache.Background["nui2"];
            Vector3 screenToWorldPoint2 = new Vector3(cameraGame.gameObject.transform.position.x, screenToWorldPoint1.y, screenToWorldPoint1.z);
            float posX = (Mathf.Lerp(screenToWorldPoint1.x, screenToWorldPoint2.x, Time.fixedDeltaTime * 0.1f)) * parallaxFactor;
            nui2.transform.position = new Vector3(posX, screenToWorldPoint1.y, nui2.transform.position.z);
            float y = 0f;
            if (Cache.BackgroundSize["nui2"] > 0)
            {
                y = Cache.BackgroundSize["nui2"] / 2;
            }
            _nenNui2.gameObject.transform.position = new Vector3(screenToWorldPoint1.x, screenToWorldPoint1.y - _size / 2 - y, _nenNui2.transform.position.z);
        }
    
        private void UpdateNui1()
        {
            if (!Cache.My)
            {
                return;
            }
            float j = cameraGame.pixelHeight;
            float height = j * 40f / 100f;
            Vector3 i = new Vector3(0, height, 0);
            Vector3 screenToWorldPoint1 = Camera.main.ScreenToWorldPoint(i);
            screenToWorldPoint1.y += Cache.Background["nui1"];
            Vector3 screenToWorldPoint2 = new Vector3(cameraGame.gameObject.transform.position.x, screenToWorldPoint1.y, screenToWorldPoint1.z);
            // This layer lerps with 0.5 times the fixed step (0.01 at 0.02 s) instead of 0.1, so
            // its x sits five times as far from the left edge toward the camera's x.
            float posX = (Mathf.Lerp(screenToWorldPoint1.x, screenToWorldPoint2.x, Time.fixedDeltaTime * 0.5f)) * parallaxFactor;
            nui1.transform.position = new Vector3(posX, screenToWorldPoint1.y, nui1.transform.position.z);
            float y = 0f;
            if (Cache.BackgroundSize["nui1"] > 0)
            {
                y = Cache.BackgroundSize["nui1"] / 2;
            }
            _nenNui1.gameObject.transform.position = new Vector3(screenToWorldPoint1.x, screenToWorldPoint1.y - _size / 2 - y, _nenNui1.transform.position.z);
        }
    
        /// <summary>
        /// The class has no Update of its own, so this must be called each frame from outside. Each
        /// step returns early when Cache.My is empty, none reads another's result, and UpdateMay
        /// also moves the sky.
        /// </summary>
        public void UpdateLoop()
        {
            UpdateMay();
            UpdateBien();
            UpdateNui2();
            UpdateNui1();
        }
    }
}
