/*
 * Controls a map-exit marker that sends the player to MapTo at (XTo, YTo). Type 2 zones fire when
 * the player's collider touches vaCham. Other types have their collider destroyed and fire when
 * the player is within 4 units and Cache.EnterZone is set. Update shows the destination label
 * within 10 units, and VaoMapNao checks movement, a send throttle and quest progress before
 * calling CallUI.Goto. Awake turns a non-positive x scale into Right = false, and Start mirrors
 * again through UpdateLeft.
 */
using System;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using TMPro;
using UnityEngine;

namespace Script.Main.MapGame {
    public class ObjectZone : MonoBehaviour {
        [SerializeField] private GameObject backgroundName;
        [SerializeField] private GameObject cavasName;
        [SerializeField] private TextMeshProUGUI nameMap;

        [SerializeField] public byte Type = 2;
        [SerializeField] public bool Right = true;
        [SerializeField] private Collider2D vaCham;
        [SerializeField] private GameObject iconZone;
        [SerializeField] public string MapTo;
        [SerializeField] public float XTo;
        [SerializeField] public float YTo;

        private long _sendSocket = 0;
        private bool _divao = false;

        void Awake()
        {
            Vector3 scaleX = this.gameObject.transform.localScale;
            if (scaleX.x <= 0)
            {
                this.Right = false;
                scaleX.x = 1;
                this.gameObject.transform.localScale = scaleX;
            }
        }

        void Start()
        {
            this.UpdateMap(MapTo, XTo, YTo, Type);
            if (!Right)
            {
                UpdateLeft();
            }

            nameMap.font = FontMain.Instance.GetFont();
        }

        /// <summary>
        /// Multiplies map coordinates by 1.3 and fixes z at 11.
        /// </summary>
        public void UpdateInsert(float x, float y)
        {
            this.gameObject.transform.position = new Vector3(x * 1.3f, y * 1.3f, 11f);
        }

        public void UpdateLeft()
        {
            this.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
            // The label is flipped as well so that, under the mirrored parent, its text reads the
            // right way round.
            nameMap.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        public void UpdateMap(string mapID, float x, float y, byte type)
        {
            MapClass map = Cache.Map.Find((e) => e.id == mapID);
            this.MapTo = mapID;
            this.XTo = x;
            this.YTo = y;
            if (map == null)
            {
                nameMap.text = Msg.Sub("????");
            }
            else
            {
                nameMap.text = Msg.Sub(map.name);
            }

            // DOTween loops these forever in yoyo mode, so the icon slides back and forth between
            // its start and local 0.3, taking 0.5 seconds each way.
            if (type == 2)
            {
                iconZone.transform.DOLocalMoveX(0.3f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                iconZone.transform.DOLocalMoveY(0.3f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                iconZone.transform.localRotation = Quaternion.Euler(0f, 0f, -90f); //up
                Destroy(this.vaCham.gameObject);
            }
        }

        /// <summary>
        /// _divao is cleared on every call, and _sendSocket holds further attempts off until 1000
        /// units of Function.DateLocal have passed. A map whose index exceeds
        /// Cache.My.My.info.nhiemvu.index is refused with the err_quest notice.
        /// </summary>
        void VaoMapNao()
        {
            bool checkZone = Check.BeMoved(Cache.My);
            if (!checkZone)
            {
                _divao = false;
                return;
            }

            _divao = false;
            if (_sendSocket > Function.DateLocal())
            {
                return;
            }

            _sendSocket = Function.DateLocal() + 1000;
            MapClass map = Cache.Map.Find((e) => e.id == MapTo);
            if (map == null)
            {
                return;
            }

            if (Cache.My == null)
            {
                return;
            }

            if (map.index > Cache.My.My.info.nhiemvu.index)
            {
                CallUI.Notice(Msg.Sub("err_quest"));
                return;
            }

            Debug.Log("VaoMapNao");
            CallUI.UpdateTextLoading("loading...");
            CallUI.Goto(MapTo, null, XTo, YTo);
        }

        void checkVaCham()
        {
            if (Type != 2)
            {
                return;
            }

            if (MenuAutoAttackController.AutoAttack)
            {
                return;
            }


            // On contact the player is pushed 0.5 against the current move direction, so a player
            // moving left goes +0.5, back toward where it came from, before the map change is
            // requested.
            Collider2D player = Cache.My.gameObject.GetComponent<Collider2D>();

            if (vaCham.IsTouching(player) && !_divao)
            {
                _divao = true;
                if (Cache.My.My.action.move == "left")
                {
                    Cache.My.AddX(0.5f);
                }
                else
                {
                    Cache.My.AddX(-0.5f);
                }

                VaoMapNao();
            }
        }

        void Update()
        {
            if (Cache.Id == null)
            {
                return;
            }

            var nvc_pos = this.gameObject.transform.position;
            var bv_pos = Cache.My.gameObject.transform.position;

            // Within 10 units the label is shown and, for Type 2, the collider is tested.
            if (Vector2.Distance(nvc_pos, bv_pos) < 10)
            {
                Show();
                checkVaCham();
            }
            else
            {
                Hide();
            }

            if (Type != 2 && Vector2.Distance(nvc_pos, bv_pos) <= 4f)
            {
                // Cache.EnterZone is consumed here, so one request triggers one transition
                // attempt.
                if (Cache.EnterZone)
                {
                    VaoMapNao();
                    Cache.EnterZone = false;
                }

                if (!MenuAutoAttackController.AutoAttack)
                {
                    Cache.ClickId = null;
                }
            }
        }

        private void Hide()
        {
            cavasName.SetActive(false);
            backgroundName.SetActive(false);
        }

        public void Show()
        {
            cavasName.SetActive(true);
            backgroundName.SetActive(true);
        }
    }
}
