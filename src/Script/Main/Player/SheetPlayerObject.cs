/*
 * Animates one sprite part of a character sheet. UpdateAction gets the frame names, offset and
 * scale for an action and image pair through Cache.GetImagesActionName, and stores the frames in
 * _listFrame under "action_images". Update then shows the next cached frame roughly every 0.1 s
 * through UpdateFrame. UpdateAction0 and UpdateFrame0 build and show frames from _actionList
 * without caching them, and Update does not advance that list. A part named "dau" also keeps its
 * "mat" child one sorting order above itself and fires eye Animator triggers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Script.Main.Screen;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Script.Main.Player
{
    public class SheetPlayerObject : MonoBehaviour
    {
        [SerializeField] private SheetPlayer sheetPlayer;
        public string id = "";
        [NonSerialized] public string ActionName = "";
        [NonSerialized] public byte ActionId = 0;
        [NonSerialized] private float _actionTime = 0;
        [NonSerialized] private int _indexItem = -1;
        [NonSerialized] private float _yUp = 0;
        [NonSerialized] private float _xUp = 0;
        [NonSerialized] private SpriteRenderer _quanDataSpriteRenderer;
        private SpriteRenderer _spriteRenderer;

        [NonSerialized] public string ActionImagesName = "";
        /// <summary>
        /// Each frame is an ArrayList of [Sprite, offset list, scale list]. All frames of one
        /// action share the same offset and scale lists.
        /// </summary>
        [NonSerialized] private List<System.Collections.ArrayList> _actionList = new();
        private Dictionary<string, List<System.Collections.ArrayList>> _listFrame = new();
        /// <summary>
        /// Base sortingOrder, captured on the first UpdateShortLayer call. Later calls add n to
        /// this base, so repeated offsets don't accumulate.
        /// </summary>
        private int _oldShortLayer;
        private bool _oldBoolLayer;

        public void UpdateShortLayer(int n)
        {
            if (!_oldBoolLayer)
            {
                _oldBoolLayer = true;
                _oldShortLayer = _spriteRenderer.sortingOrder;
            }

            // With a base of 5 and n of 3, the part draws at 8 and its "mat" child at 9.
            _spriteRenderer.sortingOrder = _oldShortLayer + (short)n;
            if (gameObject.name == "dau")
            {
                Transform npMatNp = transform.Find("mat");
                if (npMatNp)
                {
                    var matSp = npMatNp.GetComponent<SpriteRenderer>();
                    matSp.sortingOrder = _oldShortLayer + n + 1;
                }
            }
        }

        private void Awake()
        {
            Destroy(gameObject.GetComponent<BoxCollider2D>());
            // Expects a SheetPlayer two levels up. The renderer from its SizeQuanSprite raises
            // every frame's y by half that renderer's height.
            var npSheetObject = gameObject.transform.parent.gameObject.transform.parent.gameObject;
            _quanDataSpriteRenderer = npSheetObject.GetComponent<SheetPlayer>().SizeQuanSprite();;
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }
        

        public void HideObject(bool t)
        {
            gameObject.SetActive(t);
        }

        private void OnMouseDown()
        {
            // Clicking another character's part stores its id in MenuPlayerMmo; clicks on the
            // local player's own parts are ignored.
            if (id != Cache.Id)
            {
                MenuPlayerMmo.SetIdClick = id;
            }
        }

        public int GetLayer()
        {
            return _spriteRenderer.sortingOrder;
        }

      
        public Vector2 GetSize()
        {
            return _spriteRenderer.bounds.size;
        }

        public Vector2 GetPosition()
        {
            return transform.position;
        }


        public void UpdateAction0(string stringActionName,string stringActionImagesName,float y=0, float x=0)
        {
            // The same action and images asked again change nothing, so the frames keep advancing.
            if (stringActionImagesName == ActionImagesName && ActionName==stringActionName)
            {
                return;
            }

            _yUp = y;
            _xUp = x;
            ActionName = stringActionName;
            ActionImagesName = stringActionImagesName;
            ActionId = 0;
            _actionList = new List<System.Collections.ArrayList>();
            var images=Cache.GetImagesActionName(ActionImagesName,ActionName);
            // When no images exist, ActionName and ActionImagesName have already changed, so
            // repeating the same request returns early and shows nothing new.
            if (images.Count <= 0) return;
            var imagesXY = images[1];
            var scale = images[2];
            foreach (string name in images[0])
            {
                // Names whose sprite lookup returns null are skipped, so an action can have fewer
                // frames than names.
                var mezz = Evtavel.Evtavel.NonGetSprite(name);
                if (mezz == null) continue;
                System.Collections.ArrayList ar = new System.Collections.ArrayList();
                ar.Add(mezz);
                ar.Add(imagesXY);
                ar.Add(scale);
                _actionList.Add(ar);
            }
            UpdateFrame0();
        }

        public void UpdateAction(string stringActionName,string stringActionImagesName,float y=0, float x=0)
        {
            if (stringActionImagesName == ActionImagesName && ActionName==stringActionName)
            {
                return;
            }

            _yUp = y;
            _xUp = x;
            ActionName = stringActionName;
            ActionImagesName = stringActionImagesName;
            ActionId = 0;
            // A pair seen before reuses its cached frames and restarts from frame 0 without
            // calling GetImagesActionName again.
            if (_listFrame.ContainsKey(ActionName+"_"+ActionImagesName))
            {
                UpdateFrame();
                return;
            }
            _actionList = new List<System.Collections.ArrayList>();
            var images=Cache.GetImagesActionName(ActionImagesName,ActionName);
            // An empty lookup caches nothing, so UpdateFrame finds no key and the part keeps its
            // last sprite.
            if (images.Count <= 0) return;
            var imagesXY = images[1];
            var scale = images[2];
            foreach (string name in images[0])
            {
                var mezz = Evtavel.Evtavel.NonGetSprite(name);
                if (mezz == null) continue;
                System.Collections.ArrayList ar = new System.Collections.ArrayList();
                ar.Add(mezz);
                ar.Add(imagesXY);
                ar.Add(scale);
                _actionList.Add(ar);
            }
            _listFrame[ActionName+"_"+ActionImagesName] = _actionList;
            UpdateFrame();
        }
        public void UpdateFrame()
        {
            if (_listFrame.Count <= 0) return;
            if (!_listFrame.ContainsKey(ActionName+"_"+ActionImagesName)) return;
            var actionList=_listFrame[ActionName+"_"+ActionImagesName];
            if (actionList.Count <= 0) return;
            // Wrapping ActionId makes the frames loop: with 4 frames the order is 0, 1, 2, 3, 0.
            if (ActionId >= actionList.Count)
            {
                ActionId = 0;
            }
            System.Collections.ArrayList listUpdate = actionList[ActionId];
            var mezz = listUpdate[0]as Sprite;
            var imagesXY =listUpdate[1]as System.Collections.ArrayList;
            var scale = listUpdate[2]as System.Collections.ArrayList;
            
            
            _spriteRenderer.sprite = mezz;
            // y is the offset y plus _yUp plus half the height of the SizeQuanSprite renderer. An
            // offset of 0.2, _yUp of 0.5 and height of 1.0 give 1.2. The z scale is set to 0.
            transform.localPosition = new Vector3(Cover.ToFloat(imagesXY[0])+_xUp, Cover.ToFloat(imagesXY[1])+_yUp+(_quanDataSpriteRenderer.bounds.size.y/2),0);
            transform.localScale = new Vector3(Cover.ToFloat(scale[0]), Cover.ToFloat(scale[1]),0);

            ActionId++;
        }
        public void UpdateFrame0()
        {
            if (_actionList.Count <= 0) return;
            if (ActionId >= _actionList.Count)
            {
                ActionId = 0;
            }
            System.Collections.ArrayList listUpdate = _actionList[ActionId];
            var mezz = listUpdate[0]as Sprite;
            var imagesXY =listUpdate[1]as System.Collections.ArrayList;
            var scale = listUpdate[2]as System.Collections.ArrayList;


            _spriteRenderer.sprite = mezz;
            transform.localPosition = new Vector3(Cover.ToFloat(imagesXY[0])+_xUp, Cover.ToFloat(imagesXY[1])+_yUp+(_quanDataSpriteRenderer.bounds.size.y/2),0);
            transform.localScale = new Vector3(Cover.ToFloat(scale[0]), Cover.ToFloat(scale[1]),0);

            ActionId++;
        }

        [SerializeField]private Animator eye;
        private float _chopMat = 0;
        private void Update()
        {
            _actionTime += Time.deltaTime;
            if (gameObject.name == "dau")
            {
                if (ActionName == "dungyen" || ActionName == "move1" || ActionName == "move2" ||
                    ActionName == "move3" || ActionName == "move4" ||ActionName == "nhay" ||
                    ActionName=="roi"
                    )
                {
                    // The eye timer runs only while one of these actions is showing, and it resets
                    // once per second. Image names not in the list reset it without firing a
                    // trigger.
                    _chopMat += Time.deltaTime;
                    if (_chopMat >= 1)
                    {
                        if (ActionImagesName == "vhcsgjfvrq" || ActionImagesName == "okeR9y6ukZ" ||
                            ActionImagesName == "qwzdpknulc" || ActionImagesName == "byofojyyaj" ||
                            ActionImagesName == "ehydmxiwyj")
                        {
                            eye.SetTrigger("e1");
                        }
                        else if (ActionImagesName == "gbukvmrgib")
                        {
                            eye.SetTrigger("e2");
                        }
                        else if (ActionImagesName == "dymgadgmqs")
                        {
                            eye.SetTrigger("e3");
                        }
                        else if (ActionImagesName == "ftjqtwozpa")
                        {
                            eye.SetTrigger("e4");
                        }
                        else if (ActionImagesName == "nucuvnlyik")
                        {
                            eye.SetTrigger("e5");
                        }

                        _chopMat = 0;
                    }
                }
            }

            // A frame advances once more than 0.1 s has built up, and the excess is dropped, so
            // playback stays at or below about 10 frames a second.
            if (_actionTime > 0.1f)
            {
                _actionTime = 0;
                UpdateFrame();
            }
        }
    }
}
