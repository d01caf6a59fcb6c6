/*
 * Draws a player from seven layered sprite parts (quan, ao, tay, lung, dau, toc, non) plus body
 * and foot objects, overriding PlayerBase. LoadAsset fills empty skin slots with "EMPTYOBJECT",
 * resolves the skin either through an id list from ActionFile.GetListId or from the slot names,
 * and fetches every sprite not yet cached. UpdateAction turns an action into its drawn variant
 * (numbered walk frames or a "_fly" suffix), reads an x/y offset from the quan skin's action data,
 * and passes that name and offset to every part. Facing is the sign of localScale.x, and
 * UpdateFrame bobs the body while the player is not walking.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using Script.Evtavel.JSON;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Script.Main.Player
{
    public class SheetPlayer : PlayerBase
    {
        [SerializeField] private GameObject body;
        [SerializeField] private GameObject foot;
        [SerializeField] private SheetPlayerObject quan;
        [SerializeField] private SheetPlayerObject ao;
        [SerializeField] private SheetPlayerObject tay;
        [SerializeField] private SheetPlayerObject lung;
        [SerializeField] private SheetPlayerObject dau;
        [SerializeField] private SheetPlayerObject toc;
        [SerializeField] private SheetPlayerObject non;

        /// <summary>
        /// The base rotation runs first; then body and foot receive the same z angle directly.
        /// </summary>
        public override void QuayGoc(float z)
        {
            base.QuayGoc(z);
            body.transform.localEulerAngles = new Vector3(0f, 0f, z);
            foot.transform.localEulerAngles = new Vector3(0f, 0f, z);
        }

        /// <summary>
        /// Tweens body rotation linearly over time seconds and copies its angles onto foot on every
        /// update, so both end aligned. The task completes only through OnComplete, so it stays
        /// pending if the tween is killed.
        /// </summary>
        public override Task<bool> QuayGocAnimation(float z, float time = 1f)
        {
            var done = new TaskCompletionSource<bool>();
            body.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, z), time).OnComplete(() => { done.SetResult(true); }).SetEase(Ease.Linear).onUpdate = () =>
            {
                this.foot.transform.localEulerAngles = this.body.transform.localEulerAngles;
            };
            return done.Task;
        }

        /// <summary>
        /// Body and foot are checked first, because Unity treats a missing or destroyed object as
        /// false.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            if (body)
            {
                body.SetActive(false);
            }

            if (foot)
            {
                foot.SetActive(false);
            }
        }

        public override void Show()
        {
            base.Show();
            if (body)
            {
                body.SetActive(true);
            }

            if (foot)
            {
                foot.SetActive(true);
            }
        }

        /// <summary>
        /// Returns the SpriteRenderer on the quan part; GetComponent gives null when the part has
        /// none.
        /// </summary>
        public SpriteRenderer SizeQuanSprite()
        {
            return quan.GetComponent<SpriteRenderer>();
        }


        /// <summary>
        /// Any name outside the seven part names returns layer 0.
        /// </summary>
        public override int GetLayerByName(string msg)
        {
            if (msg == "quan")
            {
                return quan.GetLayer();
            }

            if (msg == "ao")
            {
                return ao.GetLayer();
            }

            if (msg == "tay")
            {
                return tay.GetLayer();
            }

            if (msg == "lung")
            {
                return lung.GetLayer();
            }

            if (msg == "dau")
            {
                return dau.GetLayer();
            }

            if (msg == "toc")
            {
                return toc.GetLayer();
            }

            if (msg == "non")
            {
                return non.GetLayer();
            }

            return 0;
        }

        /// <summary>
        /// Known part names fill pos from that part. Unknown names return a Pos whose fields were
        /// never set here. Part offsets and width are multiplied by -localScale.x, so they flip
        /// with facing: scale.x 1, part local x 0.3 and root x 5 give pos.x 4.7 and a negative
        /// width.
        /// </summary>
        public override Pos GetPos(string path)
        {
            Vector3 my = gameObject.transform.localScale;
            Pos pos = new Pos();

            SheetPlayerObject chose = ao;
            if (path == "ao")
            {
                chose = ao;
            }
            else if (path == "quan")
            {
                chose = quan;
            }
            else if (path == "tay")
            {
                chose = tay;
            }
            else if (path == "lung")
            {
                chose = lung;
            }
            else if (path == "dau")
            {
                chose = dau;
            }
            else if (path == "toc")
            {
                chose = toc;
            }
            else if (path == "non")
            {
                chose = non;
            }

            if (path == "ao" || path == "quan" || path == "tay" || path == "lung" || path == "dau" || path == "toc" ||
                path == "non")
            {
                pos.width = chose.GetSize().x * (my.x * -1);
                pos.height = chose.GetSize().y;
                var position = chose.transform.localPosition;
                var transformPosition = transform.position;
                pos.x = transformPosition.x + position.x * (my.x * -1);
                pos.y = transformPosition.y + position.y;
                pos.worldX = transformPosition.x;
                pos.worldY = transformPosition.y;
                // The world size comes from GetSize, which uses the ao width and the summed height
                // of three parts.
                pos.worldWidth = GetSize().x;
                pos.worldHeight = GetSize().y;
            }

            return pos;
        }

        /// <summary>
        /// Sizes the BoxCollider2D from ao, quan and dau: width is their average and height their
        /// sum. The offset is half the height, so the box's bottom sits at the pivot. For example,
        /// widths 1, 1.2 and 0.8 with heights 1, 1.5 and 0.5 give a 1 × 3 box offset up by 1.5.
        /// </summary>
        public override void UpdateSizeCollider()
        {
            var sizeAo = ao.GetSize();
            var sizequan = quan.GetSize();
            var sizeDau = dau.GetSize();

            float height = 0;
            float width = 0;

            width = (sizeAo.x + sizequan.x + sizeDau.x) / 3;
            height = sizequan.y + sizeAo.y + sizeDau.y;

            BoxCollider2D newC = GetComponent<BoxCollider2D>();
            newC.size = new Vector2(width, height);
            newC.offset = new Vector2(0, height / 2);
        }

        /// <summary>
        /// Height matches UpdateSizeCollider, but width is the ao width alone rather than an
        /// average.
        /// </summary>
        public override Vector2 GetSize()
        {
            var sizeAo = ao.GetSize();
            var sizequan = quan.GetSize();
            var sizeDau = dau.GetSize();

            float height = 0;
            float width = 0;

            height = sizequan.y + sizeAo.y + sizeDau.y;
            width = sizeAo.x;
            return new Vector2(width, height);
        }

        /// <summary>
        /// Gives every one of the seven slots an entry in My.skin so later lookups by slot name do
        /// not throw. Existing values are kept, and "id" is not added.
        /// </summary>
        void UpdateSkinDefault()
        {
            string[] skinList = { "ao", "quan", "tay", "lung", "dau", "toc", "non" };

            foreach (var nameSkin in skinList)
            {

                if (!My.skin.ContainsKey(nameSkin))
                {
                    My.skin[nameSkin] = "EMPTYOBJECT";
                }

              
            }
        }

        /// <summary>
        /// My.skin["id"] must exist. A non-empty id list overwrites slots by type with names from
        /// ActionFile.GetListId. Otherwise every slot except "id" supplies its own name. Image
        /// names are collected without duplicates, and uncached sprites are awaited one at a time.
        /// </summary>
        public override async Task<bool> LoadAsset()
        {
            UpdateSkinDefault();
            string listId = My.skin["id"];
            var imagesName = new List<string>();
      
            // The property pattern matches only a non-null string of length 1 or more, so null and
            // "" both take the slot-name branch.
            if (listId is { Length: >= 1 })
            {
                List<ImagesClass> imagesClasses = ActionFile.GetListId(listId);
                foreach (var imagesClass in imagesClasses)
                {
   
                    var type = imagesClass.Type;
                    var name = imagesClass.Name;
                    My.skin[type] = name;
                    foreach (var aa in Cache.GetImagesAction(name))
                    {
                        if (imagesName.IndexOf(aa) == -1)
                        {
                            imagesName.Add(aa);
                        }
                    }
                }
            }
            else
            {
                foreach (var path in My.skin)
                {
                    if (path.Key == "id")
                    {
                        continue;
                    }

                    foreach (var aa in Cache.GetImagesAction(path.Value))
                    {
                        if (imagesName.IndexOf(aa) == -1)
                        {
                            imagesName.Add(aa);
                        }
                    }
                }
            }

            foreach (var name in imagesName)
            {
                if (!Evtavel.Evtavel.HasSprite(name))
                {
                    await Evtavel.Evtavel.GetSprite(name);
                }
            }

            return true;
        }

        /// <summary>
        /// Works like the parameterless overload but reads and writes objData in place.
        /// UpdateSkinDefault still fills My.skin, not objData. Uncached sprites are requested
        /// together and awaited with Task.WhenAll instead of one by one.
        /// </summary>
        public override async Task<bool> LoadAsset(Dictionary<string, string> objData)
        {
            UpdateSkinDefault();
            string listId = objData["id"];
            var imagesName = new List<string>();
            if (listId is { Length: >= 1 })
            {
                List<ImagesClass> imagesClasses = ActionFile.GetListId(listId);
       
                foreach (var imagesClass in imagesClasses)
                {
                   
                    var type = imagesClass.Type;
                    var name = imagesClass.Name;
                    objData[type] = name;
                    foreach (var aa in Cache.GetImagesAction(name))
                    {
                        if (imagesName.IndexOf(aa) == -1)
                        {
                            imagesName.Add(aa);
                        }
                    }
                }
            }
            else
            {
                foreach (var path in objData)
                {
                    if (path.Key == "id")
                    {
                        continue;
                    }

                    foreach (var aa in Cache.GetImagesAction(path.Value))
                    {
                        if (imagesName.IndexOf(aa) == -1)
                        {
                            imagesName.Add(aa);
                        }
                    }
                }
            }

            var actions = new List<Task<Sprite>>();
            foreach (var name in imagesName)
            {
                if (!Evtavel.Evtavel.HasSprite(name))
                {
                    actions.Add(Evtavel.Evtavel.GetSprite(name));
                }
            }

            await Task.WhenAll(actions);
            return true;
        }

        /// <summary>
        /// Returns the quan part's local position, not a size.
        /// </summary>
        public override Vector2 GetSizeOnlyPos()
        {
            var sizequan = quan.transform.localPosition;
            return new Vector2(sizequan.x, sizequan.y);
        }
        
        public override Vector2 GetSizeOnly()
        {
            var sizequan = quan.GetSize();
            var sizeY = sizequan.y;
            var sizeX = sizequan.x;

            return new Vector2(sizeX, sizeY);
        }


        /// <summary>
        /// The list order is fixed: dau position x and y first, then dau size x and y.
        /// </summary>
        public override List<float> GetSizeOnlyTopAndPositon()
        {
            List<float> v = new List<float> { };

            var dau1 = dau.GetSize();
            var size = dau.GetPosition();
       
            v.Add(size.x);
            v.Add(size.y);
            v.Add(dau1.x);

            v.Add(dau1.y);

            return v;
        }

        /// <summary>
        /// _move is the next walk frame number, cycling 1 to 4. _tMove is the time since it last
        /// advanced, accumulated in UpdateFrame.
        /// </summary>
        private byte _move = 1;
        private float _tMove;

        /// <summary>
        /// Flips facing only from exactly 1 to -1 (right) or from -1 to 1 (left). Any other scale.x
        /// leaves the scale unchanged, and the base implementation always runs afterwards.
        /// </summary>
        public override void UpdateMove(string move)
        {
            var my = transform.localScale;

            var transformPosition = transform.position;

            float moveX = 0;
            if (move == "right" && my.x == 1f)
            {
                my.x = -1f;
                moveX = 1f;
            }

            if (move == "left" && my.x == -1f)
            {
                my.x = 1f;
                moveX = -1f;
            }


            if (moveX != 0f)
            {
                transformPosition.x += moveX;
                transform.localScale = my;
            }

            base.UpdateMove(move);
        }

        /// <summary>
        /// Parses the object's string form with the current culture; non-numeric text throws
        /// FormatException.
        /// </summary>
        private float ParseFloat(object obj)
        {
            return float.Parse(obj.ToString());
        }

        public override void UpdateSortLayer(int n)
        {
            quan.UpdateShortLayer(n);
            ao.UpdateShortLayer(n);
            tay.UpdateShortLayer(n);
            lung.UpdateShortLayer(n);
            dau.UpdateShortLayer(n);
            toc.UpdateShortLayer(n);
            non.UpdateShortLayer(n);
        }

        
        /// <summary>
        /// oldID remembers the skin id the scan below ran for. _check marks that scan as done, and
        /// oldY holds the largest value it found.
        /// </summary>
        private string oldID = "evtavel";
        private bool _check = false;
        private float oldY = 0;
        /// <summary>
        /// For each of the four walk frames of the current quan skin, it takes the second entry,
        /// negates its second value, and keeps the maximum in oldY.
        /// </summary>
        private void FindLongThanY()
        {
            _check = true;
            string[] actList = { "move1", "move2", "move3", "move4" };
            foreach (var act in actList)
            {
                var actionsValue = Cache.GetImagesActionName(My.skin["quan"], act);
                if (actionsValue.Count > 0)
                {
                    var b = actionsValue[1];
                    float setY = ParseFloat(b[1]) * -1;
                    if (setY > oldY)
                    {
                        oldY = setY;
                    }
                }
            }
        }


        /// <summary>
        /// On a known sea map, "move" becomes "dungyen". The base receives the action before any
        /// suffix. Actions other than idle, walk, "nhay" and "roi" get "_fly" when CheckChamDatz()
        /// is false.
        /// </summary>
        public override void UpdateAction(string action)
        {
            if (action == "move")
            {
                if (Cache.IndexMap != -1)
                {
                    if (Cache.Map[Cache.IndexMap].sea)
                    {
                        action = "dungyen";
                    }
                }
               
            }

            base.UpdateAction(action);
            var isFly = false;
            if (action != "dungyen" && action != "move" && action != "move1" && action != "move2" &&
                action != "move3" &&
                action != "move4" && action != "nhay" && action != "roi" && !CheckChamDatz())
            {
                isFly = true;
                action += "_fly";
            }

            // A changed skin id clears _check, so FindLongThanY runs again for the new quan skin.
            if (My.skin["id"] != oldID)
            {
                _check = false;
                oldID = My.skin["id"];
            }

            if (!_check)
            {
                FindLongThanY();
            }


            // Walk frames are time-based. With _move 3 and _tMove 0.1 the action becomes "move3"
            // and _move moves to 4; after 4 it wraps to 1 on the next call. The frame advances
            // only once more than 0.08 s has built up.
            if (action == "move")
            {
                if (_move > 4)
                {
                    _move = 1;
                }

                action += _move;

                if (_tMove > 0.08f)
                {
                    _tMove = 0f;
                    _move += 1;
                }
            }

            // The offset comes from the quan skin alone, even for the other parts. Without data
            // the parts are not updated, though base.UpdateAction has already run.
            var actionsValue = Cache.GetImagesActionName(My.skin["quan"], action);
            if (actionsValue.Count <= 0)
            {
                return;
            }

            var v = actionsValue[1];
            float setX = ParseFloat(v[0]);
            float setY = ParseFloat(v[1]);

            // Both offsets are negated, with zero kept as 0; for example, values "0.2" and "-0.1"
            // give setX -0.2 and setY 0.1.
            setX = setX == 0 ? 0 : setX * -1;

            setY = setY == 0 ? 0 : setY * -1;

            // Walk frames and "_fly" actions drop the x offset, so only the vertical offset
            // applies to them.
            if (action == "move1" || action == "move2" || action == "move3" || action == "move4")
            {
                isFly = true;
            }

            if (isFly)
            {
                setX = 0;
            }


            // Every part gets the same action name and offsets, each with its own slot's skin name
            // from My.skin.
            quan.UpdateAction(action, My.skin["quan"], setY, setX);
            ao.UpdateAction(action, My.skin["ao"], setY, setX);
            tay.UpdateAction(action, My.skin["tay"], setY, setX);
            lung.UpdateAction(action, My.skin["lung"], setY, setX);
            dau.UpdateAction(action, My.skin["dau"], setY, setX);
            toc.UpdateAction(action, My.skin["toc"], setY, setX);
            non.UpdateAction(action, My.skin["non"], setY, setX);
        }

        /// <summary>
        /// Each part is passed the inverse of GetHideObject for its name, and "vukhi" controls both
        /// tay and lung.
        /// </summary>
        public override void UpdateHideObject()
        {
            if (GetHideObject("non"))
            {
                non.HideObject(false);
            }
            else
            {
                non.HideObject(true);
            }

            if (GetHideObject("vukhi"))
            {
                tay.HideObject(false);
                lung.HideObject(false);
            }
            else
            {
                tay.HideObject(true);
                lung.HideObject(true);
            }

            if (GetHideObject("toc"))
            {
                toc.HideObject(false);
            }
            else
            {
                toc.HideObject(true);
            }
        }

        /// <summary>
        /// Returns true when the player's own hide flag is set or the matching Setting.Int value is
        /// 1. Any other name returns false.
        /// </summary>
        private bool GetHideObject(string namepath)
        {

            if (namepath == "non")
            {
                if (My.info.hide.non || Setting.Int("hideNon") == 1)
                {
                    return true;
                }
            }

            if (namepath == "vukhi")
            {
                if (My.info.hide.vukhi || Setting.Int("hideVukhi") == 1)
                {
                    return true;
                }
            }

            if (namepath == "toc")
            {
                if (My.info.hide.toc || Setting.Int("hideToc") == 1)
                {
                    return true;
                }
            }

            return false;
        }

        [NonSerialized] private float _time = 0;
        [NonSerialized] private bool _up = false;

        /// <summary>
        /// Advances the walk-frame timer every call. Every 0.2 s it moves the body 0.05 down and
        /// then up, alternating between two heights. While walking it returns before resetting
        /// _time, so the next bob happens on the first call after walking stops.
        /// </summary>
        protected override void UpdateFrame()
        {
            _tMove += Time.deltaTime;

            _time += Time.deltaTime;

            if (_time >= 0.2)
            {
                if (My.action.action == "move" || My.action.action == "move1" ||
                    My.action.action == "move2" || My.action.action == "move3" || My.action.action == "move4") return;
                _time = 0;

                var vector = body.transform.localPosition;

                var v = 0.05f;

                vector.y = _up ? vector.y + v : vector.y - v;

                body.transform.localPosition = vector;

                _up = !_up;
            }
        }
    }
}
