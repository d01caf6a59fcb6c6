/*
 * Runs the local player's automatic play each time CallBackThem is called. It eats food items from
 * the skill bar when HP or MP drop to set percentages, picks a mob target, reaches it and fires
 * ready skills at it, and picks up dropped items. Each throttle adds Time.deltaTime per call, so
 * its interval is real time only when CallBackThem runs once per frame. With no Cache.ClickId, the
 * nearest living mob is chosen. With a target, the player attacks within 2 units and walks by
 * simulated keys within 10 units and 2 units of height. Otherwise the player is placed beside the
 * target and the new position is sent.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using UnityEngine;

namespace Script.Main
{
    public class PlayModeAutoForPlayer : MonoBehaviour
    {
        /// <summary>
        /// Limits food checks to one every 0.5 seconds.
        /// </summary>
        private float _timeUseHp = 0;

        /// <summary>
        /// Uses at most one item per call. It walks the bar entries marked "item" in order and uses
        /// the first one that has a positive count, type2 "thucan", a level not above the player's
        /// and an hp attribute. It does nothing while Cache.TimeHp is still ahead of now, when
        /// autoHp is 0 or less, or when the player is dead. For example, hp 300 of 1000 is 30%,
        /// which triggers when autoHp is 30 or higher.
        /// </summary>
        void UseFoodHp()
        {
            if (Cache.TimeHp >= Function.DateNow()) return;
            if (Setting.Int("autoHp") <= 0) return;
            if (Cover.Long(Cache.My.My.info.chiso["hp"]) <= 0) return;
            if (Cover.Long(Cache.My.My.info.chiso["hp"]) /
                (float)Cover.Long(Cache.My.My.info.chiso["hpmax"]) * 100f <= Setting.Int("autoHp"))
            {
                foreach (JArray item in Cache.My.My.oskill.FindAll(e =>
                             e != null && e.Count >= 1 && e[1].ToString() == "item"))
                {
                    JObject itemInv = Cache.My.GetItem(item[0].ToString());
                    if (itemInv != null)
                    {
                        if (Cover.Int(itemInv["soluong"]) > 0)
                        {
                            JObject itemData = Cache.GetItem(Cover.String(itemInv["item"]));
                            if (itemData != null && itemData["type2"] != null && itemData["thuoctinh"] != null &&
                                itemData["type2"]
                                    .ToString() ==
                                "thucan"
                                && Cover.Int(itemData["level"]) <= Cover.Int(Cache.My.My.info.coban.level) &&
                                itemData["thuoctinh"].ToObject<JObject>()["hp"] != null)

                            {
                                SocketItem.UsedItem(item[0].ToString());
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like UseFoodHp but for MP, gated by Cache.TimeMp and autoMp and requiring an mp
        /// attribute; the alive check still reads hp.
        /// </summary>
        void UseFoodMp()
        {
            if (Cache.TimeMp >= Function.DateNow()) return;
            if (Setting.Int("autoMp") <= 0) return;
            if (Cover.Long(Cache.My.My.info.chiso["hp"]) <= 0) return;
            if (Cover.Long(Cache.My.My.info.chiso["mp"]) /
                (float)Cover.Long(Cache.My.My.info.chiso["mpmax"]) * 100f <= Setting.Int("autoMp"))
            {
                foreach (JArray item in Cache.My.My.oskill.FindAll(e =>
                             e != null && e.Count >= 1 && e[1].ToString() == "item"))
                {
                    JObject itemInv = Cache.My.GetItem(item[0].ToString());
                    if (itemInv != null)
                    {
                        if (Cover.Int(itemInv["soluong"]) > 0)
                        {
                            JObject itemData = Cache.GetItem(Cover.String(itemInv["item"]));
                            if (itemData != null && itemData["type2"] != null && itemData["thuoctinh"] != null &&
                                itemData["type2"]
                                    .ToString() ==
                                "thucan"
                                && Cover.Int(itemData["level"]) <= Cover.Int(Cache.My.My.info.coban.level) &&
                                itemData["thuoctinh"].ToObject<JObject>()["mp"] != null)

                            {
                                SocketItem.UsedItem(Cover.String(item[0]
                                    .ToString()));
                                return;
                            }
                        }
                    }
                }
            }
        }

        private float _time = 0;

        void AutoUseFood()
        {
            if (!Cache.My) return;
            if (Cover.Long(Cache.My.My.info.chiso["hp"]) <= 0) return;
            _timeUseHp += Time.deltaTime;
            // The timer only advances while the player is alive, and the HP and MP checks may each
            // use an item in the same tick.
            if (_timeUseHp < 0.5f) return;
            _timeUseHp = 0;
            UseFoodHp();
            UseFoodMp();
        }

        /// <summary>
        /// Does nothing unless MenuAutoAttackController.AutoAttack is on and the player is alive; a
        /// set Cache.ClickId means a target already exists.
        /// </summary>
        void AutoUseSkill()
        {
            if (!MenuAutoAttackController.AutoAttack) return;
            if (!Cache.My) return;
            if (Cover.Long(Cache.My.My.info.chiso["hp"]) <= 0) return;

            if (Cache.ClickId != null)
            {
                IsClick();
            }
            else
            {
                NonClick();
            }
        }

        float Distance(Vector2 a, Vector2 b)
        {
            return Vector2.Distance(a, b);
        }

        /// <summary>
        /// Looks through CacheGameObject.Players for mobs with hp above 0 and keeps the nearest one
        /// by 2D distance, ignoring z. A mob 9999 units away or more is never chosen. When nothing
        /// qualifies, no target is set.
        /// </summary>
        void NonClick()
        {
            string idClick = "";
            float distanceMax = 9999;
            foreach (KeyValuePair<string, Player.PlayerBase> item in CacheGameObject.Players)
            {
                if (item.Value != null && item.Value.My.info.chiso.ContainsKey("hp"))
                    if (item.Value.My.info.chiso["hp"] > 0 && item.Value.My.type == "mob")
                        if (Distance(Cache.My.transform.position, item.Value.transform.position) < distanceMax)
                        {
                            distanceMax = Distance(Cache.My.transform.position, item.Value.transform.position);
                            idClick = item.Key;
                        }
            }

            if (idClick.Length >= 1)
            {
                Screen.MenuPlayerMmo.SetIdClick = idClick;
            }
        }

        /// <summary>
        /// Collects the bar positions of skill entries that are off cooldown, allowed on the
        /// current map and affordable in MP, then uses one of them at random. indexKey counts every
        /// bar entry, including empty and item entries, so it is a bar slot index and not a
        /// position among skills.
        /// </summary>
        void AttackMethodDataEvent()
        {
            if (!Cache.My) return;
            List<sbyte> listSkillCanUse = new List<sbyte>();
            sbyte indexKey = -1;
            foreach (JArray item in Cache.My.My.oskill)
            {
                indexKey++;
                if (item != null && item.Count >= 1 && item[1].ToString() == "skill")
                {
                    string id = item[0].ToObject<string>();
                    var skillUserGet = Cache.My.My.skill.Find(x => x[0].ToObject<string>() == id);
                    // A bar skill missing from the player's skills, or from Cache.Skill below,
                    // ends the whole scan, so no skill is used on this call.
                    if (skillUserGet == null)
                    {
                        return;
                    }

                    // Index 2 of the player's skill entry is the time from which it is ready, and
                    // index 1 is its level.
                    if (Cover.Long(skillUserGet[2]) <= Function.DateNow())
                    {
                        //Skill cooldown ok
                        int level = Cover.Int(skillUserGet[1]);
                        //Find skill server data
                        var skillServerGet = Cache.Skill.Find(e => Cover.String(e["id"]) == id);
                        if (skillServerGet == null) return;
                        string typeSkill = Cover.String(skillServerGet["type"]);
                        // Skills of type bidong are never fired.
                        if (typeSkill == "bidong")
                        {
                            continue;
                        }

                        bool seaSkill = false;
                        if (skillServerGet["sea"] != null && Cover.Bool(skillServerGet["sea"]))
                        {
                            seaSkill = true;
                        }
                        // Only tancong skills are checked against the map: on a sea map they need
                        // the sea flag, elsewhere they must not have it, and with IndexMap -1
                        // there is no check.
                        if (typeSkill == "tancong")
                        {
                            if (Cache.IndexMap != -1)
                                if (Cache.Map[Cache.IndexMap].sea && !seaSkill)
                                {
                                    continue;
                                }
                            if (Cache.IndexMap != -1)
                                if (!Cache.Map[Cache.IndexMap].sea && seaSkill)
                                {
                                    continue;
                                }
                        }
                        // With typeMp 1 the cost is a percentage of mpmax, otherwise a flat
                        // amount; both grow by the level as a percent, using integer division. For
                        // example, mp 10 at level 25 gives 10 + 250/100 = 12, so a typeMp 1 skill
                        // needs 120 MP of a 1000 mpmax and any other skill needs 12 MP.
                        if (Cover.Byte(skillServerGet["typeMp"]) == 1)
                        {
                            int mpSkill = Cover.Int(skillServerGet["mp"]) +
                                          Cover.Int(skillServerGet["mp"]) * level /
                                          100;
                            if ((int)(Cover.Int(Cache.My.My.info.chiso["mpmax"]) * mpSkill /
                                      100f) <= Cover.Int(Cache.My.My.info.chiso["mp"]))
                            {
                                //Need enough mp to use skill

                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if ((int)(Cover.Int(skillServerGet["mp"]) +
                                      Cover.Int(skillServerGet["mp"]) * level /
                                      100) <= Cover.Int(Cache.My.My.info.chiso["mp"]))
                            {
                            }
                            else
                            {
                                continue;
                            }   
                            
                        }
                        //Check zoan skill and use zoan skill when equip skin
                        if(skillServerGet["zoan"] != null && Cover.Bool(skillServerGet["zoan"]) && Cache.My.Zoan)
                        {

                        }else {
                            // A skill flagged zoan is not added while Cache.My.Zoan is true; any
                            // other skill with a zoanUse list is added only when the current skin
                            // id is in that list.
                            if(skillServerGet["zoanUse"] != null) {
                                var zoanSkillArray = skillServerGet["zoanUse"].ToObject<JArray> ();
                                bool isSkin = false;
                                foreach (var zoanSkillIndex in zoanSkillArray)
                                {
                                    if((string)zoanSkillIndex == Cache.My.My.skin["id"])
                                    {
                                        isSkin = true;
                                        break;
                                    }
                                }
                                if(!isSkin) continue;
                            }
                            listSkillCanUse.Add(indexKey);
                            
                        }
                        
                    }
                }
            }

            // Random.Range with int bounds leaves out the upper bound, so every collected slot can
            // be picked.
            if (listSkillCanUse.Count > 0)
                Skill.UseSkill(listSkillCanUse[UnityEngine.Random.Range(0, listSkillCanUse.Count)]);
        }

        private bool _run = false;
        /// <summary>
        /// Clears Cache.ClickId when the target is gone, is not a mob or is dead, so the next call
        /// goes back to NonClick. It returns early while camDiChuyen is set or Check.BeAttacked is
        /// false.
        /// </summary>
        void IsClick()
        {
            if(Cache.My.camDiChuyen) return;
            if(!Check.BeAttacked()) return;
            if (Cache.ClickId == null) return;
            var player = CallUI.GetMy(Cache.ClickId);
            if (!player)
            {
                Cache.ClickId = null;
                return;
            }

            if (player.My.type != "mob")
            {
                Cache.ClickId = null;
                return;
            }

            if (Cover.Long(player.My.info.chiso["hp"]) <= 0)
            {
                Cache.ClickId = null;
                return;
            }


            _time += Time.deltaTime;
            // Movement and attacks happen at most once every 0.2 seconds.
            if (_time < 0.2f) return;
            _time = 0;
            Vector3 a = Cache.My.transform.position;
            Vector3 b = player.transform.position;
            float distance = Vector2.Distance(a, b);
            // Example: a target 1.5 units away is attacked; at 6 units with a height gap of 1 the
            // player walks; at 6 units with a gap of 3, or at 12 units, the player is placed next
            // to it.
            if (distance <= 2f)
            {
                //Tan cong
                AttackMethodDataEvent();
                ResetAllKey();

            }
            else if (distance <= 10 && Mathf.Abs(a.y - b.y) <= 2)
            {
                // Holds one horizontal key and releases the other; _run records that keys are
                // held, so ResetAllKey knows it has to release them.
                if (a.x < b.x)
                {
                    CameraGame.Instance.SetKeyEvent("Right", true);
                    CameraGame.Instance.SetKeyEvent("Left", false);
                    _run = true;
                }
                else
                {
                    CameraGame.Instance.SetKeyEvent("Left", true);
                    CameraGame.Instance.SetKeyEvent("Right", false);
                    _run = true;
                }
            }
            else
            {
                // Places the player 1 unit short of the target on the side it comes from: moving
                // from x 0 toward a target at x 20 gives x 19.
                float minusPos = 1f;
                if (a.x < b.x)
                {
                    b.x -= minusPos;
                }
                else
                {
                    b.x += minusPos;
                }

                Cache.My.SetXY(b.x, b.y);

                Cache.My.SetNamDat();
                ResetAllKey();
                MyAction.SendPosToServer();
            }
        }
        /// <summary>
        /// Only acts after the walking branch has pressed keys. It clears _run first, so the
        /// release happens once per walk, then releases all four direction keys, sets the action to
        /// dungyen and calls SockSendServerAndReset.
        /// </summary>
        void ResetAllKey()
        {
            if(!_run) return;
            if (_run)
            {
                _run = false;
            }

            CameraGame.Instance.SetKeyEvent("Left", false);
            CameraGame.Instance.SetKeyEvent("Right", false);
            CameraGame.Instance.SetKeyEvent("Up", false);
            CameraGame.Instance.SetKeyEvent("Down", false);
            Cache.My.UpdateAction("dungyen");
            CameraGame.Instance.SockSendServerAndReset(true);
        }

        private float _timePickItem = 0;

        /// <summary>
        /// Every 0.5 seconds, drops expired entries from the pick list, which maps ids to expiry
        /// times in Function.DateNow units. When autoPick is 1, it then tries each item object on
        /// the map that is not already listed. Expired keys are gathered first and removed
        /// afterwards, so nothing is removed during the enumeration.
        /// </summary>
        void CallUpdatePickItem()
        {
            _timePickItem += Time.deltaTime;
            if (_timePickItem < 0.5f) return;
            _timePickItem = 0;
            var listRemove = new List<string>();
            foreach (var itemCallPickUp in Setting.GetListPickItem())
            {
                if (itemCallPickUp.Value < Function.DateNow())
                {
                    listRemove.Add(itemCallPickUp.Key);
                }
            }

            foreach (var item in listRemove)
            {
                Setting.GetListPickItem().Remove(item);
            }

            if (Setting.Int("autoPick") != 1) return;
            foreach (var item in CacheGameObject.Players)
            {
                var player = item.Value;
                if (player.My.type != "item") continue;
                if (!Setting.GetListPickItem().ContainsKey(player.My.id))
                {
                    // An item is listed for 2000 units before any other check, so each drop is
                    // tried at most once per window, even when it is skipped below.
                    Setting.GetListPickItem().Add(player.My.id, Function.DateNow() + 2000);
                    JToken jServer = player.My.scripts["server"];
                    if (jServer == null) continue;
                    // Only drops whose server data uid equals Cache.Id go further.
                    if (Cover.String(jServer["uid"]) != Cache.Id) continue;
                    JToken jData = jServer["data"];
                    if (jData == null) continue;
                    if (jData["id"] != null)
                    {
                        string idItem = Cover.String(jData["id"]);
                        // When the drop's data id is itself a key in the pick list, the map
                        // object's entry is extended to 70000 units and the drop is not picked.
                        if (Setting.GetListPickItem().ContainsKey(idItem))
                        {
                            //Thuoc roi bo ne
                            Setting.GetListPickItem()[player.My.id] = Function.DateNow() + 70000;
                            continue;
                        }
                    }

                    JObject itemData = Cache.GetItem(Cover.String(jData["item"]));
                    if (itemData == null) continue;

                    // Items of type trangbi are filtered by phamchat: 0 or 1 uses pickTrang, 2
                    // pickXanh, 3 pickTim and 4 pickCam, where a setting of 0 skips the item.
                    // Higher phamchat values and every other item type are always picked.
                    if (itemData["type"] != null && Cover.String(itemData["type"]) == "trangbi")
                    {
                        //Đồ open box .
                        byte phamChat = Cover.Byte(jData["phamchat"]);
                        bool skip = (phamChat <= 1 && Setting.Int("pickTrang") == 0)
                                    || (phamChat == 2 && Setting.Int("pickXanh") == 0)
                                    || (phamChat == 3 && Setting.Int("pickTim") == 0)
                                    || (phamChat == 4 && Setting.Int("pickCam") == 0);
                        if (!skip)
                        {
                            Script.MethodEvent.Shop.SocketItemMap.XuLyNhatDo(player.My.id);
                        }
                    }
                    else
                    {
                        Script.MethodEvent.Shop.SocketItemMap.XuLyNhatDo(player.My.id);
                    }
                }
            }
        }

        /// <summary>
        /// Food is handled first, then skills and targeting, then picking, all in this single call.
        /// </summary>
        protected void CallBackThem()
        {
            AutoUseFood();
            AutoUseSkill();
            //Update pick item
            CallUpdatePickItem();
        }
    }
}
