/*
 * Base for map loaders built on Tiled files fetched over HTTP from under Cache.Path. GetMapTitled
 * downloads a map (.tmj), and GetTile downloads each referenced tileset (.tsj) in parallel,
 * returning a flat tile list keyed by global id. ExportTitled walks the map's layers, looks each
 * placed tile up in that list and emits one JObject per tile or object, so it needs GetTile's
 * output. Objects on the layer named "zone" go through StaticZone instead. The other protected
 * helpers forward progress, status text and notices to CallUI, and ResetMap clears the backdrop
 * and the Cache background values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using UnityEngine;

namespace Script.Main.MapGame {
    public class MapGameContruct : MonoBehaviour {
        /// <summary>
        /// Parents whose children ResetBackGround destroys.
        /// </summary>
        [SerializeField] protected GameObject may, bien, nui1, nui2;

        /// <summary>
        /// Destroy only takes effect at the end of the frame, so removing children while iterating
        /// the transform does not disturb the loop, but the children still exist until then.
        /// </summary>
        private void ResetBackGround()
        {
            foreach (Transform t in may.transform)
            {
                Destroy(t.gameObject);
            }
            foreach (Transform t in bien.transform)
            {
                Destroy(t.gameObject);
            }
            foreach (Transform t in nui1.transform)
            {
                Destroy(t.gameObject);
            }
            foreach (Transform t in nui2.transform)
            {
                Destroy(t.gameObject);
            }
        }

        /// <summary>
        /// Clears the backdrop objects, sets Cache.PlayerID to -30000 and zeroes the four entries
        /// of Cache.Background and Cache.BackgroundSize.
        /// </summary>
        protected void ResetMap()
        {
            ResetBackGround();
            Cache.PlayerID = -30000;
            Cache.Background["bien"] = 0f;
            Cache.Background["may"] = 0f;
            Cache.Background["nui1"] = 0f;
            Cache.Background["nui2"] = 0f;
            Cache.BackgroundSize["may"] = 0f;
            Cache.BackgroundSize["nui1"] = 0f;
            Cache.BackgroundSize["nui2"] = 0f;
            Cache.BackgroundSize["bien"] = 0f;
        }

        /// <summary>
        /// Delays by the given number of milliseconds; the result is always true.
        /// </summary>
        protected async Task<bool> Wait(int time)
        {
            await Task.Delay(time);
            return true;
        }

        protected void Bar(float value)
        {
            CallUI.UpdateBarLoading(value);
        }

        protected void Text(string msg)
        {
            CallUI.UpdateTextLoading(msg);
        }

        protected void Notice(string msg, bool show = true)
        {
            CallUI.Notice(msg, show);
        }

        /// <summary>
        /// Map names become Cache.Path + "maps/map/" + name + ".tmj". Returns null when GetHttp
        /// yields null; text that is not a JSON object makes JObject.Parse throw.
        /// </summary>
        protected async Task<JObject> GetMapTitled(string url)
        {
            url = Cache.Path + "maps/map/" + url + ".tmj";
            string text = await Evtavel.Evtavel.GetHttp(url);
            if (text == null)
            {
                return null;
            }

            JObject json = JObject.Parse(text);
            return json;
        }

        /// <summary>
        /// Works like GetMapTitled, but for tilesets under "maps/" with ".tsj". doAction runs only
        /// after a download has been parsed, so progress callbacks mark finished loads; it is
        /// skipped when the download returns null.
        /// </summary>
        protected async Task<JObject> GetDataInSheet(string url, Action doAction)
        {
            url = Cache.Path + "maps/" + url + ".tsj";
            string text = await Evtavel.Evtavel.GetHttp(url);
            if (text == null)
            {
                return null;
            }

            JObject json = JObject.Parse(text);
            doAction();
            return json;
        }

        /// <summary>
        /// Loads every tileset referenced by the map in parallel, then gives each tile the global
        /// id firstgid plus its own id in the set.
        /// </summary>
        protected async Task<List<JObject>> GetTile(JArray data)
        {
            var tasks = new List<Task<JObject>>();
            float length = data.Count;
            float i = 0f;
            // The tileset name is the last path segment up to its first dot: "../tiles/grass.tsj"
            // gives "grass", and "a.b.tsj" gives "a".
            foreach (JObject json in data)
            {
                string[] kki = json["source"].ToString().Split("/");
                string[] dddd = kki[kki.Length - 1].Split(".");
                string result = dddd[0];
                // result is declared inside the loop, so each callback's status text names its own
                // tileset.
                tasks.Add(GetDataInSheet(result, () =>
                {
                    Bar(i / length);
                    Text("Đang tải cấu hình " + result);
                }));

                i += 1f;
            }

            Text("Đang tải gói bản đồ...");
            // Downloads run concurrently, and if any task faults this await rethrows. tasks keeps
            // the order of data, which lets key index data in step below.
            await Task.WhenAll(tasks);
            List<JObject> sprite = new List<JObject>();
            int key = 0;
            foreach (Task<JObject> task in tasks)
            {
                // firstgid is the id of the set's first tile; each tile gets firstgid plus its own
                // id, so with firstgid 41 the tile ids 0, 1, 2 become 41, 42, 43.
                var firstgid = (int)((JObject)data[key])["firstgid"];
                // A tileset that failed to load or has no "tiles" array adds nothing, but key must
                // still advance to keep tasks and data aligned.
                JArray so = task.Result?["tiles"] as JArray;
                if (so == null)
                {
                    key++;
                    continue;
                }
                int j = 0;
                foreach (JObject kk in so)
                {
                    var jx = new JObject();
                    jx["id"] = firstgid + (int)kk["id"];
                    // baseID is the tile's position in the set's tiles array, which need not equal
                    // its local id.
                    jx["baseID"] = j;

                    jx["src"] = kk["image"].ToString();
                    jx["width"] = kk["imagewidth"].ToString();
                    jx["height"] = kk["imageheight"].ToString();
                    // Animation frames refer to local ids in the same set, so they are looked up
                    // in so rather than by global id. A frame with tileid 3 and duration 100 takes
                    // the image of the tile whose id is 3; frames with no matching tile are
                    // dropped.
                    if (kk["animation"] != null)
                    {
                        var animation = new List<JObject>();
                        foreach (JObject frame in kk["animation"] as JArray)
                        {
                            var value = so.Cast<JObject>().FirstOrDefault(value => (int)value["id"] == (int)frame["tileid"]);

                            if (value != null)
                            {
                                var ja = new JObject();
                                ja["src"] = value["image"].ToString();
                                ja["duration"] = frame["duration"].ToString();

                                animation.Add(ja);
                            }
                        }

                        jx["animation"] = JArray.FromObject(animation);
                    }

                    sprite.Add(jx);
                    j++;
                }
                key++;
            }

            return sprite;
        }

        private string coverString(string str)
        {
            string[] val = str.Split(".");
            if (val.Length == 1)
            {
                return str;
            }

            int len = val[1].Length;
            len = len > 3 ? 3 : len;
            return val[0] + "." + val[1].Substring(0, len);
        }

        /// <summary>
        /// Reads a Tiled custom property from an array of name/value objects and returns the first
        /// match's value as a string: for [{"name":"map","value":"m2"}] and "map" the result is
        /// "m2". Null properties, no match or a null value all give "", so an empty value cannot be
        /// told apart from a missing one.
        /// </summary>
        protected string GetProperties(JToken properties, string nameobb)
        {
            if (properties == null)
            {
                return "";
            }

            var F = properties.ToObject<List<JObject>>();
            if (F == null)
            {
                return "";
            }

            var v = F.Find(x => x["name"].ToString() == nameobb);
            if (v == null)
            {
                return "";
            }

            if (v["value"] == null)
            {
                return "";
            }

            return v["value"].ToString();
        }

        /// <summary>
        /// Produces CHUNK entries for tile-layer chunks and OBJECT entries for object layers; each
        /// carries the layer name and the layer's properties as parent_properties.
        /// </summary>
        protected List<JObject> ExportTitled(JObject json, List<JObject> assets)
        {
            var output = new List<JObject>();
            var layers = json["layers"] as JArray;
            //zone
            StaticZone.ResetZone();
            foreach (JObject layer in layers)
            {
                var nameX = layer["name"].ToString();
                var chunks = layer["chunks"] as JArray;
                if (chunks != null && chunks.Count >= 1)
                {
                    foreach (JObject chunk in chunks)
                    {
                        var data = chunk["data"] as JArray;
                        var width = (int)chunk["width"];
                        var height = (int)chunk["height"];
                        var x = (int)chunk["x"];
                        var y = (int)chunk["y"];
                        for (int i = 0; i < data.Count; i++)
                        {
                            var tileID = (int)data[i];
                            // Id 0 marks an empty cell; ids with no entry in assets are skipped as
                            // well.
                            if (tileID == 0)
                            {
                                continue;
                            }

                            var value = assets.Find(value => (int)value["id"] == tileID);
                            if (value == null)
                            {
                                continue;
                            }

                            // Tile coordinates are in cells: with chunk width 16, index 35 lands 3
                            // columns and 2 rows into the chunk, so a chunk at (-16, 0) places the
                            // tile at (-13, 2).
                            var jx = new JObject();
                            jx["type"] = "CHUNK";
                            jx["name"] = nameX;
                            jx["id"] = tileID;
                            jx["src"] = value["src"].ToString();
                            jx["width"] = value["width"].ToString();
                            jx["height"] = value["height"].ToString();
                            jx["base_width"] = value["width"].ToString();
                            jx["base_height"] = value["height"].ToString();
                            // Position inside the chunk comes from the flat index: column is i %
                            // width, row uses i / width.
                            jx["x"] = x + i % width;
                            jx["y"] = y + i / width;
                            jx["animation"] = value["animation"];
                            jx["parent_properties"] = layer["properties"];
                            output.Add(jx);
                        }
                    }
                }


                var objects = layer["objects"] as JArray;
                if (objects != null && objects.Count >= 1)
                {
                    for (int i = 0; i < objects.Count; i++)
                    {
                        var elemt = objects[i] as JObject;
                        if (elemt != null)
                        {
                            // Zone objects are not emitted. Their map property is the destination,
                            // and a non-empty left property mirrors the zone (scale -1). The
                            // position goes from pixels to world units by dividing by 100 and
                            // negating y, since Tiled's y grows downward: (250, 480) becomes (2.5,
                            // -4.8).
                            if (nameX == "zone")
                            {
                                string map = GetProperties(elemt["properties"], "map");
                                string left = GetProperties(elemt["properties"], "left");
                                sbyte scale = 1;
                                if (left != "")
                                {
                                    scale = -1;
                                }

                                var xx = elemt["x"].ToObject<float>();
                                var yy = elemt["y"].ToObject<float>();
                                xx /= 100;
                                yy /= 100;
                                yy *= -1;
                                StaticZone.CreateZone(map, xx, yy, scale);
                                continue;
                            }

                            // Objects without a gid fall back to tile id 1.
                            int tileID = 1;
                            if (elemt["gid"] != null)
                            {
                                tileID = (int)elemt["gid"];
                            }

                            var value = assets.Find(value => (int)value["id"] == tileID);
                            if (value == null)
                            {
                                continue;
                            }

                            // width and height are the object's size on the map, while base_width
                            // and base_height keep the tileset image size.
                            var width = elemt["width"].ToObject<float>();
                            var height = elemt["height"].ToObject<float>();
                            var x = elemt["x"].ToObject<float>();
                            var y = elemt["y"].ToObject<float>();
                            var jx = new JObject();
                            jx["type"] = "OBJECT";
                            jx["name"] = nameX;
                            jx["id"] = tileID;
                            jx["src"] = value["src"].ToString();
                            jx["x"] = x;
                            jx["y"] = y;
                            jx["polygon"] = elemt["polygon"];
                            jx["animation"] = value["animation"];
                            jx["width"] = width;
                            jx["height"] = height;
                            jx["rotation"] = elemt["rotation"].ToObject<float>();
                            jx["base_width"] = value["width"].ToString();
                            jx["base_height"] = value["height"].ToString();
                            jx["rotation"] = elemt["rotation"].ToString();
                            jx["properties"] = elemt["properties"];
                            jx["parent_properties"] = layer["properties"];
                            output.Add(jx);
                        }
                    }
                }
            }

            return output;
        }
    }
}
