/*
 * Draws a character preview made of layered parts. SpriteUI keeps the skin dictionary and gives
 * each of seven parts its image set for the "dungyen" action through TypeSpriteUI.UpdateAction. It
 * computes one offset from the quan frame data and lays out body, foot, shadow and name from it.
 * Its Update bobs the body and hides body and foot while certain overlays are open. Click either
 * opens character creation or sends the id to select the character. TypeSpriteUI loads an action's
 * frames asynchronously and shows the next frame every 0.3 s, with position and scale taken from
 * the frame data times 45.
 */
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Script.Evtavel.JSON;
namespace Script.Main.playerUI
{
    public class SpriteUI : MonoBehaviour
    {
        /// <summary>
        /// The seven parts ao, quan, tay, lung, toc, non and dau carry a TypeSpriteUI. body and
        /// foot are only moved or shown and hidden.
        /// </summary>
        [SerializeField] GameObject foot, body, quan, ao, tay, dau, lung, toc, non;
        [SerializeField] TextMeshProUGUI namePlayer, nameButton;
        [SerializeField] GameObject CaiBong;
        /// <summary>
        /// My.skin must hold all seven part keys when read, because the dictionary indexer throws
        /// on a missing key.
        /// </summary>
        [System.NonSerialized] public UsersClass My = new UsersClass();
        [System.NonSerialized] private float _time = 0f;
        [System.NonSerialized] private bool _up = false;
        /// <summary>
        /// False after NonPlayer. Click then opens character creation, and Update stops managing
        /// visibility.
        /// </summary>
        private bool _havePlayer = true;
        /// <summary>
        /// Set by both NonPlayer and HavePlayer. Only then does an open newPlayerUI hide body and
        /// foot.
        /// </summary>
        private bool _default = false;
        string action = "dungyen";
        /// <summary>
        /// Zero means not yet captured. UpdateContent records the starting positions on its first
        /// call.
        /// </summary>
        private Vector2 _defaultBody = Vector2.zero;
        private Vector2 _defaultFoot = Vector2.zero;
        private Vector2 _default_caibong = Vector2.zero;
        /// <summary>
        /// Empty-slot state: hides body, pants and name, and labels the button for creating a new
        /// character.
        /// </summary>
        public void NonPlayer()
        {
            body.SetActive(false);
            quan.SetActive(false);
            namePlayer.gameObject.SetActive(false);
            nameButton.text = "Tạo mới";
            _havePlayer = false;
            _default = true;
        }
        public void HideName()
        {
            namePlayer.gameObject.SetActive(false);
        }
        /// <summary>
        /// Filled-slot state: shows body, pants and name, and labels the button for entering the
        /// game.
        /// </summary>
        public void HavePlayer()
        {
            body.SetActive(true);
            quan.SetActive(true);
            namePlayer.gameObject.SetActive(true);
            nameButton.text = "Vào game";
            _havePlayer = true;
            _default = true;
        }
        public void UpdateName(string textName)
        {
            namePlayer.text = textName;
        }
        public void UpdateId(string id)
        {
            My.id = id;
        }
        /// <summary>
        /// Restarts every part on "dungyen" with its skin image. Then UpdateSize recomputes the
        /// shared offset, and UpdateContent lays the parts out again.
        /// </summary>
        public void UpdateSprite(Dictionary<string, string> skin)
        {
            My.skin = skin;
            string a = "dungyen";
            action = a;
            ao.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["ao"]);
            quan.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["quan"]);

            tay.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["tay"]);

            lung.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["lung"]);

            toc.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["toc"]);

            non.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["non"]);

            dau.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["dau"]);
            UpdateSize();
            UpdateContent();
        }
        /// <summary>
        /// Same as the dictionary overload, but the JSON object is first converted to a string
        /// dictionary.
        /// </summary>
        public void UpdateSprite(JObject skin)
        {
            My.skin = skin.ToObject<Dictionary<string, string>>();
            string a = "dungyen";
            ao.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["ao"]);
            quan.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["quan"]);

            tay.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["tay"]);

            lung.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["lung"]);

            toc.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["toc"]);

            non.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["non"]);

            dau.GetComponent<TypeSpriteUI>().UpdateAction(a, My.skin["dau"]);
            action = a;
            UpdateSize();
            UpdateContent();
        }
        /// <summary>
        /// float.Parse on the text form follows the current culture's number format.
        /// </summary>
        private float ParseFloat(object obj)
        {
            return float.Parse(obj.ToString());
        }
        /// <summary>
        /// Uses element 1 of the quan action data, multiplied by 45 and negated, as one offset for
        /// every part. Example: [1, -2] gives x 45 and y -90, so xtru is -45 and ytru is 90.
        /// </summary>
        public void UpdateSize()
        {
            var action_quan = Cache.GetImagesActionName(My.skin["quan"], action);
            // With no data for this skin and action, the previous offset stays.
            if (action_quan.Count <= 0) return;
            ArrayList xy = action_quan[1];
            float x = ParseFloat(xy[0]) * 45, y = ParseFloat(xy[1]) * 45;
            float XX = x == 0 ? 0 : x * -1;
            float Y = y == 0 ? 0 : y * -1;
            // The cast to int truncates toward zero.
            ytru = (int)Y;
            xtru = (int)XX;
            ao.GetComponent<TypeSpriteUI>().UpdateXY(xtru, ytru);
            quan.GetComponent<TypeSpriteUI>().UpdateXY(xtru, ytru);
            tay.GetComponent<TypeSpriteUI>().UpdateXY(xtru, ytru);
            lung.GetComponent<TypeSpriteUI>().UpdateXY(xtru, ytru);
            toc.GetComponent<TypeSpriteUI>().UpdateXY(xtru, ytru);
            non.GetComponent<TypeSpriteUI>().UpdateXY(xtru, ytru);
            dau.GetComponent<TypeSpriteUI>().UpdateXY(xtru, ytru);
        }
        /// <summary>
        /// Filled by UpdateSize. UpdateContent moves the shadow by -ytru.
        /// </summary>
        int ytru, xtru;
        public void UpdateContent()
        {
            // A zero body position counts as not captured, so capture repeats until the body sits
            // somewhere other than the origin.
            if (_defaultBody == Vector2.zero)
            {
                _defaultBody = body.transform.localPosition;
                _defaultFoot = foot.transform.localPosition;
                _default_caibong = CaiBong.transform.localPosition;
            }
            // Body and foot keep their original height but are centred at x 0.
            foot.transform.localPosition = new Vector3(0, _defaultFoot.y, 0);
            body.transform.localPosition = new Vector3(0, _defaultBody.y, 0);
            Vector2 CaiBongPos = _default_caibong;
            // Example: a shadow saved at y 10 with ytru 90 ends at y -80.
            CaiBongPos.y = _default_caibong.y + (-ytru);
            CaiBong.transform.localPosition = CaiBongPos;
            // The name is raised to the head's current height, which UpdateFrame sets from the
            // head's frame data.
            Vector2 _vt2 = dau.transform.localPosition;
            if (namePlayer)
            {
                Vector2 name = namePlayer.transform.localPosition;
                name.y = _vt2.y;
                namePlayer.transform.localPosition = name;
            }
        }
        /// <summary>
        /// Width comes from ao alone; height is ao, quan and dau stacked. All values are
        /// world-space renderer bounds.
        /// </summary>
        public Vector2 GetSize()
        {
            Vector2 vector2 = Vector2.zero;
            float width = ao.GetComponent<SpriteRenderer>().bounds.size.x;
            vector2.x += width;
            float height = ao.GetComponent<SpriteRenderer>().bounds.size.y;
            height += quan.GetComponent<SpriteRenderer>().bounds.size.y;
            height += dau.GetComponent<SpriteRenderer>().bounds.size.y;
            vector2.y += height;
            return vector2;
        }
        /// <summary>
        /// The same sum as GetSize times 45 becomes this RectTransform's size. Example: ao 1 wide
        /// and 1.2 tall, quan 0.8 tall and dau 0.6 tall give 45 by 117.
        /// </summary>
        private void Start()
        {
            float width = 0f, height = 0f;
            Vector2 _ao = ao.GetComponent<SpriteRenderer>().bounds.size;
            Vector2 _quan = quan.GetComponent<SpriteRenderer>().bounds.size;
            Vector2 _dau = dau.GetComponent<SpriteRenderer>().bounds.size;
            height += _ao.y;
            height += _quan.y;
            height += _dau.y;
            width += _ao.x;
            width *= 45;
            height *= 45;
            GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            UpdateContent();
        }
        /// <summary>
        /// With no id, or in the empty-slot state, this opens the newPlayerUI creation screen.
        /// Otherwise it sends "-1" with the JSON array [4, id], e.g. [4,"abc"].
        /// </summary>
        public void Click()
        {
            if (My.id == null || _havePlayer == false)
            {
                var gameObject = CallUI.FindObjectByName("newPlayerUI");
                if (gameObject)
                {
                    gameObject.GetComponent<Guest.TaoNhanVatMoi>().Open();
                }
                return;
            }
            string message = "-1";
            ArrayList array = new ArrayList() { 4, My.id };
            CallUI.Send(message, JsonConvert.SerializeObject(array));
        }
        /// <summary>
        /// Every 0.3 s the body steps 0.5 down, then 0.5 up, so it alternates between two heights.
        /// </summary>
        private void Update()
        {
            _time += Time.deltaTime;
            if (_time >= 0.3f)
            {
                _time = 0;
                Vector3 Data = body.transform.localPosition;
                Data.y = _up ? Data.y + 0.5f : Data.y - 0.5f;
                body.transform.localPosition = Data;
                _up = !_up;
            }
            if (_havePlayer == true)
            {
                // GameObject.Find returns only active objects, so the figure is hidden exactly
                // while one of these overlays is open.
                if (GameObject.Find("preview") || GameObject.Find("NoticeUI") || GameObject.Find("LoadingUI") || (_default && GameObject.Find("newPlayerUI")))
                {
                    body.SetActive(false);
                    foot.SetActive(false);
                }
                else
                {
                    body.SetActive(true);
                    foot.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// One layered part. It keeps the frames of the current action and shows the next one every 0.3
    /// s.
    /// </summary>
    public class TypeSpriteUI : MonoBehaviour
    {
        [System.NonSerialized] public string ActionName = "";
        [System.NonSerialized] public string ActionImagesName = "";
        [System.NonSerialized] public byte ActionId;
        [System.NonSerialized] private float ActionTime = 0f;
        /// <summary>
        /// Each frame is [Sprite, xy, size]. All frames of one action share the same xy and size
        /// lists.
        /// </summary>
        [System.NonSerialized] private List<ArrayList> ActionList = new List<ArrayList>();
        int _x, _y;
        public Vector2 GetSize()
        {
            return GetComponent<SpriteRenderer>().bounds.size;
        }
        /// <summary>
        /// Element 0 of the action data lists image names, 1 the offset and 2 the scale. Sprites
        /// load one at a time in order, and any that come back null are skipped.
        /// </summary>
        public async void UpdateAction(string stringActionName, string stringActionImagesName)
        {
            ActionName = stringActionName;
            ActionImagesName = stringActionImagesName;
            // Playback restarts at the first frame for the new action.
            ActionId = 0;
            // frames records the list this call owns. A later call replaces ActionList, and the
            // check after each await stops an older call from adding its frames to the newer list.
            var frames = ActionList = new List<ArrayList>();
            var list = Cache.GetImagesActionName(ActionImagesName, ActionName);
            if (list.Count <= 0) return;
            ArrayList xy = list[1];
            ArrayList size = list[2];
            ArrayList action = list[0];
            foreach (object item in action)
            {
                Sprite sprite = await Evtavel.Evtavel.GetSprite((string)item);
                if (ActionList != frames) return;
                if (sprite == null) continue;
                ArrayList spritelist = new ArrayList();
                spritelist.Add(sprite);
                spritelist.Add(xy);
                spritelist.Add(size);
                ActionList.Add(spritelist);
            }
        }
        /// <summary>
        /// Stores the shared offset from SpriteUI.UpdateSize.
        /// </summary>
        public void UpdateXY(int x, int y)
        {
            _x = x;
            _y = y;
        }
        /// <summary>
        /// Example: with 3 frames, ActionId runs 0, 1, 2 and then wraps to 0. The check also covers
        /// a list that became shorter after a new UpdateAction.
        /// </summary>
        public void UpdateFrame()
        {
            if (ActionList.Count <= 0) return;
            if (ActionId >= ActionList.Count)
            {
                ActionId = 0;
            }
            ArrayList ActionSprite = ActionList[ActionId];
            Sprite sprite = ActionSprite[0] as Sprite;
            ArrayList xy = ActionSprite[1] as ArrayList;
            ArrayList size = ActionSprite[2] as ArrayList;
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.sprite = sprite;
            float x = Cover.ToFloat(xy[0]) * 45;
            float y = Cover.ToFloat(xy[1]) * 45;
            // Example: xy [1, 2] puts the sprite at (45, 90) local. The scale is uniform in x and
            // y from size[0] times 45, and z is 0.
            spriteRenderer.transform.localPosition = new Vector3(x, y, 0);
            float _size = Cover.ToFloat(size[0]) * 45;
            spriteRenderer.transform.localScale = new Vector3(_size, _size, 0);
            ActionId++;
        }
        private void Update()
        {
            ActionTime += Time.deltaTime;
            if (ActionTime > 0.3f)
            {
                // The timer resets to 0 instead of subtracting 0.3, so leftover time is dropped
                // and frames change slightly less often than every 0.3 s.
                ActionTime = 0f;
                UpdateFrame();
            }
        }
    }
}
