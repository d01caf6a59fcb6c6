/*
 * Drives one on-map entity from its data record My, whether the local player, another player, an
 * NPC, a mob, an item, a pet or an object, telling these apart by My.type. It places the entity,
 * labels it, shows its HP bar and its question, pk and clan markers, and moves it every frame.
 * UpdateMy is the entry point: it copies the record in, awaits the subclass's LoadAsset, builds
 * the name, collider reference and companion caiBong object, and only then sets _loadDone, which
 * gates all per-frame work in Update. Update refreshes the marker layout every 0.3 seconds, and
 * each frame it runs click picking, movement, the subclass's UpdateFrame and buff effects. Players
 * move through an added PlayersMoveSocket component, while other entities settle onto
 * CacheGameObject.ListDat pieces, fall under a stepped gravity and walk toward My.pos; the
 * position setters keep the transform, My.pos and caiBong in step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.Screen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.Player
{
    /// <summary>
    /// Abstract: subclasses supply sizes, asset loading, sort layer, collider sizing and Hide/Show,
    /// which the base methods here call in a fixed order. The base versions return zero sizes and
    /// an empty list.
    /// </summary>
    public abstract class PlayerBase : MonoBehaviour
    {
        [SerializeField] private GameObject backgroundNamePlayer;

        [SerializeField] private GameObject iconInfo;

        [SerializeField] public TextMeshProUGUI textEffDemo;

        [SerializeField] protected GameObject clickIcon;

        [SerializeField] protected TextMeshProUGUI namePlayer;

        [SerializeField] private Scrollbar blood;

        [SerializeField] protected GameObject canvasGame;

        [SerializeField] public CaiBongController caiBong;

        /// <summary>
        /// Set true by Chat; nothing in this class clears it.
        /// </summary>
        [System.NonSerialized] public bool IsChat = false;

        /// <summary>
        /// Remaining jump requests. JumUpNow uses one per attempt and zeroes the count when
        /// Check.BeMoved refuses movement.
        /// </summary>
        [System.NonSerialized] public byte Jump = 0;

        /// <summary>
        /// When true, a running jump tween is cut short into a fall, and RoiTuDoEvent does nothing.
        /// </summary>
        public bool camDiChuyen;

        public Script.Evtavel.JSON.UsersClass My = new Script.Evtavel.JSON.UsersClass();

        /// <summary>
        /// Stays false until UpdateMy finishes. Update prints a message and returns while it is
        /// false, and the movement handlers also check it.
        /// </summary>
        bool _loadDone = false;

        [System.NonSerialized] public bool Zoan = false;

        [SerializeField] private Animator question;

        [SerializeField] private Animator huongDan;

        [SerializeField] private Animator pk;

        [SerializeField] private RectTransform listUI;

        [SerializeField] private SpriteRenderer spriteMiniMap;

        PlayersMoveSocket _playersMoveSocket;

        /// <summary>
        /// Deadline set by UpdateBarHp to Function.DateNow() + 2000. Until Function.DateNow()
        /// passes it, Update keeps a mob's bar and name visible.
        /// </summary>
        private long _timeUpdateBar = 0;

        /// <summary>
        /// Kept so a new bar animation can kill the running one, so two tweens never write
        /// blood.size at once.
        /// </summary>
        private Tween _hpBarTween;

        /// <summary>
        /// Latch for KietSuc, so MyAction.KietSuc and Hide fire once per drop to zero HP, and Show
        /// fires once on recovery.
        /// </summary>
        private bool _showDie = false;
        [SerializeField] private Image clanIcon;

        [SerializeField] private TextMeshProUGUI clanName;

        /// <summary>
        /// Horizontal speed in units per second. UpdateSpeed sets it to chiso["speed"] / 100, so
        /// the default 400 gives 4.
        /// </summary>
        private float _speed = 4f;

        /// <summary>
        /// Height added to y for a jump, set to chiso["nhaylen"] / 100, so 280 gives 2.8.
        /// </summary>
        private float _jumpSpeed = 2.8f;

        /// <summary>
        /// Adds up frame time so UpdatePostionList runs at most once every 0.3 seconds.
        /// </summary>
        private float _time = 0;

        /// <summary>
        /// Last pk value shown; a different value makes UpdateCo rebind the pk animator.
        /// </summary>
        private byte oldCo = 0;

        /// <summary>
        /// Whether the "thuyenbuom" effect was already added for the current sea map. It is cleared
        /// on a non-sea map, so the effect is added again on the next sea map.
        /// </summary>
        private bool _createThuyen = false;

        /// <summary>
        /// Set by NamDat once it passes its early returns. MoveSprite keeps calling NamDat every
        /// frame until then.
        /// </summary>
        private bool _namDat = false;

        /// <summary>
        /// Seconds spent falling. It drives the growing fall step in RoiTuDoEvent and is reset to 0
        /// on landing and when a jump starts.
        /// </summary>
        private float _timeRoiTuDo = 0;

        /// <summary>
        /// Lets CreateNewSprite do its setup only once, even if UpdateMy runs again.
        /// </summary>
        [System.NonSerialized] private bool _firstCreateNewUsers = true;
        /// <summary>
        /// True while the upward jump tween runs; it blocks another jump and blocks falling.
        /// </summary>
        [SerializeField] private bool jumUp = false;

        /// <summary>
        /// True while falling. RoiTuDoEvent moves the entity down only when this is set and no jump
        /// is running.
        /// </summary>
        [SerializeField] private bool roiTuDo = false;

        [SerializeField] public Collider2D myCollider;

        /// <summary>
        /// Landing height and ListDat index chosen by GetYDat(short). An _idDat of -1 means no
        /// landing target, and landing resets both fields.
        /// </summary>
        private float _yDat;
        private short _idDat = -1;

        [System.NonSerialized] public Rigidbody2D Rb;

        /// <summary>
        /// The text "null" marks that no clan icon is loaded yet, so the first LoadIconClan call
        /// always loads one.
        /// </summary>
        private string _oldIcon = "null";

        /// <summary>
        /// Pet entity created by UpdatePet. _idPet holds the ruong entry id it was built from, so a
        /// changed equip slot destroys it.
        /// </summary>
        private PlayerBase _pet;
        private string _idPet = "";

        /// <summary>
        /// Sets the HP bar to hp / hpmax, so hp 30 with hpmax 120 gives 0.25. When showTime is
        /// false or the "graphicsLow" setting is on, the bar jumps straight there; otherwise it
        /// tweens from its current size over one second. Only a call with showTime extends the mob
        /// bar's visibility deadline.
        /// </summary>
        public void UpdateBarHp(bool showTime = true)
        {
            if (!showTime || Setting.Bool("graphicsLow"))
            {
                this.blood.size = Cover.Int(this.My.info.chiso["hp"]) / (float)Cover.Int(this.My.info.chiso["hpmax"]);
            }
            else
            {
                float sizeOld = this.blood.size;
                float sizeNew = (Cover.Int(this.My.info.chiso["hp"]) / (float)Cover.Int(this.My.info.chiso["hpmax"]));


                // Kills any unfinished bar tween first, so the new one starts from where the bar
                // actually is.
                this._hpBarTween?.Kill();
                this._hpBarTween = DOTween.To(() => sizeOld, x => { this.blood.size = x; }, sizeNew, 1f);
            }

            if (showTime)
            {
                this._timeUpdateBar = Function.DateNow() + 2000;
            }
        }

        public virtual void UpdateHideObject()
        {
        }

        public virtual void Hide()
        {

        }

        public virtual void Show()
        {
        }

        /// <summary>
        /// Starts the minimap colouring, which then waits for data to arrive.
        /// </summary>
        void Start()
        {
            StartCoroutine(this.UpdateMiniMap());
        }

        /// <summary>
        /// Polls every 0.1 seconds until the minimap sprite is assigned and My.type is non-empty,
        /// that is, until a record has been supplied, then colours the marker once. The local
        /// player's id is tested first, so its own colour wins over the type colour, and unknown
        /// types get white.
        /// </summary>
        IEnumerator UpdateMiniMap()
        {
            while (this.spriteMiniMap == null || this.My.type == "")
            {
                print("vẫn null");
                yield return new WaitForSeconds(0.1f);
            }

            this.spriteMiniMap.gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            if (this.My.id == Cache.Id)
            {
                this.spriteMiniMap.color = Cover.Color("#0D00FF");
            }
            else if (this.My.type == "npc")
            {
                this.spriteMiniMap.color = Cover.Color("#00FF60");
            }
            else if (this.My.type == "mob")
            {
                this.spriteMiniMap.color = Cover.Color("#FF002A");
            }
            else if (this.My.type == "player")
            {
                this.spriteMiniMap.color = Cover.Color("#00F6FF");
            }
            else if (this.My.type == "item")
            {
                this.spriteMiniMap.color = Cover.Color("#FFBB00");
            }
            else if (this.My.type == "pet")
            {
                this.spriteMiniMap.color = Cover.Color("#8C00FF");
            }
            else
            {
                print("cái khác");
                this.spriteMiniMap.color = Cover.Color("#FFFFFF");
            }

            // The name font is applied once, here, after the wait ends.
            this.namePlayer.font = FontMain.Instance.GetFont();
            yield return null;
        }

        /// <summary>
        /// Reads the local player's current nhiemvu step: index picks an entry in Cache.NhiemVu,
        /// then index2 picks an entry in that entry's "data" list. The question marker shows on
        /// this entity only when the step's "id" equals this entity's id and its type is "talk" or
        /// "talkandsend". When index is past Cache.NhiemVu the marker is hidden; when index2 is
        /// past the data list the marker is left as it was.
        /// </summary>
        void UpdateNhiemVu()
        {
            if (Cache.My.My.info.nhiemvu.index <= Cache.NhiemVu.Count - 1)
            {
                List<JObject> arrNvData = Cache.NhiemVu[Cache.My.My.info.nhiemvu.index]["data"]
                    .ToObject<List<JObject>>();
                if (arrNvData.Count - 1 >= Cache.My.My.info.nhiemvu.index2)
                {
                    JObject nvc = arrNvData[Cache.My.My.info.nhiemvu.index2];
                    string id = nvc["id"].ToString();
                    string type = nvc["type"].ToString();
                    if (id == this.My.id)
                    {
                        if (type == "talk" || type == "talkandsend")
                        {
                            this.question.gameObject.SetActive(true);
                        }
                        else
                        {
                            this.question.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        this.question.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                this.question.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A missing "huongdan" key in My.scripts gives null from the JObject indexer and hides the
        /// huongDan marker. Otherwise the value, read as a signed byte, sets the animator's "id"
        /// parameter. It then refreshes the question marker as well.
        /// </summary>
        public void UpdateTip()
        {
            if (My.scripts["huongdan"] != null)
            {
                this.huongDan.gameObject.SetActive(true);
                sbyte r = this.My.scripts["huongdan"].ToObject<sbyte>();
                this.huongDan.SetInteger("id", r);
            }
            else
            {
                this.huongDan.gameObject.SetActive(false);
            }

            this.UpdateNhiemVu();
        }

        /// <summary>
        /// Shows the companion object again if it was deactivated and flags it for refresh. Every
        /// position change calls this, so caiBong follows the entity.
        /// </summary>
        public void UpdateCaiBong()
        {
            if (!caiBong) return;
            if (!caiBong.gameObject.activeSelf)
            {
                caiBong.Show();
            }

            caiBong.updateNeed = true;
        }

        /// <summary>
        /// Applies only to type "object": each skin entry other than "id" whose value is empty is
        /// set to "EMPTYOBJECT".
        /// </summary>
        private void UpdateDefault()
        {
            if (this.My.type != "object") return;
            foreach (KeyValuePair<string, string> f in this.My.skin)
            {
                if (f.Key == "id") continue;
                if (f.Value.Length <= 0)
                {
                    this.My.skin[f.Key] = "EMPTYOBJECT";
                }
            }
        }

        /// <summary>
        /// Order matters here. The transform is placed from My.pos before assets load. LoadAsset is
        /// awaited so the subclass sizes exist when UpdateSizeCollider and UpdateName measure them.
        /// RunPromise fetches the collider before caiBong and the name are built, and _loadDone is
        /// set only after all of this, which releases Update. As an async void method it cannot be
        /// awaited by callers. A mob that arrives with hp at or below 0 is deactivated at once.
        /// </summary>
        public async void UpdateMy(Script.Evtavel.JSON.UsersClass my)
        {
            this.My = my;
            UpdatePosFirst();
            this.UpdateDefault();
            this.UpdateSpeed();
            await this.LoadAsset();
            this.UpdateAction("dungyen");
            this.UpdateSizeCollider();
            this.RunPromise();
            this.CreateCaiBong();
            this.UpdateName();
            this.UpdateSortLayer(this.My.PlayerID);
            this.CreateNewSprite();
            this.UpdateMove("right");
            this._loadDone = true;
            if (my.type == "mob" && Cover.Int(my.info.chiso["hp"]) <= 0)
            {
                this.gameObject.SetActive(false);
            }

            UpdatePostionList();
            this.KietSuc();
            UpdateHideObject();
        }

        /// <summary>
        /// Must run for players before Update reaches their movement. MoveSprite, GetKeyPlayers and
        /// UpdateStateRoiTuDo use this component without checking it; only UpdateMovePlayer
        /// tolerates its absence.
        /// </summary>
        public void AddSocketMove()
        {
            this._playersMoveSocket = this.gameObject.AddComponent<PlayersMoveSocket>();
        }

        public void UpdateMovePlayer(string key, bool t)
        {
            if (!this._playersMoveSocket)
            {
                return;
            }

            this._playersMoveSocket.UpdateKey(key, t);
        }

        public bool GetKeyPlayers(string key)
        {
            return this._playersMoveSocket.GetStatus(key);
        }

        public void ResetDie()
        {
            this._showDie = false;
        }

        /// <summary>
        /// Applies only to players that have an "hp" stat. On the first call with hp at or below
        /// zero it runs MyAction.KietSuc and Hide, and once hp is back above zero it runs Show.
        /// While hp stays down and no cached skill "die_" + id exists any more, the latch is
        /// cleared, so the next call runs KietSuc again.
        /// </summary>
        public void KietSuc()
        {
            if (this.My.type != "player") return;
            if (!My.info.chiso.ContainsKey("hp"))
            {
                return;
            }
            if (Cover.Int(this.My.info.chiso["hp"])<=0 && !this._showDie)
            {
                this._showDie = true;
                MyAction.KietSuc(this.My.id);
                this.Hide();
            }
            else if (Cover.Int(this.My.info.chiso["hp"])>0 && this._showDie)
            {
                this._showDie = false;
                this.Show();
            }
            else if (this._showDie)
            {
                if (!SkillCaching.ExistId("die_"+this.My.id))
                {
                    this._showDie = false;
                }
            }
        }

        public int GetLayer()
        {
            return this.My.PlayerID;
        }

        public virtual int GetLayerByName(string msg)
        {
            return 0;
        }

        /// <summary>
        /// SetX, SetY, SetXY, AddX and AddY each write the transform and copy the result into
        /// My.pos, so later movement targets start from where the object really is. Each also
        /// refreshes caiBong.
        /// </summary>
        public void SetX(float x)
        {
            Vector3 pos = this.gameObject.transform.position;
            pos.x = x;
            this.gameObject.transform.position = pos;
            UpdateCaiBong();
            this.My.pos.x = x;
        }

        public void SetY(float y)
        {
            Vector3 pos = this.gameObject.transform.position;
            pos.y = y;
            this.gameObject.transform.position = pos;
            UpdateCaiBong();
            this.My.pos.y = y;
        }

        public void SetXY(float x, float y)
        {
            Vector3 pos = this.gameObject.transform.position;
            pos.x = x;
            pos.y = y;
            this.transform.position = pos;
            this.My.pos.x = x;
            this.My.pos.y = y;
            UpdateCaiBong();
        }

        /// <summary>
        /// Snaps y to GetYDat only while the collider touches MapDat.
        /// </summary>
        public void SetNamDat()
        {
            if (this.CheckChamDatz())
            {
                float y = this.GetYDat();
                this.SetY(y);
            }
        }

        public void AddX(float x)
        {
            Vector3 pos = this.gameObject.transform.position;
            pos.x += x;
            this.transform.position = pos;
            UpdateCaiBong();
            this.My.pos.x = pos.x;
        }

        public void AddY(float y)
        {
            Vector3 pos = this.gameObject.transform.position;
            pos.y += y;
            this.gameObject.transform.position = pos;
            UpdateCaiBong();
            this.My.pos.y = pos.y;
        }

        /// <summary>
        /// Any earlier "Chat" child of canvasGame is destroyed first, so each new message replaces
        /// the previous bubble.
        /// </summary>
        public void Chat(string msg)
        {
            GameObject bubbleChat = this.canvasGame.transform.Find("Chat")?.gameObject;
            if (bubbleChat!=null)
            {
                Destroy(bubbleChat);
            }

            GameObject obj = new GameObject("Chat") { transform = { parent = this.canvasGame.transform } };
            obj.AddComponent<ChatController>().Create(msg, this, this.namePlayer.gameObject);
            this.IsChat=true;
        }

        /// <summary>
        /// Runs only when no caiBong is assigned. It instantiates "res/clone/caibong" from
        /// Resources, names the copy after this object, reparents it under the object that CallUI
        /// finds by the name "caibong", shows it and binds it to this entity.
        /// </summary>
        private void CreateCaiBong()
        {
            if (this.caiBong == null)
            {
                GameObject parentCaiBong = CallUI.FindObjectByName("caibong");
                GameObject obj = Object.Instantiate(Resources.Load<GameObject>("res/clone/caibong"), this.transform);
                obj.name = this.gameObject.name + "_CaiBong";
                obj.transform.parent = parentCaiBong.transform;
                this.caiBong = obj.GetComponent<CaiBongController>();
                caiBong.Show();

                this.caiBong.UpdateMy(this);
            }
        }

        public void CallUpdateName()
        {
            UpdateName();
        }

        /// <summary>
        /// Uses clan.icon only when it is a valid index into Clan.IconCost; other values leave the
        /// icon hidden. The graphic reloads only when the icon name differs from the last one
        /// loaded, and any earlier AnimationScript is removed first so two animations never drive
        /// the same Image. A sheet value of 1 or less gives a static sprite. Otherwise the clip
        /// icon + "_clanUI" is reused if DrawUI already has it, or built from the texture strip.
        /// The icon is reactivated at the end, after any awaits.
        /// </summary>
        private async void LoadIconClan()
        {
            if (this.My.info.clan.icon >= 0 && this.My.info.clan.icon < Clan.IconCost.Count)
            {
                ClassIconCost iC = Clan.IconCost[(int)this.My.info.clan.icon];
                string icon = iC.icon;
                if (this._oldIcon == "null" || icon != this._oldIcon)
                {
                    AnimationScript oldA = this.clanIcon.gameObject.GetComponent<AnimationScript>();
                    if (oldA)
                    {
                        Destroy(oldA);
                    }

                    this._oldIcon = icon;
                    if (iC.sheet <= 1)
                    {
                        this.clanIcon.sprite = await Script.Evtavel.Evtavel.GetSprite(icon);
                    }
                    else
                    {
                        AnimationScript a = this.clanIcon.gameObject.AddComponent<AnimationScript>();
                        a.UI();
                        string nameClip = icon + "_clanUI";
                        if (DrawUI.CheckClip(nameClip))
                        {
                            a.AddClip(nameClip);
                            a.Play(nameClip);
                        }
                        else
                        {
                            List<Sprite> list = DrawUI.CreateListSpriteY(
                                await Script.Evtavel.Evtavel.GetTexture(icon),
                                iC.sheet
                            );
                            // Each frame lasts 0.025 seconds, so an 8-sprite list gives a
                            // 0.2-second clip.
                            float time = list.Count * 0.025f;
                            a.CreateClip(nameClip, list, time, true);
                            a.Play(nameClip);
                        }
                    }
                }

                this.clanIcon.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// A clan.icon of -1 hides both clan widgets. Otherwise the clan name is shown, and the
        /// icon is placed left of it by half the text's preferred width plus 0.3 and hidden.
        /// LoadIconClan then starts without being awaited, so the icon appears once loading ends.
        /// The name colour comes from a four-entry table indexed by clan.role, so roles 0 to 3 are
        /// expected.
        /// </summary>
        private void UpdateNameWithPlayers()
        {
            Vector3 newPos = this.namePlayer.gameObject.transform.position;

            if (this.My.info.clan.icon != -1)
            {
                this.clanName.text = this.My.info.clan.name;
                this.clanName.gameObject.SetActive(true);
                Vector2 preclan = this.clanName.GetPreferredValues(this.My.info.clan.name);
                newPos.y += preclan.y / 2f + 0.1f;
                Vector3 posCI = this.clanName.gameObject.transform.position;
                Vector2 preczicon = this.clanName.GetPreferredValues();
                posCI.x = posCI.x - (preczicon.x / 2f + 0.3f);

                this.clanIcon.transform.position = posCI;

                this.clanIcon.gameObject.SetActive(false);
                this.LoadIconClan();
                string[] myColor = new[] { "#000000", "#0000FF", "#FF00FB", "#FF1400" };
                this.clanName.color = Cover.Color(myColor[this.My.info.clan.role]);
            }
            else
            {
                this.clanIcon.gameObject.SetActive(false);
                this.clanName.gameObject.SetActive(false);
            }

            newPos.y += 0.5f;
        }

        /// <summary>
        /// Needs the subclass's GetSizeOnlyTopAndPositon to return at least four values: x, y,
        /// width and height. The base version's empty list cannot meet this. The name is centred on
        /// x at y plus half the height plus 0.5, so y 2 and height 3 put it at 4.0.
        /// </summary>
        void UpdateName()
        {
            List<float> data = this.GetSizeOnlyTopAndPositon();
            float x = data[0];
            float y = data[1];
            float w = data[2];
            float h = data[3];
            this.namePlayer.text = this.My.name;
            // NPC and mob names go through Msg.Sub; other types show the raw name.
            if (this.My.type == "npc" || this.My.type == "mob")
            {
                this.namePlayer.text = Msg.Sub(this.My.name);
            }


            Vector3 pos = this.namePlayer.gameObject.transform.position;
            pos.y = y + (h / 2f) + 0.5f;
            pos.x = x;
            this.namePlayer.gameObject.transform.position = pos;
            this.backgroundNamePlayer.transform.position = pos;
            if (this.My.type == "player" || this.My.type == "mob" || this.My.type == "item" || this.My.type == "pet" )
            {
                huongDan.gameObject.SetActive(false);
                this.question.gameObject.SetActive(false);
            }

            if (this.My.type == "player")
            {
                UpdateNameWithPlayers(); 
            }
            else
            {
                if (this.iconInfo != null)
                {
                    this.iconInfo.SetActive(false);
                }

                if (this.clanIcon != null)
                {
                    this.clanIcon.gameObject.SetActive(false);
                }

                if (this.clanName != null)
                {
                    this.clanName.gameObject.SetActive(false);
                }
                
                if (this.pk != null)
                {
                    this.pk.gameObject.SetActive(false);
                }
            }

            // Only NPCs keep the name plate, sized to 1.5 times the text's preferred width and
            // 1.01 times its height; every other type hides it.
            if (this.My.type == "npc")
            {
                Vector2 prefer = this.namePlayer.GetPreferredValues(this.My.name);

                Vector2 old = this.backgroundNamePlayer.GetComponent<RectTransform>().sizeDelta;
                old.x = prefer.x * 1.5f;
                old.y = prefer.y * 1.01f;
                this.backgroundNamePlayer.GetComponent<RectTransform>().sizeDelta =
                    old;

               
                

                if (My.scripts["huongdan"] != null)
                {
                    this.UpdateTip();
                }
                else
                {
                    this.huongDan.gameObject.SetActive(false);
                }
            }
            else
            {
                this.backgroundNamePlayer.SetActive(false);
            }

            // Picks a base colour by type. For players, a target that MyAction.AllowAttack
            // approves from both pk values turns bold red. A group member other than the local
            // player turns bold pink, and since that check comes later it wins.
            string colorName = "#ffffff";
            if (this.My.type == "npc")
            {
                colorName = "#f3ff00";
            }

            if (this.My.type == "mob")
            {
                colorName = "#ff0000";
            }
            
            if (this.My.type == "pet")
            {
                colorName = "#0072ff";
            }

            Color myColor = new Color();

         
            this.namePlayer.fontStyle = FontStyles.Normal;
            if (this.My.type == "player" && Cache.My)
            {
                if (MyAction.AllowAttack(Cache.My.My.info.coban.co, this.My.info.coban.co))
                {
                    colorName = "#ff0000";
                    this.namePlayer.fontStyle = FontStyles.Bold;
                }

                if (GroupPlayers.Instance.HaveInGroup(this.My.id) && this.My.id!=Cache.Id)
                {
                    colorName = "#FF00DA";
                    this.namePlayer.fontStyle = FontStyles.Bold;
                }
            }

            ColorUtility.TryParseHtmlString(colorName, out myColor);
            this.namePlayer.color = myColor;

            // The HP bar is turned off for these types and for the local player. Mobs keep theirs,
            // and Update then shows it only while the mob is selected or before the UpdateBarHp
            // deadline.
            if (this.My.type == "player" || this.My.type == "npc" || this.My.id == Cache.Id ||
                this.My.type == "pet" ||
                this.My.type == "item")
            {
                this.blood.gameObject.SetActive(false);
            }

            if (this.My.type == "item")
            {
                namePlayer.gameObject.SetActive(false);
            }


            UpdatePostionList();
        }

        /// <summary>
        /// Copies My.pos into the transform and leaves z unchanged.
        /// </summary>
        public void UpdatePosFirst()
        {
            Vector3 pos = this.gameObject.transform.position;
            pos.x = this.My.pos.x;
            pos.y = this.My.pos.y;
            this.gameObject.transform.position = pos;
        }

        /// <summary>
        /// The base versions load nothing and report success; subclasses override them to build
        /// visuals.
        /// </summary>
        public virtual async Task<bool> LoadAsset()
        {
            return true;
        }

        public virtual async Task<bool> LoadAsset(Dictionary<string, string> obj)
        {
            return true;
        }

        public virtual void UpdateSizeCollider()
        {
        }

        public virtual void UpdateAction(string action)
        {
            this.My.action.action = action;
        }

        /// <summary>
        /// Records the facing, then sets canvasGame's x scale to -1 only when this object's x scale
        /// is exactly -1, and to 1 otherwise. canvasGame's y and z scale are kept.
        /// </summary>
        public virtual void UpdateMove(string move)
        {
            this.My.action.move = move;
            Vector3 oldScaleModel = this.transform.localScale;
            Vector3 newScale = this.canvasGame.transform.localScale;
            newScale.x = oldScaleModel.x == -1 ? -1 : 1;
            this.canvasGame.transform.localScale = newScale;
        }

        public virtual void QuayGoc(float z)
        {
        }

        /// <summary>
        /// The base version finishes at once with true, so callers can await it for any entity.
        /// </summary>
        public virtual Task<bool> QuayGocAnimation(float z, float time = 1f)
        {
            TaskCompletionSource<bool> ret = new TaskCompletionSource<bool>();
            ret.SetResult(true);
            return ret.Task;
        }

        public virtual Vector2 GetSize()
        {
            return this.GetSizeOnly();
        }

        public virtual Pos GetPos(string path)
        {
            Pos pos = new Pos();

            return pos;
        }

        public virtual Vector2 GetSizeOnly()
        {
            return new Vector2(0, 0);
        }

        public virtual Vector2 GetSizeOnlyPos()
        {
            return new Vector2(0, 0);
        }

        public virtual Vector2 GetSizeOnlyTop()
        {
            return new Vector2(0, 0);
        }

        public virtual List<float> GetSizeOnlyTopAndPositon()
        {
            return new List<float>();
        }

        public virtual void UpdateSortLayer(int n)
        {
        }

        /// <summary>
        /// Refreshes the question marker, pk marker and KietSuc state, then places listUI above the
        /// name by half its own height plus 0.25. A list 1 unit tall therefore sits 0.75 above the
        /// name. UpdateMy, UpdateName and Update every 0.3 seconds call this.
        /// </summary>
        private void UpdatePostionList()
        {
            this.UpdateQuestion();
            this.UpdateCo();
            this.KietSuc();
            Vector3 posri = this.namePlayer.transform.position;
            posri.y += (this.listUI.rect.height / 2f + 0.25f);
            this.listUI.transform.position = posri;
        }

        /// <summary>
        /// Applies only to players. A pk value of 0 or less hides the marker. A new value rebinds
        /// the animator, so it restarts before the "id" parameter is set.
        /// </summary>
        private void UpdateCo()
        {
            if (this.My.type != "player")
            {
                return;
            }

            if (My.info.coban.co <= 0)
            {
                this.pk.gameObject.SetActive(false);
                return;
            }

            this.pk.gameObject.SetActive(true);
            if (this.oldCo != this.My.info.coban.co)
            {
                this.pk.Rebind();
                this.oldCo = this.My.info.coban.co;
            }

            this.pk.SetInteger("id", this.My.info.coban.co);
        }

        /// <summary>
        /// The question marker is evaluated only for NPCs.
        /// </summary>
        private void UpdateQuestion()
        {
            if (this.My.type != "npc")
            {
                return;
            }

            this.UpdateNhiemVu();
        }

        protected virtual void UpdateFrame()
        {
        }

        /// <summary>
        /// Does nothing until UpdateMy has finished, or while the "LoadingUI" screen is up.
        /// </summary>
        private void Update()
        {
            if (!this._loadDone)
            {
                print("chưa load xong" + this.My.id);
                return;
            }

            if (CallUI.UI("LoadingUI"))
            {
                return;
            }

            this._time += Time.deltaTime;
            if (this._time >= 0.3f)
            {
                this._time = 0;
                this.UpdatePostionList();
            }

            this.ClickSprite();
            this.MoveSprite();
            this.UpdateFrame();
            // The click marker, and for players the info icon, show only while Cache.ClickId names
            // this entity.
            if (Cache.ClickId == null || Cache.ClickId != this.My.id)
            {
                this.clickIcon.SetActive(false);
                if (this.My.type == "player")
                {
                    this.iconInfo.SetActive(false);
                }
            }
            else
            {
                this.clickIcon.SetActive(true);
                if (this.My.type == "player")
                {
                    this.iconInfo.SetActive(true);
                }
            }

            // Shows caiBong again every frame if something deactivated it; this assumes
            // CreateCaiBong has already run.
            if (!caiBong.gameObject.activeSelf)
            {
                caiBong.Show();
            }

            // A mob's bar and name show while it is selected, or until the UpdateBarHp deadline
            // passes.
            if (this.My.type == "mob")
            {
                if (Cache.ClickId == this.My.id || _timeUpdateBar >= Function.DateNow())
                {
                    this.blood.gameObject.SetActive(true);
                    this.namePlayer.gameObject.SetActive(true);
                }
                else
                {
                    this.blood.gameObject.SetActive(false);
                    this.namePlayer.gameObject.SetActive(false);
                }
            }

            // On a sea map, each player gets the "thuyenbuom" effect once per visit; a non-sea map
            // clears the flag.
            if (this.My.type == "player")
            {
                if (Cache.IndexMap != -1)
                {
                    if (Cache.Map[Cache.IndexMap].sea && !this._createThuyen)
                    {
                        this._createThuyen = true;
                        SkillCollider.Add(this.My.id, "thuyenbuom", "thuyenbuom",
                            "thuyen_" + this.My.id);
                    }
                    else if (!Cache.Map[Cache.IndexMap].sea && this._createThuyen)
                    {
                        this._createThuyen = false;
                    }
                }
            }

            this.UpdateEffectPlayers();
        }


        /// <summary>
        /// Snaps a non-player entity onto a ListDat piece once. Players return at once, as does any
        /// call while the loading screen is up. Both cases leave _namDat false, so MoveSprite tries
        /// again next frame.
        /// </summary>
        public async void NamDat()
        {
            if (this.My.type == "player")
            {
                return;
            }

            if (Cache.UI["LoadingUI"])
            {
                return;
            }

            this._namDat = true;

            Vector3 posuser = this.gameObject.transform.position;
            int ds = -1;

            // Accepts pieces within 2 units horizontally and not above the entity. The loop keeps
            // the last matching index, not the nearest one.
            for (int i = 0; i < CacheGameObject.ListDat.Count; i++)
            {
                Vector3 pos = CacheGameObject.ListDat[i].transform.position;
                if (!(pos.x > posuser.x + 2f) && !(pos.x < posuser.x - 2f) && !(pos.y > posuser.y))
                {
                    ds = i;
                }
            }

            if (ds != -1)
            {
                float plus = 0;
                Vector3 pos = CacheGameObject.ListDat[ds].transform.position;
                Vector3 size = (Vector3)this.GetSizeOnly();
                // For img "object" the height is piece y + 0.5, plus 0.5 for NPCs. Otherwise half
                // the entity height is also added, plus 0.5 for NPCs or 0.2 for items. A piece at
                // y 1 under a 2-unit-tall item gives 1 + 0.5 + 1 + 0.2 = 2.7.
                if (this.My.img == "object")
                {
                    plus = 0f;
                    if (this.My.type == "npc")
                    {
                        plus = 0.5f;
                    }

                    posuser.y = pos.y + 0.5f + plus;
                }
                else
                {
                    plus = 0f;
                    if (this.My.type == "npc")
                    {
                        plus = 0.5f;
                    }

                    if (this.My.type == "item")
                    {
                        plus = 0.2f;
                    }

                    posuser.y = pos.y + 0.5f + (size.y / 2f) + plus;
                }

                this.gameObject.transform.position = posuser;
                this.UpdateCaiBong();
                this.My.pos.y = posuser.y;
                
            }
            // Items then bob 0.5 up and back forever, and DOKill first stops any earlier tween on
            // the transform. This runs even when no piece was found, around the current height.
            if (this.My.type == "item")
            {
                this.gameObject.transform.DOKill();
                this.gameObject.transform.DOMoveY(posuser.y+0.5f, 0.5f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
            }
        }

        void CheckVaCham()
        {
            if (!Cache.My)
            {
                return;
            }

            Cache.My.myCollider.IsTouching(this.myCollider);
        }

        /// <summary>
        /// True only when this collider and CacheGameObject.MapDat both exist and touch.
        /// </summary>
        public bool CheckChamDatz()
        {
            if (!this.myCollider)
            {
                return false;
            }

            if (!CacheGameObject.MapDat)
            {
                return false;
            }

            if (this.myCollider.IsTouching(CacheGameObject.MapDat))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first ListDat piece that is not above the entity and touches
        /// its collider. It returns -1 when none does or the list is empty.
        /// </summary>
        protected short CheckChamDat()
        {
            if (CacheGameObject.ListDat.Count <= 0)
            {
                return -1;
            }

            Vector3 playerCurrentPos = this.gameObject.transform.position;
            for (short i = 0; i < CacheGameObject.ListDat.Count; i++)
            {
                if (CacheGameObject.ListDat[i].transform.position.y > playerCurrentPos.y)
                {
                    continue;
                }

                if (CacheGameObject.ListDat[i].IsTouching(this.myCollider))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gives the standing height over the ListDat piece nearest by distance; the first piece
        /// seeds the search. The height is piece y + 0.5, plus half the entity height for img
        /// "only", so a piece at 3 with height 1.6 gives 4.3. An empty list returns 0.
        /// </summary>
        public float GetYDat()
        {
            float posy = 0;
            float x = 0;
            int id = -1;
            for (int i = 0; i < CacheGameObject.ListDat.Count; i++)
            {
                float kc = Vector2.Distance(this.gameObject.transform.position,
                    CacheGameObject.ListDat[i].transform.position);
                if (i == 0 || x > kc)
                {
                    x = kc;
                    id = i;
                }
            }

            if (id != -1)
            {
                Vector3 cPos = CacheGameObject.ListDat[id].gameObject.transform.position;
                Vector2 v2Size = this.GetSizeOnly();
                posy = cPos.y + 0.5f;
                if (this.My.img == "only")
                {
                    posy = cPos.y + 0.5f + v2Size.y / 2f;
                }
            }

            return posy;
        }

        /// <summary>
        /// Uses the same height rule for a given index and stores the result in _yDat and _idDat
        /// for RoiTuDoEvent to land on. An index past the list leaves both unchanged.
        /// </summary>
        void GetYDat(short id)
        {
            if (CacheGameObject.ListDat.Count <= id)
            {
                return;
            }

            Vector3 cPos = CacheGameObject.ListDat[id].gameObject.transform.position;
            Vector2 v2Size = this.GetSizeOnly();
            this._yDat = cPos.y + 0.5f;
            if (this.My.img == "only")
            {
                this._yDat = cPos.y + 0.5f + v2Size.y / 2f;
            }

            this._idDat = id;
        }


        /// <summary>
        /// Caches the Collider2D that the ListDat, block and click checks use, so it must run
        /// before them.
        /// </summary>
        private void RunPromise()
        {
            this.myCollider = this.gameObject.GetComponent<Collider2D>();
        }

        /// <summary>
        /// A request is used up before the height and MapBlockUp checks run. A jump refused because
        /// it would reach within 2 units of Cache.MapSize.MaxY, or because the collider touches
        /// MapBlockUp, still costs one. An accepted jump tweens y up by GetJump() over 0.7 seconds
        /// and clears any fall in progress.
        /// </summary>
        void JumUpNow()
        {
            if (this.Jump == 0)
            {
                return;
            }

            if (!Check.BeMoved(this))
            {
                this.Jump = 0;
                return;
            }

            if (this.jumUp)
            {
                return;
            }

            this.Jump--;
            float yNhay = this.gameObject.transform.position.y + this.GetJump();
            // kiểm tra cao quá hay chưa
            if (yNhay > Cache.MapSize.MaxY - 2f)
            {
                return;
            }
            // nếu có bloc thì ko cho nhảy lên
            if (CacheGameObject.MapBlockUp)
            {
                if (this.myCollider.IsTouching(CacheGameObject.MapBlockUp))
                {
                    return;
                }
            }

            this.jumUp = true;
            this._timeRoiTuDo = 0;
            this.roiTuDo = false;
            Script.Main.Skill.AddOnly("nhaylen", "nhaylen", this.My.id);
            this.UpdateAction("nhay");
            // On each tween step, the jump is cancelled into a fall if camDiChuyen is set or the
            // collider touches MapBlockUp. Killing the tween this way does not complete it, so
            // OnComplete is skipped, and the flags are set here instead.
            this.gameObject.transform.DOMoveY(yNhay, 0.7f).SetEase(Ease.OutQuad).OnUpdate(() =>
            {
                if (!this.camDiChuyen)
                {
                    this.UpdateAction("nhay");
                }
                else
                {
                    this.gameObject.transform.DOKill();
                    this.jumUp = false;
                    this.roiTuDo = true;
                }

                if (CacheGameObject.MapBlockUp)
                {
                    if (this.myCollider.IsTouching(CacheGameObject.MapBlockUp))
                    {
                        this.gameObject.transform.DOKill();
                        this.jumUp = false;
                        this.roiTuDo = true;
                    }
                }
            }).OnComplete(async () =>
            {
                // At the top, the action becomes "roi", and falling starts after a 0.1-second
                // pause.
                this.jumUp = false;
                if (!this.camDiChuyen)
                {
                    this.UpdateAction("roi");
                }

                await Function.SetTimeOut(0.1f);
                this.roiTuDo = true;
            });
        }

        /// <summary>
        /// Applies a fall step only when falling is on, no jump is running and camDiChuyen is off.
        /// The step grows with time spent falling: speed is 3 × _timeRoiTuDo × 9.8. With
        /// 0.02-second frames the timer is 0.02 after one frame, giving a step of about 0.012. A
        /// negative timer restarts at 1.
        /// </summary>
        void RoiTuDoEvent()
        {
            if (!this.roiTuDo || this.jumUp)
            {
                return;
            }

            if (camDiChuyen)
            {
                return;
            }

            // Over a ListDat piece, the landing height is fetched and the fall is clamped to it.
            // Reaching that height clears the fall state and sets "dungyen".
            short a = this.CheckChamDat();
            if (a >= 0)
            {
                this.GetYDat(a);
                this.UpdateAction("roi");
                this._timeRoiTuDo = this._timeRoiTuDo < 0 ? 1f : this._timeRoiTuDo;
                this._timeRoiTuDo += Time.deltaTime;
                float g2 = 3f * this._timeRoiTuDo;
                // Đặt vị trí nv
                Vector3 playerCurrentPos = this.gameObject.transform.position;

                playerCurrentPos.y -= g2 * 9.8f * Time.deltaTime;


                if (this._idDat != -1 && playerCurrentPos.y <= this._yDat)
                {
                    this._timeRoiTuDo = 0;
                    this.roiTuDo = false;
                    this._idDat = -1;
                    playerCurrentPos.y = this._yDat;
                    this._yDat = 0;
                }

                this.gameObject.transform.position = playerCurrentPos;
                if (this._idDat == -1)
                {
                    this.UpdateAction("dungyen");
                }
            }
            else
            {
                // With no piece below, the entity keeps falling. If Check.BeEffected(My.eff) holds
                // instead, only the "roi" action is set and the entity stays where it is.
                if (Check.BeEffected(My.eff)) 
                {
                    this.UpdateAction("roi");
                    return;
                }

                this.UpdateAction("roi");
                this._timeRoiTuDo = this._timeRoiTuDo < 0 ? 1f : this._timeRoiTuDo;
                this._timeRoiTuDo += Time.deltaTime;
                float g2 = 3f * this._timeRoiTuDo;
                // Đặt vị trí nv
                Vector3 playerCurrentPos = this.gameObject.transform.position;

                playerCurrentPos.y -= g2 * 9.8f * Time.deltaTime;
                this.gameObject.transform.position = playerCurrentPos;
            }

            // kiểm tra nếu rơi xuống đáy map
            if (this.gameObject.transform.position.y < Cache.MapSize.MinY)
            {
                // Dropping below the map's MinY moves the entity to MaxY.
                Vector3 posFix = this.gameObject.transform.position;
                posFix.y = Cache.MapSize.MaxY;
                this.gameObject.transform.position = posFix;
            }
        }

        /// <summary>
        /// Players, and the local entity, whose type is forced to "player", hand movement to
        /// PlayersMoveSocket and stop here. Other entities first settle through NamDat, and items
        /// stop after that. The rest fall, jump and then walk toward My.pos.x.
        /// </summary>
        void MoveSprite()
        {
            this.UpdatePet();
            if (this.My.type == "player" || this.My.id == Cache.Id)
            {
                this.My.type = "player";
                this._playersMoveSocket.MoveNow();
                return;
            }

            if (this._loadDone && !this._namDat)
            {
                this.NamDat();
            }

            if (this.My.type == "item")
            {
                this.CheckVaCham();
                return;
            }

            if (this._loadDone)
            {
                RoiTuDoEvent();
            }

            if (!Check.BeMoved(this))
            {
                return;
            }

            this.JumUpNow();
            // TH di chuyển mà bị kẹt thì dịch chuyển luôn nhân vật tới vị trí cần đi
            Vector3 currentPos = this.gameObject.transform.position; //Vị trí hiện tại của nhân vật
            float d = this.My.pos.x;
            float y = this.My.pos.y;
            Vector2 posose = new Vector2(d, y);
            Vector2 s2 = new Vector2(currentPos.x, currentPos.y);
            // When the target is more than 10 units away and no jump is running, the entity is put
            // at the target y and 0.5 short of the target x on the side it came from. Moving from
            // x 0 toward x 20 puts it at 19.5.
            if (Vector2.Distance(posose, s2) > 10 && this.My.type == "player" && !this.jumUp)
            {
                Vector3 newPos =
                    this.gameObject.transform.position; // vị trí dự định dịch chuyển tới, ban đầu coi bằng vị trí hiện tại
                if (newPos.x < d)
                {
                    d -= 0.5f;
                }

                if (newPos.x > d)
                {
                    d += 0.5f;
                }

                newPos.x = d;
                newPos.y = y;
                this.transform.position = newPos;
                this.roiTuDo = false;
                this.jumUp = false;
                if (this.CheckChamDatz())
                {
                    this.UpdateAction("dungyen");
                }
                else
                {
                    this.UpdateAction("roi");
                }

                Script.Main.Skill.AddOnly("dcttdata", "dctt", this.My.id);
                return;
            }

            // x advances toward the target by _speed × frame time and is clamped on overshoot.
            // Speed 4 with 0.02-second frames moves it 0.08 per frame. Starting to walk while no
            // piece is touched turns falling on.
            if (d != currentPos.x)
            {
                float animationResponse = this._speed * Time.deltaTime;
                // bắt đầu di chuyển nhân vật
                if (currentPos.x < d || currentPos.x > d)
                {
                    if (!this.roiTuDo && !this.jumUp)
                    {
                        if (this.CheckChamDat() == -1)
                        {
                            this.roiTuDo = true;
                        }
                        else
                        {
                            this._timeRoiTuDo = 0;
                        }
                    }

                    string acr = "move";
                    if (currentPos.x < d) // player right move
                    {
                        /* Handle player move */
                        currentPos.x += animationResponse; // smooth move player from point A to B
                        // On arrival, touching a piece gives "dungyen"; otherwise falling starts.
                        if (currentPos.x > d) // if player move out of point B -> handle point B
                        {
                            currentPos.x = d;
                            if (this.CheckChamDat() != -1)
                            {
                                acr = "dungyen";
                            }
                            else
                            {
                                acr = "roi";
                                this.roiTuDo = true;
                                this._timeRoiTuDo = 0; // reset time rơi tự do
                            }
                        }

                        /* Call player Animation Flip Event */
                        this.UpdateMove("right");

                        this.gameObject.transform.position = currentPos;
                    }
                    else if (currentPos.x > d)
                    {
                        currentPos.x -= animationResponse;
                        if (currentPos.x < d)
                        {
                            currentPos.x = d;
                            if (this.CheckChamDat() != -1)
                            {
                                acr = "dungyen";
                                this.roiTuDo = true;
                                this._timeRoiTuDo = 0; // reset time rơi tự do
                            }
                            else
                            {
                                acr = "roi";
                            }
                        }

                        this.UpdateMove("left");

                        this.gameObject.transform.position = currentPos;
                    }

                    // Action priority after the step: falling gives "roi", a running jump gives
                    // "nhay", and not touching MapDat also gives "nhay".
                    if (this.roiTuDo)
                    {
                        acr = "roi";
                    }
                    else if (this.jumUp)
                    {
                        acr = "nhay";
                    }
                    else if (!this.CheckChamDatz() || this.jumUp)
                    {
                        acr = "nhay";
                    }
                    else if (!this.CheckChamDatz() || this.roiTuDo)
                    {
                        acr = "roi";
                    }

                    this.UpdateAction(acr);
                }
            }
        }

        /// <summary>
        /// Each NPC gets an AutoChatNPC set up with My.scripts, once per component.
        /// </summary>
        void CreateNewSprite()
        {
            if (!this._firstCreateNewUsers)
            {
                return;
            }

            this._firstCreateNewUsers = false;
            if (this.My.type == "npc")
            {
                this.gameObject.AddComponent<AutoChatNPC>().SetUp(this.My.scripts);
            }
        }

        public float X()
        {
            return this.gameObject.transform.position.x;
        }

        public float Y()
        {
            return this.gameObject.transform.position.y;
        }

        /// <summary>
        /// Empties the pet equip slot when the equipped entry cannot be resolved.
        /// </summary>
        void XoaThuCung()
        {
            My.trangbi["pet"] = "";
        }

        /// <summary>
        /// Runs every frame from MoveSprite. When a pet id is equipped and no pet exists, the id is
        /// looked up in ruong.data and then the item definition through Cache.GetItem; a miss at
        /// either step empties the slot. The pet is a new record "pet_" + owner id at the owner's
        /// position, with speed 400, img "only" and type "pet". It is named from the entry's
        /// "rename", or else the item name through Msg.Sub, and created through
        /// CallUI.CreatePlayer.
        /// </summary>
        void UpdatePet()
        {
            if (My.trangbi.ContainsKey("pet") && this._pet == null && My.trangbi["pet"] != null && My.trangbi["pet"].ToString().Length >= 1)
            {
                string _myPet = My.trangbi["pet"].ToString();
                    
                JObject p = My.ruong.data.Find(x => x["id"].ToString()== _myPet);
                if (p == null)
                {
                    XoaThuCung();
                    return;
                }

                JObject ba6 = Cache.GetItem(Cover.String(p["item"]));

                if (ba6 == null)
                {
                    XoaThuCung();
                    return;
                }

                Script.Evtavel.JSON.UsersClass my = new Script.Evtavel.JSON.UsersClass();
                my.scripts = ba6["data"].ToObject<JObject>();
                my.id = "pet_"+My.id;
                my.pos.x = My.pos.x;
                my.pos.y = My.pos.y;
                int speed = 400;
                byte fly = 0;
                // The script's "fly" value, 0 when absent, goes to the pet's PlayerAnimation
                // together with its owner.
                var script = Cover.JObject(my.scripts["script"]);
                
                if (script["fly"]!=null)
                {
                    fly = script["fly"].ToObject<byte>();
                }
                
                
                string name= Msg.Sub(Cover.String(ba6["name"]));
                if (p["rename"]!=null)
                {
                    name = p["rename"].ToString();
                }
                    
                my.info.chiso["speed"] = speed;
                my.name = name;
                my.info.coban.nameChuNhan = My.name;
                my.img = "only";
                my.type = "pet";
                my.action.action = "dungyen";
                my.action.move = "left";

                this._pet = CallUI.CreatePlayer(my);
                PlayerAnimation petAni = this._pet.GetComponent<PlayerAnimation>();
                petAni.ChuNhan = this;
                petAni.Fly = fly;
                petAni.IsPet = true;
                _idPet = _myPet;
            }
            else if (this._pet != null && _idPet!=My.trangbi["pet"]?.ToString())
            {
                // A changed equip id destroys the pet, and the first branch creates the new one on
                // a later frame.
                Destroy(this._pet.gameObject);
                Destroy(this._pet);
                this._pet = null;
                _idPet = "";
            }
            else if (My.trangbi.ContainsKey("pet")  && this._pet && My.trangbi["pet"] != null && My.trangbi["pet"].ToString().Length<=0)
            {
                // An emptied slot also destroys the pet.
                Destroy(this._pet.gameObject);
                Destroy(this._pet);
                _idPet = "";
                this._pet = null;
            }
        }


        /// <summary>
        /// Starts a fall; for players, the move socket is told as well.
        /// </summary>
        public void UpdateStateRoiTuDo()
        {
            this.roiTuDo = true;
            if (My.type == "player")
            {
                this._playersMoveSocket.UpdateRoiTuDo(true);
            }
        }


        /// <summary>
        /// Finds a ruong entry by id. Unless type is "all", the entry's "active" field must equal
        /// type, which defaults to "hanhtrang"; otherwise it returns null.
        /// </summary>
        public JObject GetItem(string id, string type = "hanhtrang")
        {
            JObject item = this.My.ruong.data.Find(x => x["id"].ToString() == id);
            if (item == null)
            {
                return null;
            }

            if (type != "all")
            {
                if (Cover.String(item["active"]) != type)
                {
                    return null;
                }
            }

            return item;
        }

        /// <summary>
        /// Every entity tests each left-button press against its own collider, in world space from
        /// the main camera. A hit on anything other than the local player that is not already
        /// selected goes to MenuPlayerMmo.SetIdClick.
        /// </summary>
        void ClickSprite()
        {
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                Vector3 mousePos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 masd = new Vector2(mousePos.x, mousePos.y);
                if (this.myCollider.OverlapPoint(masd))
                {
                    if (this.My.id != Cache.Id &&
                        this.My.id != Cache.ClickId)

                    {
                        MenuPlayerMmo.SetIdClick = this.My.id;
                    }
                }
            }
        }

        /// <summary>
        /// Missing stats are written back into chiso with defaults of 400 and 280, then each is
        /// divided by 100 into _speed and _jumpSpeed.
        /// </summary>
        public void UpdateSpeed()
        {
            if (!My.info.chiso.ContainsKey("speed"))
            {
                this.My.info.chiso["speed"] = 400;
            }
            if (!My.info.chiso.ContainsKey("nhaylen"))
            {
                this.My.info.chiso["nhaylen"] = 280;
            }

            float speed = Cover.Float(this.My.info.chiso["speed"]);
            this._speed = speed / 100f;
            float nhaylen = Cover.Float(this.My.info.chiso["nhaylen"]);
            this._jumpSpeed = (nhaylen) / 100f;
        }

        public float GetSpeed()
        {
            return this._speed;
        }

        public float GetJump()
        {
            return this._jumpSpeed;
        }

        /// <summary>
        /// Rb is fetched in Awake, so it is set before Start runs.
        /// </summary>
        void Awake()
        {
            Rb = this.gameObject.GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Checks for contact with the map's MapBlock. ColliderY does the same with MapBlockUp, and
        /// both return false when the block is missing.
        /// </summary>
        public bool ColliderX()
        {
            if (CacheGameObject.MapBlock && CacheGameObject.MapBlock.IsTouching(this.myCollider))
            {
                return true;
            }

            return false;
        }

        public bool ColliderY()
        {
            if (CacheGameObject.MapBlockUp && this.myCollider.IsTouching(CacheGameObject.MapBlockUp))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when the object is mirrored, with an x scale below zero.
        /// </summary>
        public bool ScaleRight()
        {
            return this.transform.localScale.x < 0;
        }

        /// <summary>
        /// For each effect array in My.eff, element 4 indexes Cache.Skill and element 1 indexes
        /// that skill's "buff" list. The buff's seventh entry must hold at least four values, where
        /// [2] is the effect name and [3] the user key; entries failing any check are skipped. An
        /// effect with id name_user_entityId is added through SkillCollider only when SkillCaching
        /// has none. n counts only accepted entries and is passed as a string.
        /// </summary>
        void UpdateEffectPlayers()
        {
            short n = 0;
            foreach (JArray effkey in this.My.eff)
            {
                if (effkey == null)
                {
                    continue;
                }

                if (effkey.Count <= 0)
                {
                    continue;
                }

                short id = effkey[4].ToObject<short>();
                if (id > Cache.Skill.Count - 1)
                {
                    continue;
                }

                JObject skHas = Cache.Skill[id];

                if (skHas["buff"] == null)
                {
                    continue;
                }

                JArray arrBuff = skHas["buff"].ToObject<JArray>();

                short idBuff = effkey[1].ToObject<short>();
                if (idBuff > arrBuff.Count - 1)
                {
                    continue;
                }

                JArray buffOfEffect = arrBuff[idBuff].ToObject<JArray>();
                if (buffOfEffect.Count < 7)
                {
                    continue;
                }

                JArray effi = buffOfEffect[6].ToObject<JArray>();
                if (effi.Count < 4)
                {
                    continue;
                }

                string effectName = effi[2].ToString();
                string isUser = effi[3].ToString();

                string idSprite = effectName + "_" + isUser + "_" + this.My.id;

                if (!SkillCaching.ExistId(idSprite))
                {
                    SkillCollider.Add(this.My.id, effectName, isUser, idSprite, n.ToString());
                }

                n++;
            }
        }
    }
}
