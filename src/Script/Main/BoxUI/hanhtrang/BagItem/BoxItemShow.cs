/*
 * Drives one item slot. The slot either follows a bag position or shows fixed data passed to View.
 * In bag mode, Update checks about every 0.2 s: it filters the player's ruong entries whose
 * "active" is "hanhtrang", takes the one at `index` and redraws, or clears the slot when there is
 * none. View sets `index` to -1 and noUpdate, which stops that polling. Awake clones the border
 * and "run" frame objects from CacheGameObject.DemoItem when they are not wired, and a click
 * reports _indexItem to the panel named by `action` before opening the preview.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.BoxUI.Preview;
using Script.Main.BoxUI.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.hanhtrang.BagItem
{
    public class BoxItemShow : MonoBehaviour
    {
        /// <summary>
        /// Polling runs only while this and Cache.Id are both non-null.
        /// </summary>
        public string uid;
        /// <summary>
        /// Position within the filtered bag list; -1 turns polling off.
        /// </summary>
        public int index = -1;

        /// <summary>
        /// Chooses which panel CalLBackParent notifies and is passed on to the preview's Show.
        /// </summary>
        public string action = "";

        [SerializeField] private Image backGround;
        [SerializeField] private Image BackgroundVien;
        [SerializeField] private GameObject avatar;
        [SerializeField] private GameObject soLuong;
        [SerializeField] private TextMeshProUGUI textSoLuong;

        [SerializeField] private GameObject cheIcon;
        [SerializeField] private GameObject select;
        
        [SerializeField] private GameObject? gameRun;

        [SerializeField] private Image? l1;
        [SerializeField] private Image? l2;

        /// <summary>
        /// Background colours indexed by phamchat, so valid values are 0–5. A missing phamchat
        /// defaults to 1, and any other value outside that range makes ShowItem throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private readonly List<string> _back = new()
        {
            "#7D6242",
            "#7D6242",
            "#20B2AA",
            "#8B658B",
            "#FF7F24",
            "#FF2C25"
        };

        /// <summary>
        /// Border colours indexed by the tier UpdateVien derives from "level", 0–4.
        /// </summary>
        private readonly List<string> _backgroundVien = new()
        {
            "#7D6242",
            "#84FFFF",
            "#0041FF",
            "#ADAF14",
            "#861A16"
        };
        
        /// <summary>
        /// Same tier index as the border. Entry 0 is empty but is only read when the tier is at
        /// least 1.
        /// </summary>
        private readonly List<string> _backIcon = new()
        {
            "",
            "#077373",
            "#827FFF",
            "#734B0C",
            "#FF2C25"
        };

        private JObject _data;
        private string _id;

        private string _idItem = "";

        /// <summary>
        /// Starts high so the first Update redraws at once instead of waiting 0.2 s.
        /// </summary>
        private float _time = 999;

        private bool noUpdate;
        /// <summary>
        /// -1 makes CalLBackParent do nothing until UpdateIndexItem sets a real index.
        /// </summary>
        private short _indexItem = -1;

        public void UpdateIndexItem(short i)
        {
            _indexItem = i;
        }

        /// <summary>
        /// Passes _indexItem to the CallFromChild of the panel matching `action`; any other action
        /// does nothing. Only the "duclo" branch skips the call when its Instance is null.
        /// </summary>
        private void CalLBackParent()
        {
            if (_indexItem == -1)
            {
                return;
            }
            if (action == "nangcap")
            {
                CacheGameObject.NangCapControllers.CallFromChild(_indexItem);
                return;
            }
           
            if (action == "shop")
            {
                ShopShopControllers.Instance.CallFromChild(_indexItem);
                
                return;
            }
            if (action == "sell")
            {
                BagShopController.Instance.CallFromChild(_indexItem);
                
                return;
            }
            if (action == "bag")
            {
                BagController.Instance.CallFromChild(_indexItem);
                
                return;
            }

            
            if (action == "ghep")
            {
                CacheGameObject.GhepVatPham.CallFromChild(_indexItem);
                
                return;
            }

            if (action == "kho_khodo")
            {
                RuongDoKhoDoControllers.Instance.CallFromChild(_indexItem);
                
                return;
            }

            if (action == "kho_hanhtrang")
            {
                RuongDoHanhTrangControllers.Instance.CallFromChild(_indexItem);
                
                return;
            }
            
            if (action == "kigui_bag")
            {
                KiGuiRuongDo.Instance.CallFromChild(_indexItem);
                
                return;
            }
            
            if (action == "duclo")
            {
                if (NangCap.DucLoControllers.Instance != null)
                {
                    NangCap.DucLoControllers.Instance.CallFromChild(_indexItem);
                }
                
                return;
            }
        }

        /// <summary>
        /// When DemoItem is missing, nothing is cloned and the fields stay as serialized; the later
        /// null checks on BackgroundVien and gameRun cover that case. The clones start inactive
        /// until UpdateVien turns them on.
        /// </summary>
        private void Awake()
        {
            var windown = CacheGameObject.DemoItem;
            if (!windown)
            {
                return;
            }
            if (BackgroundVien == null)
            {
                GameObject vien = Instantiate(Find.ByName(windown, "background_vien"), gameObject.transform);
                vien.name = "background_vien";
                BackgroundVien = vien.GetComponent<Image>();
                // Sibling index 0 draws the border behind the slot's other children.
                vien.transform.SetSiblingIndex(0);
                vien.gameObject.SetActive(false);
                
            }

            // Checks l1 and l2 rather than gameRun, because UpdateVien colours both images
            // whenever gameRun is active.
            if (l1 == null || l2 == null)
            {
                GameObject vienGame = Instantiate(Find.ByName(windown, "run"), gameObject.transform);
                vienGame.name = "run";
                vienGame.transform.SetSiblingIndex(2);
                gameRun = vienGame;
                l1 = vienGame.transform.GetChild(0).GetComponent<Image>();
                l2 = vienGame.transform.GetChild(1).GetComponent<Image>();
                vienGame.SetActive(false);
            }
        }

        /// <summary>
        /// Maps "level" to a tier: 1–2 gives 1, 3–5 gives 2, 6–7 gives 3, 8 and above gives 4, and
        /// 0 or below gives 0. Example: level 4 gives tier 2, so the border takes
        /// _backgroundVien[2] and, since the tier is at least 1, the run frame shows with
        /// _backIcon[2].
        /// </summary>
        private void UpdateVien()
        {
            sbyte phamchat = Cover.Sbyte(_data["level"]);

            sbyte index = 0;
            if (phamchat >= 1 && phamchat < 3)
            {
                index = 1;
            }
            else if (phamchat >= 3 && phamchat <= 5)
            {
                index = 2;
            }
            else if (phamchat >= 6 && phamchat < 8)
            {
                index = 3;
            }
            else if (phamchat >= 8)
            {
                index = 4;
            }

            string htmlColor = _backgroundVien[index];
            if (BackgroundVien)
            {
                BackgroundVien.color = Cover.Color(htmlColor);
                BackgroundVien.gameObject.SetActive(true);
            }

            if (gameRun)
            {
                if (index >= 1)
                {
                    gameRun.SetActive(true);
                    l1.color = Cover.Color(_backIcon[index]);
                    l2.color = Cover.Color(_backIcon[index]);
                }
                else
                {
                    gameRun.SetActive(false);
                }
            }

        }

        private void Update()
        {
            if (index == -1)
                return;
            if (noUpdate)
                return;
            if (Cache.Id == null || uid == null)
                return;
            // Adds up frame time, so redraws happen about every 0.2 s whatever the frame rate.
            _time += Time.deltaTime;
            if (_time < 0.2f)
            {
                return;
            }

            _time = 0;

            FindItem();
        }

        public void Active(bool status)
        {
            cheIcon.SetActive(status);
        }

        public void Select(bool status)
        {
            select.SetActive(status);
        }

        /// <summary>
        /// An empty slot ignores clicks. If the preview cannot open, the parent is not notified
        /// either. The parent is told about the selection before Show receives the data.
        /// </summary>
        public void ClickBtn()
        {
            if (_data == null)
                return;
            ItemPreViewController preview = CallUI.OpenPreviewItem();
            if (!preview) return;
            CalLBackParent();
            preview.Show(_data, action);
        }
        

        public void KhongCoItem()
        {
            backGround.gameObject.SetActive(false);
            if (BackgroundVien)
            {
                BackgroundVien.gameObject.SetActive(false);
            }

            avatar.gameObject.SetActive(false);
            soLuong.gameObject.SetActive(false);
            if (gameRun)
            {
                gameRun.SetActive(false);
            }
            _data = null;
        }

        public void HideSoLuong()
        {
            soLuong.gameObject.SetActive(false);
        }

        /// <summary>
        /// Async void, so ShowItem carries on before the image finishes loading. When the image has
        /// more than one frame, it reuses a clip DrawUI already has, or else cuts the texture into
        /// num frames and plays them at 0.1 s each. A single frame removes any AnimationScript and
        /// sets a static sprite instead.
        /// </summary>
        private async void UpdateAvatar()
        {
            JObject item = Cache.GetItem(Cover.String(_data["item"]));
            if (item == null) return;
            JObject img = Cover.JObject(item["img"]);
            byte num = Cover.Byte(img["num"]);
            string src = Cover.String(img["src"]);
            if (num > 1)
            {
                if (avatar.GetComponent<AnimationScript>() == null)
                {
                    avatar.AddComponent<AnimationScript>();
                }

                AnimationScript play = avatar.GetComponent<AnimationScript>();

                play.UI(true);

                string nameClip = src + "_ItemUI";
                if (DrawUI.CheckClip(nameClip))
                {
                    play.AddClip(nameClip);
                    play.Play(nameClip);
                }
                else
                {
                    List<Sprite> list = DrawUI.CreateListSpriteY(await Evtavel.Evtavel.GetTexture(src), num);
                    play.CreateClip(nameClip, list, 0.1f, true);
                    play.Play(nameClip);
                }

                

            }
            else
            {
                if (avatar.GetComponent<AnimationScript>())
                {
                    Destroy(avatar.GetComponent<AnimationScript>());
                }

                Image ig = avatar.GetComponent<Image>();
                ig.sprite = await Evtavel.Evtavel.GetSprite(src);
            }
            avatar.SetActive(true);
        }

        /// <summary>
        /// Clears the slot when the item definition is missing. The avatar reloads only when the
        /// entry's id changes, so the 0.2 s polling does not download again. Items of type
        /// "trangbi" hide the count; all others show "soluong".
        /// </summary>
        private void ShowItem()
        {
            JObject data = _data;
            JObject item = Cache.GetItem(Cover.String(data["item"]));
            if (item == null)
            {
                KhongCoItem();
                return;
            }

            if (_id != Cover.String(data["id"]))
            {
                _id = Cover.String(data["id"]);
                _idItem = Cover.String(data["item"]);
                UpdateAvatar();
            }

            backGround.gameObject.SetActive(true);

            avatar.gameObject.SetActive(true);

            soLuong.gameObject.SetActive(true);

            if (Cover.String(item["type"]) == "trangbi")
            {
                soLuong.SetActive(false);
            }
            else
            {
                soLuong.SetActive(true);
                textSoLuong.text = Cover.NumberFormat(Cover.Int(data["soluong"], 0));
            }

            // Quality comes from the bag entry, defaulting to 1, but for type "item" the item
            // definition's own phamchat takes precedence.
            int ichat = Cover.Int(data["phamchat"], 1);

            if (Cover.String(item["type"]) == "item")
            {
                ichat = Cover.Int(item["phamchat"], 1);
            }

            UpdateBackGround(_back[ichat]);
            
            //update vien
            UpdateVien();
        }

        /// <summary>
        /// Rebuilds the filtered list on every poll, so the slot follows changes to the bag.
        /// Example: with three matching entries and index 3, Count 3 &lt;= 3, so the slot clears.
        /// </summary>
        private void FindItem()
        {
            List<JObject> bag = CallUI.GetMy(null).My.ruong.data.FindAll((JObject e) =>
                Cover.String(e["active"]) == "hanhtrang");
            if (bag.Count <= index)
            {
                KhongCoItem();
                return;
            }

            JObject data = bag[index];
            _data = data;
            ShowItem();
        }

        private void UpdateBackGround(string htmlColor)
        {
            // The string "0" hides the background instead of colouring it.
            if (htmlColor == "0")
            {
                backGround.gameObject.SetActive(false);

                return;
            }

            backGround.gameObject.SetActive(true);
            backGround.color = Cover.Color(htmlColor);
        }

        /// <summary>
        /// Clears the slot first, then turns polling off so the given data is not replaced by a bag
        /// entry.
        /// </summary>
        public void View(JObject data, string source = "")
        {
            KhongCoItem();
            index = -1;
            noUpdate = true;
            _data = data;
            action = source;
            ShowItem();
        }

        /// <summary>
        /// Makes the count area visible. A non-zero "hsd" shows Cover.CoverTimeADay's text, and
        /// zero shows "∞". A missing "hsd" leaves the previous text in place.
        /// </summary>
        public void UpdateHSD()
        {
            
            soLuong.SetActive(true);
            if (_data["hsd"] != null)
            {
                long hsd = Cover.Long(_data["hsd"]);
                if (hsd != 0)
                { 
                    textSoLuong.text = Cover.CoverTimeADay(hsd);
                }
                else
                { 
                    textSoLuong.text = "∞";
                }
            }
        }

        /// <summary>
        /// Uses FormatShortNumber rather than the NumberFormat used in ShowItem. In a polled slot,
        /// the next ShowItem replaces this text for any type other than "trangbi".
        /// </summary>
        public void UpdateSoLuong(int sl)
        {
            soLuong.SetActive(true);
            textSoLuong.text = Cover.FormatShortNumber(sl);
        }
    }
}
