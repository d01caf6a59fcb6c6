/*
 * Applies map messages to the scene. Handlers take JSON arrays or objects, read ids, positions and
 * scripts from them, and create, move or remove the matching objects through CallUI and
 * CacheGameObject. A full map snapshot goes through GetAllEvent, which builds npcs, then mobs,
 * then items, then players. Each entry becomes a UsersClass with a type and img before
 * CallUI.CreatePlayer, and partial updates reuse the same builders. When a mob update names an
 * object that is not present, ReLoadMap asks for the map again, throttled by the shared static
 * _time.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.Main;
using Script.Main.Player;
using Script.MethodExtension;
using UnityEngine;
using JsonConvert = Newtonsoft.Json.JsonConvert;
using Math = System.Math;

namespace Script.MethodEvent
{
    public class ElementOnMap : MonoBehaviour
    {
        /// <summary>
        /// The earliest Function.DateNow() value at which ReLoadMap may send again. Being static,
        /// it is shared by every caller.
        /// </summary>
        static long _time;

        public static void ReLoadMap()
        {
            // Throttle: after a send at DateNow 10000, _time becomes 12000. A call at 11999
            // returns without sending, and one at 12000 sends again.
            if (_time > Function.DateNow()) return;
            _time = Function.DateNow() + 2000;
            // The request is the list [2], serialized to JSON and sent under the "-2" socket key.
            var socket = "-2";
            var list = new ArrayList();
            list.Add(2);
            Socket.Send(socket,(JsonConvert.SerializeObject(list)));
        }

        public static void Chat(JArray t)
        {
            // t[0] is the user id and t[1] the text. The message is dropped when CallUI.GetMy
            // finds no object for that id.
            var uid = Cover.String(t[0]);
            var content = Cover.String(t[1]);
            var pl = CallUI.GetMy(uid);
            if (pl)
            {
                pl.Chat(content);
            }
        }

        public static void UpdateJumpPlayer(JArray t)
        {
            var id = Cover.String(t[0]);
            var player = CallUI.GetMy(id);
            if (player)
            {
                // Each jump message bumps the counter, but for an inactive object it goes straight
                // back to 0, so a hidden player never builds up jumps.
                player.Jump++;
                if (!player.gameObject.activeSelf)
                {
                    player.Jump = 0;
                }
            }
        }

        public static void RenderObjectToMap(JArray t)
        {
            // A t[0] that is not a JObject becomes null here, and GetAllEvent then returns without
            // building anything.
            var data = t[0] as JObject;
            GetAllEvent(data);
        }

        public static void LeaveMapPlayer(JArray t)
        {
            var userId = t[0].ToObject<string>();
            // The leave skill is added before the lookup, so it runs even when no object exists
            // for this id. The cache entry is likewise removed whether or not an object was found.
            Skill.AddOnly("thoatgame", "dctt", userId, null, null);
            var player = CallUI.GetPlayer(userId);
            if (player)
            {
                Destroy(player.gameObject);
            }

            if (GroupPlayers.Instance.HaveInGroup(userId))
            {
                GroupPlayers.Instance.UpdateShowBar(userId, false);
            }

            CacheGameObject.Players.Remove(userId);
        }

        public static void UpdateMovePlayer(JArray t)
        {
            // t holds [id, x, y]. Only x and y of the transform change and z is kept. Unlike
            // UpdateMovePlayer2, My.pos is not written.
            var id = t[0].ToObject<string>();
            var toX = t[1].ToObject<float>();
            var toY = t[2].ToObject<float>();
            var pl = CallUI.GetPlayer(id);
            if (pl == null) return;
            Vector3 pos;

            // For an inactive object, snap to the target, reset the action to "dungyen" and
            // recheck culling at the new spot.
            if (!pl.gameObject.activeSelf)
            {
                pos = pl.transform.position;
                pos.x = toX;
                pos.y = toY;
                pl.transform.position = pos;
                pl.UpdateAction("dungyen");
                CacheGameObject.CullingMap.CheckCulling(pl.gameObject);
                return;
            }

            var posOld = pl.transform.position;
            // The transform is written only when an axis differs by more than 0.0001. Going from x
            // 5.00000 to 5.00005 leaves it untouched, though culling is still rechecked.
            var a = 0.0001f;
            if (Math.Abs(posOld.x - toX) > a || Math.Abs(posOld.y - toY) > a)
            {
                posOld.x = toX;
                posOld.y = toY;
                pl.transform.position = posOld;
            }

            CacheGameObject.CullingMap.CheckCulling(pl.gameObject);
        }
        
        public static void UpdateMovePlayer2(JArray t)
        {
            // Same snap as the inactive branch of UpdateMovePlayer, but applied to active objects
            // too, and the target is also stored in My.pos.
            var id = t[0].ToObject<string>();
            var toX = t[1].ToObject<float>();
            var toY = t[2].ToObject<float>();
            var pl = CallUI.GetPlayer(id);
            if (pl == null) return;
            Vector3 pos;

            pl.My.pos.x = toX;
            pl.My.pos.y= toY;
            pos = pl.transform.position;
            pos.x = toX;
            pos.y = toY;
            pl.transform.position = pos;
            pl.UpdateAction("dungyen");
            CacheGameObject.CullingMap.CheckCulling(pl.gameObject);
        }

        public static void Player(JArray t)
        {
            // t[0] carries the player as a JSON string, not an object. CreatePlayer is called
            // without first removing an object with the same id, unlike the snapshot overload
            // below.
            var my = JsonConvert.DeserializeObject<UsersClass>(t[0].ToObject<string>());
            my.type = "player";
            my.img = "object";
            CallUI.CreatePlayer(my);
            Skill.AddOnly("vaomap", "dctt", my.id, null, null);
            
            if (GroupPlayers.Instance.HaveInGroup(my.id))
            {
                GroupPlayers.Instance.UpdateShowBar(my.id, true);
            }
        }

        static void Player(JObject player)
        {
            // Snapshot form: reads the "my" object and deletes any existing object with that id
            // before creating it again.
            var my = player["my"].ToObject<JObject>().ToObject<UsersClass>();
            my.type = "player";
            my.img = "object";
            var p = CallUI.GetMy(my.id);
            if (p != null) CallUI.DelPlayer(my.id);
            CallUI.CreatePlayer(my);
        }

        static void XyLyDanhSachPlayer(List<JObject> players)
        {
            foreach (var player in players)
            {
                Player(player);
            }
        }

        static void XuLyDanhSachNpc(List<JObject> npcs)
        {
            foreach (var npc in npcs)
            {
                var log = new UsersClass();
                log.id = npc["id"].ToObject<string>();
                log.name = npc["name"].ToObject<string>();
                // pos is an array [x, y] and is converted once per axis.
                log.pos.x = npc["pos"].ToObject<List<float>>()[0];
                log.pos.y = npc["pos"].ToObject<List<float>>()[1];
                log.action.action = "dungyen";
                log.action.move = "left";
                log.img = "object";
                log.type = "npc";
                // Without a script, the npc keeps img "object" and an empty skin. With script type
                // "img", every key except "type" is copied into skin, so {type:"img", a:"b"} gives
                // skin["a"] = "b". Type "only" switches img to "only".
                if (npc["script"] != null)
                {
                    if (npc["script"]["type"].ToString() == "img")
                    {
                        log.img = "object";
                        var dic = npc["script"].ToObject<Dictionary<string, string>>();
                        foreach (var pair in dic)
                        {
                            if (pair.Key == "type") continue;
                            log.skin[pair.Key] = pair.Value;
                        }
                    }

                    if (npc["script"]["type"].ToString() == "only")
                    {
                        log.img = "only";
                    }
                }
                // The whole npc object is kept as scripts, not just its script part.
                log.scripts = npc;
                CallUI.CreatePlayer(log);
            }
        }

        static void XuLyDanhSachMob(List<JObject> mobs)
        {
            foreach (var mob in mobs)
            {
                var log = new UsersClass();

                // Each mob needs id, x, y, info.chiso, eff and a data object holding name, script
                // and coban. With no data, the name lookup below throws on null.
                log.scripts = mob["data"] as JObject;
                
                log.id = mob["id"].ToObject<string>();
                log.pos.x = mob["x"].ToObject<float>();
                log.pos.y = mob["y"].ToObject<float>();
                log.info.chiso = Cover.CoverChiSo(mob["info"]["chiso"]);

                var data = mob["data"] as JObject;

                log.name = data["name"].ToObject<string>();
                log.eff = mob["eff"].ToObject<List<JArray>>();

                var script = data["script"].ToObject<JObject>();
                var coBan = Cover.CoverCoBan(data["coban"]);
                log.info.coban = coBan;

                // Any script type other than "img" ends as "only". For "img", every other key
                // becomes a skin entry and img becomes "object".
                log.img = script["type"].ToString();
                if (log.img == "img")
                {
                    foreach (var scr in script)
                    {
                        if (scr.Key == "type") continue;
                        log.skin[scr.Key] = scr.Value.ToObject<string>();
                    }

                    log.img = "object";
                }
                else
                {
                    log.img = "only";
                }


                log.type = "mob";
                log.action.action = "dungyen";
                log.action.move = "left";

                CallUI.CreatePlayer(log);
            }
        }

        static void XuLyDanhSachItem(List<JObject> items)
        {
            foreach (var item in items)
            {
                // An item is skipped silently when it has no data, or when its catalog entry from
                // Cache.GetItem(data.item) is missing or has no img.
                if (item["data"] != null)
                {
                    var server = item["data"].ToObject<JObject>();
                    var script = new JObject();
                    var itemdata = Cache.GetItem(Cover.String(server["item"]));
                    if (itemdata != null && itemdata["img"] != null)
                    {
                        var img = itemdata["img"].ToObject<JObject>();
                        var src = Cover.String(img["src"]);
                        var num = Cover.Int(img["num"], 0);

                        // Builds a one-animation script with scale 0.7 and frame time 0.1, and a
                        // "dungyen" action listing frames 0 to num-1. num 3 gives [0,1,2], while
                        // num 0 gives an empty list.
                        script["type"] = "only";
                        script["src"] = src;
                        script["scale"] = new JArray { .7f, .7f };
                        script["num"] = num;
                        script["time"] = .1f;
                        script["action"] = new JObject();
                        var arr = new JArray();
                        for (var i = 0; i < num; i++)
                        {
                            arr.Add(i); 
                        }
                        
                        script["action"]["dungyen"] = arr;

                        // The object's scripts pair the generated script with the raw server item.
                        var s = new JObject();
                        s["script"] = script;
                        s["server"] = item; 

                        CallUI.CreatePlayer(new UsersClass
                        {
                            id = item["id"].ToObject<string>(),
                            pos =
                            {
                                x = item["x"].ToObject<float>(),
                                y = item["y"].ToObject<float>()
                            },
                            name = itemdata["name"].ToObject<string>(),
                            img = "only",
                            type = "item",
                            action =
                                {
                                    action = "dungyen",
                                    move = "left"
                                },
                            scripts = s,
                        });
                    }
                }
            }
        }

        public static void GetAllEvent(JObject eventData)
        {
            // All four lists must be present. If any key is missing, nothing at all is built.
            if (eventData == null) return;
            if (eventData["npc"] == null) return;
            if (eventData["mob"] == null) return;
            if (eventData["item"] == null) return;
            if (eventData["player"] == null) return;

            XuLyDanhSachNpc(eventData["npc"].ToObject<List<JObject>>());
            XuLyDanhSachMob(eventData["mob"].ToObject<List<JObject>>());
            XuLyDanhSachItem(eventData["item"].ToObject<List<JObject>>());
            XyLyDanhSachPlayer(eventData["player"].ToObject<List<JObject>>());
        }

        public static void InsertMobFromWork(JArray t)
        {
            var mobs = t[0].ToObject<List<JObject>>();
            foreach (var mob in mobs)
            {
                // Each mob is matched to Cache.ListMob by uid and gets its data from the cache.
                // Unmatched mobs keep whatever data they already carried, which XuLyDanhSachMob
                // requires.
                var uid = mob["uid"].ToObject<string>();
                var data =  Cache.ListMob.Find(x => x["uid"].ToString() == uid);
                if (data != null)
                {
                    mob["data"] = data;
                }
            }
           
            XuLyDanhSachMob(mobs);
        }

        public static void UpdateListItem(JArray t)
        {
            var data = t[0].ToObject<List<JObject>>();
            XuLyDanhSachItem(data);
        }
        
        public static void UpdateMobMove(ArrayList dataALl)
        {
            var needReload = false;
            // dataALl[1] holds entries [uid, x]. Only x is applied, and y stays as it is.
            var mobs = JArray.FromObject(dataALl[1]);
            foreach(JArray arr in mobs)
            {
                var uid = arr[0].ToObject<string>();
                var toX = arr[1].ToObject<float>();
                var mob = CallUI.GetPlayer(uid);
                // The first unknown uid ends the loop, so later entries are not applied, and a
                // throttled map reload is requested afterwards.
                if (!mob)
                {
                    needReload = true;
                    break;
                }

                // Every found mob gets My.pos.x, but the transform is written only for inactive
                // ones.
                mob.My.pos.x = toX;

                if (mob.gameObject.activeSelf == false)
                {
                    var pos = mob.transform.position;
                    pos.x = toX;
                    mob.transform.position = pos;
                    mob.UpdateAction("dungyen");
                    // Culling is rechecked only while the mob's chiso hp is above 0, so an
                    // inactive mob at 0 hp is moved but not rechecked.
                    if (Cover.Long(mob.My.info.chiso["hp"]) > 0)
                    {
                        CacheGameObject.CullingMap.CheckCulling(mob.gameObject);
                    }
                }
            }

            if (needReload)
            {
                ReLoadMap();
            }
        }
    }
}
