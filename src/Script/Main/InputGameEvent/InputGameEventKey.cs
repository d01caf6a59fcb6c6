/*
 * Turns arrow keys and an on-screen joystick into movement flags for the local player Cache.My and
 * keeps the server informed of them. Start fills KeyEvent with Up, Down, Left, Right and Move, and
 * UpdateMove and UpdateJoySticker set those flags. UpdateKey compares them with _cacheKeyOn, the
 * flags last sent, so the "-8" direction message goes out only when one changes. UpdateMove also
 * resends the position every second or after 3 units of movement. NamDatKhiVaoMap and ErrorMap
 * place the player on the nearest ground object.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Script.Main.InputGameEvent
{
    public class InputGameEventKey : HotKeyInputServer
    {
        /// <summary>
        /// Current direction flags. Start adds the five keys, and every indexer lookup throws
        /// KeyNotFoundException if it runs before Start.
        /// </summary>
        [NonSerialized] protected Dictionary<string, bool> KeyEvent = new Dictionary<string, bool>();
        public static bool SetRoiTuDo;
        [SerializeField] protected bool jumUp = false;
        [SerializeField] protected bool roiTuDo = true;
        /// <summary>
        /// Seconds since the last periodic position send; SockSendServerAndReset sets it back to 0.
        /// </summary>
        private float _timeUpdate = 0;
        /// <summary>
        /// Position at the last periodic send, used for the 3-unit distance test in UpdateMove.
        /// </summary>
        private Vector3 _posUpdate = new Vector3(0, 0);
        /// <summary>
        /// Time, in Evtavel.Function.DateNow units, before which another jump request is not sent.
        /// </summary>
        private long _timeNhay = 0;
        /// <summary>
        /// Direction flags as of the previous UpdateKey; a missing key reads as false through
        /// GetKeyOld.
        /// </summary>
        private Dictionary<string, bool> _cacheKeyOn = new Dictionary<string, bool>();

        public Joystick moveJoystick;

        /// <summary>
        /// Finds the entry of CacheGameObject.ListDat nearest the player in 2D, ignoring z. Only an
        /// entry closer than 999 units counts, so with an empty list or all entries further away
        /// nothing moves, and a tie keeps the earlier index.
        /// </summary>
        protected void NamDatKhiVaoMap()
        {
            float minDistance = 999f;
            int nearestId = -1;
            for (short i = 0; i < CacheGameObject.ListDat.Count; i++)
            {
                Vector3 pos2 = CacheGameObject.ListDat[i].transform.position;
                float distance = Vector2.Distance(Cache.My.gameObject.transform.position, pos2);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestId = i;
                }
            }

            if (nearestId != -1)
            {
                // The index is narrowed to short for SetNamDat, and the ground shadow is updated
                // after the player has moved.
                this.SetNamDat((short) nearestId);
                Cache.My.UpdateCaiBong();
            }
        }

        /// <summary>
        /// Moves the player to the map's pos (x, y) for the current map id, keeping z, then snaps
        /// onto the nearest ground. An unknown map id leaves the player in place.
        /// </summary>
        public void ErrorMap()
        {
            string mapId = Cache.My.My.pos.map;
            var map = Cache.Map.Find(e => e.id == mapId);
            if (map == null)
            {
                return;
            }

            float pointX = (float) map.pos[0];
            float pointY = (float) map.pos[1];
            Cache.My.gameObject.transform.position =
                new Vector3(pointX, pointY, Cache.My.gameObject.transform.position.z);
            NamDatKhiVaoMap();
        }

        /// <summary>
        /// Puts the player 0.5 above the chosen ground object's y, keeping x and z; for example,
        /// ground at y = 2 gives y = 2.5. The new position is sent as [5, x, y] on channel "-2",
        /// then the idle action "dungyen" is set and camDiChuyen is cleared. An index beyond the
        /// list returns without change.
        /// </summary>
        private void SetNamDat(short id)
        {
            if (CacheGameObject.ListDat.Count <= id)
            {
                return;
            }
            
            GameObject myObject = CacheGameObject.ListDat[id].gameObject;
            Vector3 posMy = Cache.My.gameObject.transform.position;
            Vector3 obj = myObject.transform.position;
            posMy.y = obj.y + 0.5f;
            Cache.My.gameObject.transform.position = posMy;
            Vector3 pos = Cache.My.transform.position;
            Socket.Send("-2", new JArray {5, pos.x, pos.y});
            GroupPlayers.Instance.HideWhenNewJoin();
            Cache.My.UpdateAction("dungyen");
            Cache.My.camDiChuyen = false;
            NoticeZone.Instance.CallUpdate("", "");
        }

        /// <summary>
        /// Check.BeMoved receives false while auto attack is on and true otherwise, and movement is
        /// allowed only when it returns true.
        /// </summary>
        private bool CheckAllowMove()
        {
            if (MenuAutoAttackController.AutoAttack)
            {
                if (!Check.BeMoved(Cache.My.My.eff, false))
                {
                    return false;
                }
            }
            else
            {
                if (!Check.BeMoved(Cache.My.My.eff, true))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Any held direction sets Cache.EnterZone to false.
        /// </summary>
        private void CancelZone()
        {
            if (KeyEvent["Right"] || KeyEvent["Left"] || KeyEvent["Up"] || KeyEvent["Down"])
            {
                Cache.EnterZone = false;
            }
        }

        /// <summary>
        /// Sends the position through MyAction.SendPosToServer unless there is no local player or
        /// its action is "nhay", "roi" or "move".
        /// </summary>
        private static void UpdateSocket(bool t = true)
        {
            if (!Cache.My)
            {
                return;
            }

            if (Cache.My.My.action.action == "nhay" || Cache.My.My.action.action == "roi" ||
                Cache.My.My.action.action == "move")
            {
                return;
            }

            MyAction.SendPosToServer();
        }

        /// <summary>
        /// Also restarts the one-second timer, even when UpdateSocket skipped the send.
        /// </summary>
        public void SockSendServerAndReset(bool t = true)
        {
            InputGameEventKey.UpdateSocket(t);
            _timeUpdate = 0;
        }

        protected void UpdateMove()
        {
            // Frame rate is taken from the last frame only, so a deltaTime of 0.02 s shows "FPS:
            // 50".
            if (Setting.Int("showfps") == 1)
            {
                float fps = 1.0f / Time.deltaTime;
                CacheGameObject.FPS.text = "FPS: " + System.Math.Round(fps, 0).ToString();
            }

            Vector3 pos = Cache.My.gameObject.transform.position;
            CacheGameObject.PosMiniMap.text = "X:" + System.Math.Round(pos.x, 0).ToString() + " - Y:" +
                                              System.Math.Round(pos.y, 0).ToString();
            CancelZone();
            // When movement is blocked, all four flags are cleared and UpdateKey runs, so the
            // server learns of the stop before this returns.
            if (!CheckAllowMove())
            {
                KeyEvent["Left"] = false;
                KeyEvent["Right"] = false;
                KeyEvent["Up"] = false;
                KeyEvent["Down"] = false;
                UpdateKey();
                return;
            }

            // Periodic sync: the position is sent when the player is more than 3 units from the
            // last sent spot or a full second has passed, whichever comes first.
            _timeUpdate += Time.deltaTime;
            if (Vector3.Distance(_posUpdate, Cache.My.gameObject.transform.position) > 3f || _timeUpdate >= 1f)
            {
                this.SockSendServerAndReset(true);
                _posUpdate = Cache.My.gameObject.transform.position;
            }

            // Left and right held together cancel both and skip the rest of this frame, including
            // jump and death handling.
            if (Input.GetKey(KeyCode.LeftArrow) && Input.GetKey(KeyCode.RightArrow))
            {
                KeyEvent["Left"] = false;
                KeyEvent["Right"] = false;
                UpdateKey();
                return;
            }

            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                KeyEvent["Up"] = false;
            }

            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                KeyEvent["Down"] = false;
            }

            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                KeyEvent["Left"] = false;
            }

            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                KeyEvent["Right"] = false;
            }

            // Any direction released through Key.Up sends the position at once rather than waiting
            // for the periodic sync.
            if (Key.Up("left") || Key.Up("right") || Key.Up("down") || Key.Up("up"))
            {
                UpdateSocket(true);
            }

            if (Input.GetKey(KeyCode.UpArrow))
            {
                KeyEvent["Up"] = true;
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                KeyEvent["Down"] = true;
            }

            if (Input.GetKey(KeyCode.LeftArrow))
            {
                KeyEvent["Left"] = true;
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                KeyEvent["Right"] = true;
            }

            // Holding any arrow turns auto attack off.
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) ||
                Input.GetKey(KeyCode.RightArrow))
            {
                if (MenuAutoAttackController.AutoAttack)
                {
                    MenuAutoAttackController.Instance.TatAuto();
                    MenuAutoAttackController.AutoAttack = false;
                }
            }

            // With HP at or below 0 the flags are not forwarded. Pressing a direction while menuUI
            // is not open calls MyAction.MenuDie instead.
            if (MyAction.HP() <= 0)
            {
                bool isMenuActive = CallUI.UI("menuUI");
                if (!isMenuActive)
                {
                    if (KeyEvent["Left"] || KeyEvent["Right"] || KeyEvent["Up"] || KeyEvent["Down"])
                    {
                        MyAction.MenuDie();
                    }
                }

                return;
            }

            UpdateKey();
        }

        private bool GetKeyOld(string t)
        {
            return _cacheKeyOn.ContainsKey(t) && _cacheKeyOn[t];
        }

        /// <summary>
        /// Ends early without any send when Check.BeMoved with false rejects the current effects.
        /// </summary>
        private void UpdateKey()
        {
            if (!Check.BeMoved(Cache.My.My.eff, false))
            {
                return;
            }

            if (KeyEvent["Up"])
            {
                // Jumping needs MP of at least a percentage of max MP: 15 % in PK and 1 %
                // otherwise. With mpmax 1000 that is 150 or 10, and below it the Up flag is
                // dropped.
                float maxAllowMp = (float) Cache.My.My.info.chiso["mpmax"] *
                                   (float) (PvpInputUI.Static.IsPk() ? 15 : 1) / 100;
                if (Cache.My.My.info.chiso["mp"] < maxAllowMp)
                {
                    KeyEvent["Up"] = false;
                }
                else
                {
                    // A jump request ("jumpPK" in PK, "jump" otherwise) goes on channel "-30" at
                    // most once per 800 DateNow units while Up stays held.
                    if (_timeNhay < Evtavel.Function.DateNow())
                    {
                        Socket.Send("-30", new JArray((PvpInputUI.Static.IsPk() ? "jumpPK" : "jump")));
                        _timeNhay = Evtavel.Function.DateNow() + 800;
                    }
                }
            }

            // sendMove becomes true when any flag differs from the last sent state.
            bool sendMove = false;
            if (KeyEvent["Right"] != this.GetKeyOld("Right"))
            {
                sendMove = true;
            }

            if (KeyEvent["Left"] != this.GetKeyOld("Left"))
            {
                sendMove = true;
            }

            if (KeyEvent["Up"] != this.GetKeyOld("Up"))
            {
                sendMove = true;
            }

            if (KeyEvent["Down"] != this.GetKeyOld("Down"))
            {
                sendMove = true;
            }

            if (sendMove)
            {
                // When the change leaves no direction held, the final position is sent before the
                // direction message.
                if (!KeyEvent["Right"] && !KeyEvent["Left"] && !KeyEvent["Up"] && !KeyEvent["Down"])
                {
                    MyAction.SendPosToServer();
                }
            }

            // The cache is updated on every call, so a change is reported once and not repeated on
            // later frames.
            this._cacheKeyOn["Right"] = KeyEvent["Right"];
            this._cacheKeyOn["Left"] = KeyEvent["Left"];
            this._cacheKeyOn["Up"] = KeyEvent["Up"];
            this._cacheKeyOn["Down"] = KeyEvent["Down"];
            if (sendMove)
            {
                // The message is "Left,Right,Up,Down", with 1 for off and 2 for on; for example,
                // only Left held gives "2,1,1,1".
                Socket.SendString("-8",
                    this.Cover(KeyEvent["Left"]) + "," + this.Cover(KeyEvent["Right"]) + "," + this.Cover(KeyEvent["Up"]) +
                    "," + this.Cover(KeyEvent["Down"]));
            }
        }

        private byte Cover(bool s)
        {
            return (byte) (!s ? 1 : 2);
        }

        /// <summary>
        /// Move marks that the joystick set the flags, so its release can be told apart from
        /// arrow-key input.
        /// </summary>
        private void Start()
        {
            KeyEvent.Add("Up", false);
            KeyEvent.Add("Down", false);
            KeyEvent.Add("Left", false);
            KeyEvent.Add("Right", false);
            KeyEvent.Add("Move", false);
        }

        /// <summary>
        /// Does nothing until Cache.Id is set.
        /// </summary>
        protected void UpdateKeyToServer()
        {
            if (Cache.Id == null)
            {
                return;
            }

            this.UpdateKey();
        }

        private string _clone = "";

        private void Copy(string t)
        {
            GUIUtility.systemCopyBuffer = t;
        }

        /// <summary>
        /// F3 copies the player's x,y rounded to 2 decimals to the clipboard and appends the same
        /// pair, with a trailing comma, to _clone.
        /// </summary>
        protected void KeyUp()
        {
            if (Input.GetKeyDown(KeyCode.F3))
            {
                Copy(System.Math.Round(Cache.My.gameObject.transform.position.x, 2).ToString() + "," +
                     System.Math.Round(Cache.My.gameObject.transform.position.y, 2).ToString());
                _clone = _clone + System.Math.Round(Cache.My.gameObject.transform.position.x, 2).ToString() + "," +
                         System.Math.Round(Cache.My.gameObject.transform.position.y, 2).ToString() + ",";
            }
        }

        /// <summary>
        /// Joystick input sets Left, Right and Up from the sign of each axis and marks Move, but
        /// never sets Down. A vertical value of exactly -1 is treated like no input.
        /// </summary>
        protected void UpdateJoySticker()
        {
            if (this.moveJoystick.Horizontal != 0 || this.moveJoystick.Vertical != 0)
            {
                if (this.moveJoystick.Vertical != -1)
                {
                    KeyEvent["Left"] = this.moveJoystick.Horizontal < 0;
                    KeyEvent["Right"] = this.moveJoystick.Horizontal > 0;
                    KeyEvent["Up"] = this.moveJoystick.Vertical > 0;
                    KeyEvent["Move"] = true;
                    if (MenuAutoAttackController.AutoAttack)
                    {
                        MenuAutoAttackController.Instance.TatAuto();
                        MenuAutoAttackController.AutoAttack = false;
                    }

                    return;
                }
            }

            // On release, the flags are cleared only if the joystick had set them, and the
            // position is then sent once.
            if (KeyEvent["Move"])
            {
                KeyEvent["Move"] = false;
                KeyEvent["Left"] = false;
                KeyEvent["Right"] = false;
                KeyEvent["Up"] = false;
                UpdateSocket(true);
            }
        }
        
    }
}
