/*
 * Moves one player each time MoveNow is called. ChayODay runs the falling step, then the check for
 * walking off ground, then a jump attempt, then horizontal movement driven by the KeyEvent flags
 * that UpdateKey sets. Ground is found by testing CacheGameObject.ListDat colliders against
 * My.myCollider, and sideways blocking uses ListCamDi and MapBlock. The flags jumUp and roiTuDo
 * are shared between the per-call code and DOTween callbacks. A jump tweens y upward, and its
 * completion sets roiTuDo again after 0.1 s so the falling step takes over.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Script.Evtavel.JSON;
using UnityEngine;
using static Script.Evtavel.Function;
using Vector3 = UnityEngine.Vector3;

namespace Script.Main.Player
{
    public class PlayersMoveSocket : MonoBehaviour
    {
        /// <summary>
        /// Awake creates the five keys. UpdateKey ignores other names, and GetStatus or ChayODay
        /// throw KeyNotFoundException if they read a key before Awake has run.
        /// </summary>
        [NonSerialized] protected Dictionary<string, bool> KeyEvent = new Dictionary<string, bool>();

        /// <summary>
        /// jumUp is true while the jump tween runs; it stops RoiTuDoEvent, NhayLen and the idle
        /// reset for two held keys.
        /// </summary>
        [SerializeField] protected bool jumUp;
        /// <summary>
        /// When roiTuDo is true, RoiTuDoEvent moves the player down every call. It is cleared on
        /// landing and set again by DangChayThiRoi, jump completion, a jump being interrupted, or
        /// UpdateRoiTuDo.
        /// </summary>
        [SerializeField] protected bool roiTuDo = true;
        /// <summary>
        /// _timeRoiTuDo is the elapsed fall time, and fall speed grows linearly with it (see
        /// RoiTuDoEvent).
        /// </summary>
        private float _timeRoiTuDo;
        private float _timeMove;

        /// <summary>
        /// This flag is set when a jump touches MapBlockUp. It blocks further jumps until
        /// RoiTuDoEvent lands the player on ground and clears it.
        /// </summary>
        private bool
            _camNhayLenDoVaChamVoiKhoiBlockUp;

        private PlayerBase My;

        private string _move = "left";
        /// <summary>
        /// _yDat holds the landing height picked by GetYDat. _idDat is the index of that ground, or
        /// -1 when no landing is pending.
        /// </summary>
        private float _yDat;

        private short _idDat = -1;

        /// <summary>
        /// Returns the index of the first ListDat collider that touches the player's collider and
        /// whose pivot y is at or below the player's y, or -1 if none does.
        /// </summary>
        private short CheckChamDat()
        {
            var position = gameObject.transform.position;

            for (int i = 0; i < CacheGameObject.ListDat.Count; i++)
            {
                // y cũ
                var oldY = position.y;
                // Ground whose pivot lies above the player is skipped, so touching a platform from
                // below does not count as standing on it.
                if (CacheGameObject.ListDat[i].transform.position.y <= oldY)
                {
                    if (CacheGameObject.ListDat[i].IsTouching(My.myCollider))
                    {
                        return (short)i;
                    }
                }
            }

            return -1;
        }

        private void Action(string acName)
        {
            My.UpdateAction(acName);
        }

        /// <summary>
        /// Sets the landing height to the ground pivot's y plus 0.5; for example, ground at y 2
        /// gives a landing y of 2.5. An index past the list end leaves both fields unchanged.
        /// </summary>
        private void GetYDat(short id)
        {
            if (CacheGameObject.ListDat.Count <= id)
            {
                return;
            }

            var vectorDat = CacheGameObject.ListDat[id].gameObject.transform.position;
            _yDat = vectorDat.y + 0.5f;
            _idDat = id;
        }
        
        /// <summary>
        /// The falling step has two branches. With ground touching, the player drops but is snapped
        /// to _yDat once reaching it. Without ground, it drops freely unless Check.BeEffected
        /// holds. Drop per call is 3 × t × 9.8 × deltaTime: at t = 1 s and 60 fps that is about
        /// 0.49 units per frame, and on the first frame after a reset (t ≈ 0.016) about 0.0075.
        /// </summary>
        private void RoiTuDoEvent()
        {
            if (!roiTuDo || jumUp) return;
            if (My.camDiChuyen) return;
            var f = CheckChamDat();


            if (f >= 0)
            {
                GetYDat(f);
                Action("roi");
                // Only a negative timer is replaced by 1. After a reset to 0 the timer restarts
                // from 0, so each fall begins slowly.
                _timeRoiTuDo = _timeRoiTuDo < 0 ? 1f : _timeRoiTuDo;
                _timeRoiTuDo += Time.deltaTime;
                var gravity = 3f * _timeRoiTuDo;
                var position = gameObject.transform.position;
                position.y -= (gravity * 9.8f * Time.deltaTime);
                if (_idDat != -1)
                {
                    var oldY = position.y;
                    // Landing: once the new y reaches _yDat, the position is clamped and all fall
                    // state is cleared, including the block-up jump lock.
                    if (oldY <= _yDat)
                    {
                        _timeRoiTuDo = 0;
                        roiTuDo = false;
                        _idDat = -1;
                        position.y = _yDat;
                        _yDat = 0;
                        _camNhayLenDoVaChamVoiKhoiBlockUp = false;
                    }
                }

                gameObject.transform.position = position;
                // _idDat is -1 here only after a landing in this call, so the idle action is shown
                // at the moment of touchdown.
                if (_idDat == -1)
                {
                    Action("dungyen");
                    _camNhayLenDoVaChamVoiKhoiBlockUp = false;
                }
            }
            else
            {
                // check có hiệu ứng bị làm chậm không
                if (Check.BeEffected(My.My.eff))
                {
                    Action("roi");
                    return;
                }

                _timeRoiNao += Time.deltaTime;
                if (_timeRoiNao >= 10.02f)
                {
                    _timeRoiNao = 0f;
                }

                Action("roi");
                _timeRoiTuDo = _timeRoiTuDo < 0 ? 1f : _timeRoiTuDo;
                _timeRoiTuDo += Time.deltaTime;
                var gravity = 3f * _timeRoiTuDo;
                var position = gameObject.transform.position;
                position.y -= (gravity * 9.8f * Time.deltaTime);
                gameObject.transform.position = position;
            }

            // Falling below MinY moves the player to MaxY. For the local player (id equal to
            // Cache.Id), CameraGame.Instance.ErrorMap() is also called.
            if (gameObject.transform.position.y < Cache.MapSize.MinY)
            {
                var position = gameObject.transform.position;
                position.y = Cache.MapSize.MaxY;
                gameObject.transform.position = position;
                if (My.My.id == Cache.Id)
                {
                    CameraGame.Instance.ErrorMap();
                }
            }
        }

        /// <summary>
        /// While a horizontal key is held and the player is neither falling nor jumping, a lost
        /// ground contact starts a fall. A missing collider leaves the state alone.
        /// </summary>
        private void DangChayThiRoi()
        {
            if (KeyEvent["Left"] || KeyEvent["Right"])
            {
                if (!roiTuDo && !jumUp)
                {
                    if (My.myCollider == null) return;
                    var f = CheckChamDat();
                    if (f != -1)
                    {
                        _timeRoiTuDo = 0f;
                        roiTuDo = false;
                        return;
                    }

                    roiTuDo = true;
                }
            }
        }

        /// <summary>
        /// The guards run in order: sea map, Check.BeMoved, the block-up lock, an active jump, and
        /// finally the Up key. A jump is refused if its peak would exceed MaxY - 2; for example, y
        /// 15 plus jump 4 gives 19, which is over 18 when MaxY is 20.
        /// </summary>
        private async void NhayLen()
        {
            if (Cache.IndexMap != -1)
            {
                if (Cache.Map[Cache.IndexMap].sea)
                {
                    return;
                }
            }
            if(!CheckAllowMove())
            {
                return;
            }
            if (_camNhayLenDoVaChamVoiKhoiBlockUp)
            {
                return;
            }
            if (jumUp) return;

            if (KeyEvent["Up"])
            {
                var position = gameObject.transform.position;
                var posY = position.y;


                float maxPosY = posY +  My.GetJump();
                if (maxPosY > Cache.MapSize.MaxY - 2f)
                {
                    return;
                }

                if (CacheGameObject.MapBlockUp)
                {
                    if (My.myCollider.IsTouching(CacheGameObject.MapBlockUp))
                    {
                        return;
                    }
                }

                // The flags change before the tween starts, so the falling step stops at once and
                // NhayLen will not start a second jump.
                _timeRoiTuDo = 0;
                jumUp = true;
                roiTuDo = false;
                // The effect depends on My.CheckChamDatz(): "jumpfromland" when it is true,
                // otherwise "jumpupnew".
                if (My.CheckChamDatz())
                {
                    SkillCollider.Add(My.My.id, "jumpfromland", "eff");
                }
                else
                {
                    SkillCollider.Add(My.My.id, "jumpupnew", "eff");
                }

                Action("nhay");

                // The rise lasts 0.7 s with OutQuad easing. DOKill(false) stops the tween without
                // running OnComplete, so each abort path sets jumUp and roiTuDo itself.
                gameObject.transform.DOMoveY(maxPosY, 0.7f).SetEase(Ease.OutQuad).OnUpdate(() =>
                {
                    if (!My.camDiChuyen)
                    {
                        Action("nhay");
                    }
                    else
                    {
                        gameObject.transform.DOKill(false);
                        jumUp = false;
                        roiTuDo = true;
                    }

                    // Hitting MapBlockUp mid-rise ends the jump, starts a fall and sets the lock
                    // that refuses new jumps until landing.
                    if (CacheGameObject.MapBlockUp)
                    {
                        if (My.myCollider.IsTouching(CacheGameObject.MapBlockUp))
                        {
                            gameObject.transform.DOKill(false);
                            jumUp = false;
                            roiTuDo = true;
                            _camNhayLenDoVaChamVoiKhoiBlockUp = true;
                        }
                    }
                }).OnComplete(async () =>
                {
                    jumUp = false;
                    if (!My.camDiChuyen)
                    {
                        Action("roi");
                    }

                    await SetTimeOut(0.1f);
                    roiTuDo = true;
                } );
            }
        }

        /// <summary>
        /// _timeMoveShow throttles the walking effect to one "moveLands" every 0.2 s of grounded
        /// movement, and only on a known map that is not sea.
        /// </summary>
        private float _timeMoveShow = 0;

        /// <summary>
        /// RoiTuDoEvent runs before the horizontal step, because vectorPlayer is read after it and
        /// would otherwise overwrite its y change.
        /// </summary>
        private void ChayODay()
        {
            // Roi tu do
            RoiTuDoEvent();
            DangChayThiRoi();

            // Nhay
            if (!jumUp) NhayLen();
            // Holding both keys on the ground clears both and shows idle. In the air both stay
            // set, and the left and right steps cancel when both sides are free.
            if (KeyEvent["Right"] && KeyEvent["Left"])
            {
                if (!roiTuDo && !jumUp)
                {
                    KeyEvent["Right"] = false;
                    KeyEvent["Left"] = false;
                    Action("dungyen");
                    return;
                }
            }

            // Speed stays 0 without a horizontal key, so the block below moves nothing.
            float speed = 0;
            if (KeyEvent["Left"] || KeyEvent["Right"])
            {
                speed = My.GetSpeed();
                if (!roiTuDo && !jumUp)
                {
                    _timeMoveShow += Time.deltaTime;
                    if (_timeMoveShow >= 0.2f)
                    {
                        _timeMoveShow = 0;
                        if (Cache.IndexMap != -1)
                        {
                            if (!Cache.Map[Cache.IndexMap].sea)
                            {
                                SkillCollider.Add(My.My.id, "moveLands", "eff");
                            }
                        }
                    }
                }
            }

            var vectorPlayer = gameObject.transform.position;
            if (KeyEvent["Left"])
            {
                if (CheckLeft())
                {
                    vectorPlayer.x -= speed * Time.deltaTime;
                }
            }

            if (KeyEvent["Right"])
            {
                if (CheckRight())
                {
                    vectorPlayer.x += speed * Time.deltaTime;
                }
            }


            // Action precedence is jump over fall over move, checked by assigning in that order.
            if (KeyEvent["Right"] || KeyEvent["Left"])
            {
                HandleMove();

                string actNow = "move";
                if (roiTuDo)
                {
                    actNow = "roi";
                }

                if (jumUp)
                {
                    actNow = "nhay";
                }

                Action(actNow);
                gameObject.transform.position = vectorPlayer;
            }
        }


        private float _timeRoiNao;
        private void HandleMove()
        {
            if (KeyEvent["Left"])
            {
                _move = "left";
                My.UpdateMove(_move);
            }

            if (KeyEvent["Right"])
            {
                _move = "right";
                My.UpdateMove(_move);
            }
        }

        /// <summary>
        /// Refuses movement when half a unit to the right would pass MaxX. For example, x 9.6 with
        /// MaxX 10 gives 10.1, so the move is blocked. It also refuses when CheckCamDi finds a
        /// blocker on the right.
        /// </summary>
        private bool CheckRight()
        {
            if (Cache.MapSize.MaxX < gameObject.transform.position.x + 0.5f)
            {
                return false;
            }


            if (CheckCamDi(true) != -1)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Mirrors CheckRight: it blocks when x - 0.5 falls below MinX or when a blocker lies on
        /// the left.
        /// </summary>
        private bool CheckLeft()
        {
            if (Cache.MapSize.MinX > gameObject.transform.position.x - 0.5f)
            {
                return false;
            }

            if (CheckCamDi(false) != -1)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// If MapBlock exists and does not touch the player, the answer is -1 without checking
        /// ListCamDi. Otherwise it returns the first touching ListCamDi collider on the moving
        /// side; a collider at exactly the player's x counts for both directions.
        /// </summary>
        private short CheckCamDi(bool right = false)
        {
            var position = gameObject.transform.position;

            if (CacheGameObject.MapBlock)
            {
                if (!CacheGameObject.MapBlock.IsTouching(My.myCollider))
                {
                    return -1;
                }
            }


            for (int i = 0; i < CacheGameObject.ListCamDi.Count; i++)
            {
                var position1 = CacheGameObject.ListCamDi[i].transform.position;
                if (!right)
                {
                    if (position1.x > position.x)
                    {
                        continue;
                    }
                }

                if (right)
                {
                    if (position1.x < position.x)
                    {
                        continue;
                    }
                }

                if (CacheGameObject.ListCamDi[i].IsTouching(My.myCollider))
                {
                    return (short)i;
                }
            }

            return -1;
        }

        private bool CheckAllowMove()
        {
            if (!Check.BeMoved(My, false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// My is fetched from the same GameObject, and the key flags are created here. MoveNow
        /// depends on both, so it must not run before Awake.
        /// </summary>
        void Awake()
        {
            My = GetComponent<PlayerBase>();
            KeyEvent["Left"] = false;
            KeyEvent["Right"] = false;
            KeyEvent["Up"] = false;
            KeyEvent["Down"] = false;
            KeyEvent["Space"] = false;
            _run = true;
        }

        /// <summary>
        /// Releasing a held Left or Right switches the action to idle before the flag is stored;
        /// pressing a key changes only the flag.
        /// </summary>
        public void UpdateKey(string t, bool a)
        {
            if (!KeyEvent.ContainsKey(t))
            {
                return;
            }


            if (KeyEvent[t] && t == "Right" && !a)
            {
                Action("dungyen");
            }

            if (KeyEvent[t] && t == "Left" && !a)
            {
                Action("dungyen");
            }


            KeyEvent[t] = a;
        }

        /// <summary>
        /// Throws KeyNotFoundException for any name other than the five created in Awake.
        /// </summary>
        public bool GetStatus(string t)
        {
            return KeyEvent[t];
        }

        public void UpdateRoiTuDo(bool a = true)
        {
            roiTuDo = a;
        }

        private bool _run;

        /// <summary>
        /// This is the movement entry point: each call advances one step using Time.deltaTime, and
        /// it does nothing until Awake has set _run.
        /// </summary>
        public void MoveNow()
        {
            if (!_run)
            {
                return;
            }

            ChayODay();
        }
    }
}
