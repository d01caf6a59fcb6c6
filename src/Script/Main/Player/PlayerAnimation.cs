/*
 * Drives a sprite character's body: it builds animation clips from a downloaded texture, switches
 * clips by action name, faces the body left or right, and reports size and position from the
 * body's renderer. LoadAsset must finish before UpdateAction is useful, since it sets the clip
 * name prefix and registers clips on the AnimationScript that Awake adds to Body. Clip creation is
 * skipped when DrawUI.CheckClip already reports the name, so a sheet cut once is reused by name.
 * When IsPet is set, UpdateFrame makes the object trail its ChuNhan, walking when Fly is 0 and
 * flying otherwise, and it writes each new position back into My.pos.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cinemachine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using UnityEngine;

namespace Script.Main.Player
{
    public class PlayerAnimation : PlayerBase
    {
        [SerializeField] private GameObject Body;
        [NonSerialized] private AnimationScript _run;

        //Reset bool + int
        [SerializeField] SpriteRenderer spriteRenderer;
        /// <summary>
        /// Prefix of every clip name: UpdateAction plays prefix + "_" + action, so this must match
        /// the names LoadAsset registers.
        /// </summary>
        [NonSerialized] private string srcNameAnimation = "";
        private string _oldAction = "";
        /// <summary>
        /// Sorting order captured on the first UpdateSortLayer call; _oldBoolLayer marks that it
        /// has been captured.
        /// </summary>
        private int _oldShortLayer;
        private bool _oldBoolLayer;

        //Set nếu là thú cưng
        [NonSerialized] public PlayerBase ChuNhan;
        /// <summary>
        /// 0 selects the walking pet routine, and any other value selects the flying one.
        /// </summary>
        [NonSerialized] public byte Fly = 0;
        [NonSerialized] public bool IsPet;

        //Thú cưng chạy đi chạy lại
        private long _timeDiChuyen;
        /// <summary>
        /// _timeDiChuyen is the Function.DateLocal time after which an idle pet may choose a new
        /// wander target; _targetX and _targetY hold the flying pet's current target.
        /// </summary>
        private float _targetX;
        private float _targetY;

        void Awake()
        {
            int layerOrder = SortingLayer.NameToID("NhanVat");
            int layerInOrder = 0;
            // NPCs sort at -10 and all other characters at -5 within the "NhanVat" layer, so other
            // characters draw in front of NPCs where they overlap.
            if (My.type == "npc")
            {
                layerInOrder = -10;
            }
            else
            {
                layerInOrder = -5;
            }

            // The serialized renderer is replaced by Body's own, so every size and sorting call
            // acts on the body sprite.
            spriteRenderer = Body.GetComponent<SpriteRenderer>();
            spriteRenderer.sortingLayerID = layerOrder;
            spriteRenderer.sortingOrder = layerInOrder;
            Body.transform.localPosition = new Vector3(0, 0, 0);
            _run = Body.AddComponent<AnimationScript>();
        }


        public override void QuayGoc(float z)
        {
            Body.transform.localEulerAngles = new Vector3(0, 0, z);
        }

        public override void Hide()
        {
            base.Hide();
            Body.SetActive(false);
        }

        public override void Show()
        {
            base.Show();
            Body.SetActive(true);
        }

        public override async Task<bool> LoadAsset()
        {
            // num, src, scale and action are read before a path is chosen, so the script object
            // needs all four even when json is given; time defaults to 0.3 when absent.
            var scripts = My.scripts["script"].ToObject<JObject>();
            var num = scripts["num"].ToObject<ushort>();
            var src = scripts["src"].ToObject<string>();
            var xScale = scripts["scale"].ToObject<List<float>>()[0];
            var yScale = scripts["scale"].ToObject<List<float>>()[1];
            spriteRenderer.size = new Vector2(xScale, yScale);

            //Lưu cho lần sau
            srcNameAnimation = src;
            Dictionary<string, System.Collections.ArrayList> actions =
                scripts["action"].ToObject<Dictionary<string, System.Collections.ArrayList>>();
            var time = 0.3f;
            if (scripts["time"] != null)
            {
                time = scripts["time"].ToObject<float>();
            }

            if (scripts["json"] != null)
            {
                var src2 = await Evtavel.Evtavel.GetFileJsonFromServer(scripts["json"].ToObject<string>() + ".txt");
                // A failed download returns false before any clip is added or played.
                if (src2 == null) return false;
                var obj = JsonConvert.DeserializeObject<SpriteJson>(src2);
                // The image name is the part of Images before its first dot, so "hero.png" loads
                // texture "hero"; that name also becomes the clip prefix.
                var srcName = obj.Images.Split('.')[0];
                var textureTemp = await Evtavel.Evtavel.GetTexture(srcName);
                srcNameAnimation = srcName;
                List<Sprite> listSpriteNew = new List<Sprite>();
                // This path cuts the whole sheet into a single looping dungyen clip, with frames
                // in the order obj.Sprites lists them.
                var action = "dungyen";
                var srcName2 = srcName + "_" + action;
                // Frames are cut only when no clip of this name exists yet; otherwise the existing
                // clip is just attached below.
                if (!DrawUI.CheckClip(srcName2))
                {
                    foreach (var val in obj.Sprites)
                    {
                        var org = val.BackgroundPosition;
                        var width = val.Width;
                        var height = val.Height;
                        var x = org.X;
                        // Flips the CSS-style background offset, which is negative and measured
                        // from the top, into a positive texture coordinate measured from the bottom.
                        var y = textureTemp.height - org.Y * -1 - height;
                        // Example: texture height 512, background Y -128 and frame height 64 give
                        // y = 512 - 128 - 64 = 320.
                        Sprite sprite = Sprite.Create(textureTemp, new Rect(x, y, width, height),
                            new Vector2(0.5f, 0.5f), 100);
                        listSpriteNew.Add(sprite);
                    }

                    bool lap = action == "dungyen" || action == "move";
                    DrawUI.CreateClip(srcName2, listSpriteNew, time, lap);
                }

                _run.AddClip(srcName2);
            }
            else
            {
                var textTemp = await Evtavel.Evtavel.GetTexture(src);
                var BodyOldWidth = textTemp.width;
                // Otherwise the texture is one column of num equal frames stacked vertically, and
                // integer division gives each frame's height; 400 px with num 4 gives 100.
                int BodyOldHeight = textTemp.height / num;
                foreach (var val in actions)
                {
                    var Keys = val.Key;
                    var src2 = src + "_" + Keys;
                    if (!DrawUI.CheckClip(src2))
                    {
                        var value = val.Value;
                        List<Sprite> listSprite = new List<Sprite>();
                        foreach (var val2 in value)
                        {
                            // Each action lists frame indexes counted from the bottom, since
                            // texture rects start at the bottom-left; index 2 with 100 px frames
                            // covers rows 200 to 299.
                            ushort pos = Convert.ToUInt16(val2);
                            float a = pos * BodyOldHeight;
                            Sprite tempSprite = Sprite.Create(textTemp, new Rect(0, a, BodyOldWidth, BodyOldHeight),
                                new Vector2(0.5f, 0.5f), 100);
                            listSprite.Add(tempSprite);
                        }

                        // Only dungyen and move loop; every other action is built as a one-shot
                        // clip.
                        bool lap = Keys == "dungyen" || Keys == "move";
                        DrawUI.CreateClip(src2, listSprite, time, lap);
                    }

                    _run.AddClip(src2);
                }
            }

            // Starts the idle clip once all clips are attached.
            UpdateAction("dungyen");
            return true;
        }

        public override void UpdateAction(string action)
        {
            // Repeating move or dungyen is ignored, so the looping clip keeps running instead of
            // restarting every frame; any other action replays even when it matches the previous
            // one.
            if (_oldAction == action)
            {
                if (action == "move") return;
                if (action == "dungyen") return;
            }

            var name = "";

            name = srcNameAnimation + "_" + action;
            _run.Play(name);
            _oldAction = action;
        }

        public override void UpdateMove(string move)
        {
            var tempMove = transform.localScale;
            // Facing flips by mirroring localScale.x, and only when it is exactly 1 or -1: right
            // sets -1, left sets 1, and any other scale value is left alone.
            if (move == "right" && tempMove.x == 1)
            {
                tempMove.x = -1f;
            }

            if (move == "left" && tempMove.x == -1)
            {
                tempMove.x = 1f;
            }

            transform.localScale = tempMove;
            base.UpdateMove(move);
        }

        public override Vector2 GetSize()
        {
            // World-space bounds of the body renderer, so the value already includes the scaling
            // and rotation of the object and its parents.
            return spriteRenderer.bounds.size;
        }

        public override Pos GetPos(string path)
        {
            // Local and world fields get the same values: the transform's world position and the
            // renderer's world size.
            var size = new Pos
            {
                width = GetSize().x,
                height = GetSize().y,
            };
            var pos = transform.position;
            size.x = pos.x;
            size.y = pos.y;
            size.worldHeight = GetSize().y;
            size.worldWidth = GetSize().x;
            size.worldX = pos.x;
            size.worldY = pos.y;
            return size;
        }

        public override void UpdateSizeCollider()
        {
            var temp = GetSize();
            float height = 0;
            float width = 0;
            width = temp.x;
            height = temp.y;
            // Expects a BoxCollider2D on this object; the collider is sized to the renderer bounds
            // and centred on the object's origin.
            var parent = GetComponent<BoxCollider2D>();
            parent.size = new Vector2(width, height);
            parent.offset = new Vector2(0, 0);
        }

        public override Vector2 GetSizeOnly()
        {
            return GetSize();
        }

        public override Vector2 GetSizeOnlyPos()
        {
            return new Vector2(0, 0);
        }

        public override List<float> GetSizeOnlyTopAndPositon()
        {
            /*Trả về 2 cái
             *  - Độ lớn của respirit
             *  - Vị trí nó đang đứng
             */
            var res = new List<float>();
            // The result order is body x, body y, width, height, with the position taken from Body
            // rather than from this transform.
            var sizeResPirt = GetSize();
            var posResPirt = (Vector2)Body.transform.position;
            res.Add(posResPirt.x);
            res.Add(posResPirt.y);
            res.Add(sizeResPirt.x);
            res.Add(sizeResPirt.y);


            return res;
        }

        public override void UpdateSortLayer(int n)
        {
            // Offsets apply to the order captured on the first call, so they don't add up:
            // starting from -5, n = 3 gives -2, and a later n = 1 gives -4.
            if (!_oldBoolLayer)
            {
                _oldBoolLayer = true;
                _oldShortLayer = spriteRenderer.sortingOrder;
            }

            spriteRenderer.sortingOrder = _oldShortLayer + n;
        }

        protected override void UpdateFrame()
        {
            if (IsPet)
            {
                if (Fly == 0)
                {
                    XuLyDoiTuongKhongBay();
                }
                else
                {
                    XuLyDoiTuongBay();
                }
            }
        }

        private void XuLyDoiTuongKhongBay()
        {
            // Unity's null check also catches an owner whose object was destroyed, and in that
            // case the pet removes itself.
            if (!ChuNhan)
            {
                Destroy(gameObject);
                return;
            }

            var dis = (Vector2)ChuNhan.gameObject.transform.position -
                      (Vector2)transform.position;
            // The step is the owner's speed stat over 100, passed through Cover.Float and then
            // multiplied by Time.deltaTime, so the pet's pace tracks the owner's stat and not the
            // frame rate.
            var tocDo = Cover.Float(ChuNhan.My.info.chiso["speed"] / 100f) * Time.deltaTime;
            var sizePet = GetSizeOnly();
            var sizeChuNhan = ChuNhan.GetSizeOnly();
            // Far away (over 5 units) while the owner is not in nhay or roi, the pet idles. Only
            // when the owner is in dungyen does it jump to a spot 2 units left of the owner and
            // half the owner's height plus 0.5 above.
            if (dis.magnitude > 5 && ChuNhan.My.action.action != "nhay" && ChuNhan.My.action.action != "roi")
            {
                UpdateAction("dungyen");
                if (ChuNhan.My.action.action == "dungyen")
                {
                    var chunhanpos = ChuNhan.gameObject.transform.position;
                    var a = 2;

                    chunhanpos.x -= a;
                    chunhanpos.y += (sizeChuNhan.y / 2);
                    chunhanpos.y += 0.5f;
                    transform.position = new Vector3(chunhanpos.x, chunhanpos.y);
                    My.pos.x = chunhanpos.x;
                    My.pos.y = chunhanpos.y;
                    UpdateAction("dungyen");
                }
            }
            else
            {
                if (ChuNhan.My.action.action == "move" || ChuNhan.My.action.action == "nhay" ||
                    ChuNhan.My.action.action == "roi")
                {
                    var chunhanpos = ChuNhan.gameObject.transform.position;
                    var playerpos = transform.position;
                    // The pet chases only when it lags more than 2.5 units behind the owner's
                    // direction of travel; with the owner at x 0 moving left, a pet at x 2 stays
                    // idle while one at x 3 follows.
                    if (ChuNhan.My.action.move == "left")
                    {
                        if (playerpos.x <= chunhanpos.x + 2.5f)
                        {
                            UpdateAction("dungyen");
                            return;
                        }
                    }
                    else if (ChuNhan.My.action.move == "right")
                    {
                        if (playerpos.x >= chunhanpos.x - 2.5f)
                        {
                            UpdateAction("dungyen");
                            return;
                        }
                    }

                    if (chunhanpos.x > transform.position.x)
                    {
                        UpdateMove("right");
                    }
                    else
                    {
                        UpdateMove("left");
                    }

                    // Moves one step toward the owner's x and clamps at the owner's x instead of
                    // passing it; y is left unchanged.
                    if (chunhanpos.x > playerpos.x)
                    {
                        UpdateAction("move");
                        playerpos.x += tocDo;
                        if (chunhanpos.x < playerpos.x)
                        {
                            playerpos.x = chunhanpos.x;
                            UpdateAction("dungyen");
                        }
                    }
                    else if (chunhanpos.x < playerpos.x)
                    {
                        UpdateAction("move");
                        playerpos.x -= tocDo;
                        if (chunhanpos.x > playerpos.x)
                        {
                            playerpos.x = chunhanpos.x;
                            UpdateAction("dungyen");
                        }
                    }

                    transform.position = new Vector3(playerpos.x, playerpos.y);

                    My.pos.x = playerpos.x;
                    My.pos.y = playerpos.y;
                }
                else if (ChuNhan.My.action.action == "move")
                {
                    UpdateAction("dungyen");
                }
                else
                {
                    // With the owner within 5 units in any other action, a random offset between
                    // -3 and 3 is tried once per 1000 DateLocal units. An offset landing more than
                    // 2 units from the owner is dropped without resetting the timer, so a new one
                    // is tried next frame.
                    if (_timeDiChuyen < Function.DateLocal())
                    {
                        var x = UnityEngine.Random.Range(-3f, 3f);
                        var pos = transform.position;
                        pos.x += x;
                        if (pos.x < ChuNhan.gameObject.transform.position.x - 2)
                        {
                            UpdateAction("dungyen");
                            return;
                        }
                        else
                        {
                            if (pos.x > ChuNhan.gameObject.transform.position.x + 2)
                            {
                                UpdateAction("dungyen");
                                return;
                            }
                        }

                        // Only My.pos.x takes the new value; this transform is not moved here.
                        My.pos.x = pos.x;
                        _timeDiChuyen = Function.DateLocal() + 1000;
                    }
                }
            }
        }

        private void XuLyDoiTuongBay()
        {
            if (!ChuNhan)
            {
                Destroy(gameObject);
                return;
            }

            var dis = (Vector2)ChuNhan.gameObject.transform.position -
                      (Vector2)transform.position;
            var tocDo = Cover.Float(ChuNhan.My.info.chiso["speed"] / 100f) * Time.deltaTime;
            // Beyond 10 units the pet snaps to 1 unit left of and 2 units above the owner.
            if (dis.magnitude > 10)
            {
                var chunhanpos = ChuNhan.gameObject.transform.position;
                chunhanpos.x--;
                chunhanpos.y += 2;
                var cur = transform.position;
                cur.x = chunhanpos.x;
                cur.y = chunhanpos.y;
                transform.position = cur;
                My.pos.x = chunhanpos.x;
                My.pos.y = chunhanpos.y;
            }
            else
            {
                if (ChuNhan.My.action.action == "move" || ChuNhan.My.action.action == "nhay" ||
                    ChuNhan.My.action.action == "roi")
                {
                    // While the owner moves, jumps or falls, the pet holds still within 4 units of
                    // the owner. Otherwise it heads for a point 3 above the owner and 1.5 to its
                    // right when the owner moves left, or 1.5 to its left in any other case; an
                    // owner at (0,0) moving left gives (1.5,3).
                    if (dis.magnitude >= 4)
                    {
                        var chunhanpos = ChuNhan.gameObject.transform.position;
                        if (ChuNhan.My.action.move == "left")
                        {
                            chunhanpos.x += 1.5f;
                        }
                        else
                        {
                            chunhanpos.x -= 1.5f;
                        }

                        chunhanpos.y += 3;
                        if (chunhanpos.x > transform.position.x)
                        {
                            UpdateMove("right");
                        }
                        else
                        {
                            UpdateMove("left");
                        }

                        var playerpos = transform.position;
                        if (chunhanpos.x > playerpos.x)
                        {
                            UpdateAction("move");
                            playerpos.x += tocDo;
                            if (chunhanpos.x < playerpos.x)
                            {
                                playerpos.x = chunhanpos.x;
                                UpdateAction("dungyen");
                            }
                        }
                        else if (chunhanpos.x < playerpos.x)
                        {
                            UpdateAction("move");
                            playerpos.x -= tocDo;
                            if (chunhanpos.x > playerpos.x)
                            {
                                playerpos.x = chunhanpos.x;
                                UpdateAction("dungyen");
                            }
                        }

                        // x and y are stepped separately, each by up to one step, and clamped at
                        // the target so the pet stops on it.
                        if (chunhanpos.y > playerpos.y)
                        {
                            playerpos.y += tocDo;
                            if (chunhanpos.y < playerpos.y)
                            {
                                playerpos.y = chunhanpos.y;
                            }
                        }
                        else if (chunhanpos.y < playerpos.y)
                        {
                            playerpos.y -= tocDo;
                            if (chunhanpos.y > playerpos.y)
                            {
                                playerpos.y = chunhanpos.y;
                            }
                        }

                        transform.position = new Vector3(playerpos.x, playerpos.y);
                        My.pos.x = playerpos.x;
                        My.pos.y = playerpos.y;
                    }
                }
                else if (ChuNhan.My.action.action == "dungyen")
                {
                    //Nếu không đụng thì nó bay lên bay xuống bay trái phải
                    if (_timeDiChuyen < Function.DateLocal())
                    {
                        // A new target within -1..1 in x and -0.1..0.2 in y is picked once per
                        // 1000 DateLocal units, and the pet does not move on the frame it picks.
                        var x = UnityEngine.Random.Range(-1f, 1f);
                        var y = UnityEngine.Random.Range(-0.1f, 0.2f);
                        var pos = transform.position;
                        pos.x += x;
                        pos.y += y;
                        _targetX = pos.x;
                        _targetY = pos.y;
                        _timeDiChuyen = Function.DateLocal() + 1000;
                    }
                    else
                    {
                        // Zero in either coordinate counts as no target, which also covers the
                        // frames before the first pick.
                        if (_targetX != 0 && _targetY != 0)
                        {
                            var playerpos = transform.position;
                            if (playerpos.x < _targetX)
                            {
                                UpdateMove("right");
                            }
                            else if (playerpos.x > _targetX)
                            {
                                UpdateMove("left");
                            }

                            if (playerpos.x < _targetX)
                            {
                                playerpos.x += tocDo;
                                if (playerpos.x > _targetX)
                                {
                                    playerpos.x = _targetX;
                                }
                            }
                            else if (playerpos.x > _targetX)
                            {
                                playerpos.x -= tocDo;
                                if (playerpos.x < _targetX)
                                {
                                    playerpos.x = _targetX;
                                }
                            }

                            if (playerpos.y < _targetY)
                            {
                                playerpos.y += tocDo;
                                if (playerpos.y > _targetY)
                                {
                                    playerpos.y = _targetY;
                                }
                            }
                            else if (playerpos.y > _targetY)
                            {
                                playerpos.y -= tocDo;
                                if (playerpos.y < _targetY)
                                {
                                    playerpos.y = _targetY;
                                }
                            }

                            transform.position = playerpos;
                            My.pos.x = playerpos.x;
                            My.pos.y = playerpos.y;
                        }
                    }
                }
            }
        }
    }
}
