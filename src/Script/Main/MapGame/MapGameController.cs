/*
 * Loads a map into the scene. LoadMap clears the shared collider caches and ListDatHoaRoi, then
 * picks the bundle name: the explicit argument, else data.bundles, else the map name. It then
 * starts LoadAssets, which downloads the bundle only when Evtavel lacks it and then calls
 * LoadMapFinish. LoadMapFinish preloads the sprites named in the map data. It instantiates the map
 * prefab, from Resources in the editor or from the bundle on device, and builds collider blocks
 * from the dat and block tilemaps. It sets camera bounds and Cache.MapSize from the size collider,
 * then fades the overlay and applies music, events and the pvp state.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.MethodEvent;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Script.Main.MapGame
{
    public class MapGameController : MapBundlesData
    {
        [SerializeField]
        GameObject animationUI;

        [SerializeField]
        HoaRoiCuaPhat hoaRoiCuaPhat;

        [SerializeField]
        GameObject blockObb;
        [SerializeField]
        GameObject blockMove;

        [SerializeField]
        GameObject dataMap;

        [SerializeField]
        CameraGame cameraGame;

        /// <summary>
        /// Resets Cache.Eff and Cache.EffMax before reading, so a null data or a map without eff
        /// leaves an empty list and 0 instead of the previous map's values. hoaRoiCuaPhat is
        /// refreshed in every case.
        /// </summary>
        void UpdateListDataInMap(MapClass data = null)
        {
            Cache.Eff = new JArray();
            Cache.EffMax = 0;
            if (data != null)
            {
                JObject eff = data.eff;
                if (eff != null)
                {
                    if (eff["max"] != null)
                    {
                        Cache.EffMax = eff["max"].ToObject<byte>();
                    }
                    if (eff["list"] != null)
                    {
                        Cache.Eff = eff["list"].ToObject<JArray>();
                    }
                }
            }
            hoaRoiCuaPhat.UpdateHoaRoi();
        }

        /// <summary>
        /// Destroys only the children; the container itself stays. Destroy takes effect at the end
        /// of the frame, so the children still exist until then.
        /// </summary>
        public void DeleteAll(GameObject da)
        {
            foreach (Transform child in da.transform)
            {
                Destroy(child.gameObject);
            }

        }

        /// <summary>
        /// Places one "block" prefab from Resources at every occupied cell of t's Tilemap, parented
        /// under parent. allPositionsWithin covers the whole cellBounds box, so empty cells are
        /// visited and skipped through HasTile. Each clone's Collider2D goes to
        /// CacheGameObject.ListCamDi when the parent is named blockMove, and to ListDat otherwise.
        /// </summary>
        protected void GetDat(GameObject t, GameObject parent)
        {
            GameObject dat = Resources.Load<GameObject>("block");
            Tilemap dt = t.GetComponent<Tilemap>();

            foreach (var position in dt.cellBounds.allPositionsWithin)
            {
                Vector3Int localPosition = new Vector3Int(position.x, position.y, position.z);
                // CellToWorld returns the cell's origin corner, so each clone is placed at that
                // corner rather than at the cell centre.
                Vector3 worldPosition = dt.CellToWorld(localPosition);
                if (dt.HasTile(localPosition))
                {
                    GameObject dataclone;
                    dataclone = Instantiate(dat);
                    dataclone.transform.position = worldPosition;
                    dataclone.transform.SetParent(parent.transform);
                    Collider2D dC2 = dataclone.GetComponent<Collider2D>();
                    if (dC2)
                    {
                        if (parent.name == "blockMove")
                        {
                            if (dC2)
                            {
                                CacheGameObject.ListCamDi.Add(dC2);
                                print("add cấm đi");
                            }
                            print("thấy block cha cấm đi");
                        }
                        else
                        {
                            CacheGameObject.ListDat.Add(dC2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets sound, player objects and map elements and replays the overlay fades, but loads
        /// no map. Music restarts only when data has a non-empty sound.
        /// </summary>
        public async void LoadMap2(string nameMap, MapClass data = null)
        {
            Sound.Stop();
            CallUI.ResetObjectPlayer();
            ElementOnMap.ReLoadMap();

            CallUI.ActiveUI("LoadingUI", false);
            animationUI.SetActive(true);
            
            animationUI.transform.DOKill();
            Move.Fade(animationUI, 1f, 0f, Ease.Linear);
            Move.Fade(animationUI, 0f, 1f, Ease.InSine, () =>
            {
                animationUI.SetActive(false);
            });
            if (data != null && data.sound.Length >= 1)
            {
                Sound.PlayMusic(data.sound, true);
            }
        }

        /// <summary>
        /// Editor path. Loads every GameObject under Resources/Bundles and returns the first whose
        /// name equals nameMap, or null if none matches.
        /// </summary>
        private static GameObject FindMapInResource(string nameMap)
        {
            GameObject[] ls = Resources.LoadAll<GameObject>("Bundles");
            foreach (GameObject gm in ls)
            {
                if (gm.name == nameMap)
                {
                    return gm;
                }

            }
            return null;
        }

        /// <summary>
        /// The caches are cleared here, before loading starts, so colliders from the previous map
        /// are gone while the new one loads. Bundle choice: LoadMap("m1", data) with data.bundles
        /// "pack" loads "pack"; with data.bundles empty it loads "m1".
        /// </summary>
        public async void LoadMap(string nameMap, MapClass data = null, JObject listData = null,
        string bundles = "")
        {
            Cache.IndexMap = -1;
            CacheGameObject.MapBlock = null;
            CacheGameObject.MapDat = null;
            CacheGameObject.MapBlockUp = null;
            CacheGameObject.ListCamDi.Clear();
            CacheGameObject.ListDat.Clear();
            hoaRoiCuaPhat.ListDatHoaRoi.Clear();

            Sound.Stop();

            CallUI.ResetObjectPlayer();

            if (bundles == "" && data != null && data.bundles != "" && data.bundles.Length >= 1)
            {
                bundles = data.bundles;
            }

            if (bundles == "")
            {
                bundles = nameMap;
            }


            CallUI.UpdateTextLoading(Msg.Sub("await"));

            // Only the resolved bundle name is passed on, but LoadAssets and LoadMapFinish repeat
            // the same fallback so that each works when called on its own.
            StartCoroutine(LoadAssets(nameMap, data, listData, bundles));
        }

        private System.Collections.IEnumerator LoadAssets(string nameMap, MapClass data = null, JObject listData = null,
        string bundles = "")
        {
            if (bundles == "" && data != null && data.bundles != "" && data.bundles.Length >= 1)
            {
                bundles = data.bundles;
            }

            if (bundles == "")
            {
                bundles = nameMap;
            }

            // The progress download runs only when Evtavel reports the bundle missing.
            // LoadMapFinish runs either way; on device, its GetMapNowOnline call fetches the
            // bundle again if Evtavel still has none.
            if (!Script.Evtavel.Evtavel.CheckBundesData(bundles))
            {
                yield return StartCoroutine(DownloadFileWithProgress(bundles));
            }

            LoadMapFinish(nameMap, data, listData, bundles);

        }
        private async void LoadMapFinish(string nameMap, MapClass data = null, JObject listData = null,
        string bundles = "")
        {

            if (bundles == "" && data != null && data.bundles != "" && data.bundles.Length >= 1)
            {
                bundles = data.bundles;
            }

            if (bundles == "")
            {
                bundles = nameMap;
            }

            Text("Loading data....");
            Bar(0.1f);
            // Sprites are fetched one at a time, and the bar is set to the fraction loaded, e.g. 3
            // of 4 gives 0.75. An empty list skips the loop, so there is no division by zero.
            List<string> listString = GetAssetsFromData(listData);
            int tLoad = 0;
            foreach (string s in listString)
            {
                if (!Script.Evtavel.Evtavel.HasSprite(s))
                {
                    await Script.Evtavel.Evtavel.GetSprite(s);
                }
                tLoad++;
                Bar((float)tLoad / listString.Count);
            }


            Text("Loading map....");

            ResetMap();
            UpdateListDataInMap(data);

            DeleteAll(blockObb);
            DeleteAll(blockMove);
            DeleteAll(dataMap);

            // bundle records whether the map came from an AssetBundle. It later decides whether
            // the bundle is unloaded and unused assets are released.
            bool bundle = false;
            AssetBundle obj = null;
            GameObject map = null;

            if (Application.isEditor)
            {
                map = FindMapInResource(nameMap);
            }
            else
            {
                obj = await GetMapNowOnline(bundles);
                if (obj)
                {
                    map = obj.LoadAsset<GameObject>(nameMap);
                    bundle = true;
                }

            }

            // Covers three cases: no matching prefab in Resources, no bundle returned, or a bundle
            // without an asset named nameMap. The notice is shown and loading stops, with the map
            // caches still cleared.
            if (!map)
            {
                Notice("Có lỗi xảy ra, vui lòng thoát game và thử lại.", false);
                return;
            }

            GameObject data3 = Instantiate(map);
            if (bundle)
            {
                // Unload(false) frees the bundle's file data but keeps objects already loaded, so
                // the instance created above stays intact.
                obj.Unload(false);
            }

            // With low graphics, direct children of the map are destroyed unless they are named
            // longdat, size, block, blockup or dat, or carry an ObjectZone. Deeper descendants are
            // not checked separately.
            if (Setting.Bool("graphicsLow"))
            {
                foreach (Transform child in data3.transform)
                {
                    if (child.name != "longdat" && child.name != "size" && child.name != "block"
                    && child.name != "blockup" && child.name != "dat" && !child.GetComponent<ObjectZone>())
                    {
                        Destroy(child.gameObject);
                    }
                }

            }


            data3.name = "map";


            data3.transform.SetParent(dataMap.transform);

            // The dat tilemap produces clones under blockObb, which go to ListDat. The block
            // tilemap produces clones under blockMove, which go to ListCamDi by GetDat's
            // parent-name rule. blockup only supplies its TilemapCollider2D.
            GameObject datMap = Find.ByName(data3, "dat");
            if (datMap)
            {
                GetDat(datMap, blockObb);
                TilemapCollider2D tilt = datMap.GetComponent<TilemapCollider2D>();
                if (tilt)
                {
                    CacheGameObject.MapDat = tilt;
                }
            }

            GameObject block = Find.ByName(data3, "block");
            if (block)
            {
                TilemapCollider2D tilt2 = block.GetComponent<TilemapCollider2D>();
                if (tilt2)
                {
                    CacheGameObject.MapBlock = tilt2;
                }

                GetDat(block, blockMove);

            }

            GameObject blockup = Find.ByName(data3, "blockup");
            if (blockup)
            {
                TilemapCollider2D tilt = blockup.GetComponent<TilemapCollider2D>();
                if (tilt)
                {
                    CacheGameObject.MapBlockUp = tilt;
                }
            }


            float minX = 0;
            float maxX = 0;
            float minY = 0;
            float maxY = 0;
            // Bounds come from the size BoxCollider2D's offset and size only. For example, offset
            // (0,0) and size (40,20) give X -20..20 and Y -10..10. The four corners go to the
            // camera together with the size object's position. The object is destroyed afterwards;
            // without it, Cache.MapSize stays at 0.
            GameObject size = Find.ByName(data3, "size");
            if (size)
            {
                BoxCollider2D bC2 = size.GetComponent<BoxCollider2D>();
                if (bC2)
                {
                    var cameraBounds = new Vector2[4]
                    {
                        new Vector2(bC2.offset.x - bC2.size.x / 2, bC2.offset.y - bC2.size.y / 2),
                        new Vector2(bC2.offset.x - bC2.size.x / 2, bC2.offset.y + bC2.size.y / 2),
                        new Vector2(bC2.offset.x + bC2.size.x / 2, bC2.offset.y + bC2.size.y / 2),
                        new Vector2(bC2.offset.x + bC2.size.x / 2, bC2.offset.y - bC2.size.y / 2),
                    };

                    cameraGame.Resize(cameraBounds, size.transform.position);

                    minX = bC2.offset.x - bC2.size.x / 2;
                    maxX = bC2.offset.x + bC2.size.x / 2;
                    minY = bC2.offset.y - bC2.size.y / 2;
                    maxY = bC2.offset.y + bC2.size.y / 2;


                }
                Destroy(size);
            }

            Cache.MapSize.MinX = minX;
            Cache.MapSize.MaxX = maxX;
            Cache.MapSize.MinY = minY;
            Cache.MapSize.MaxY = maxY;

            FindLight(data3);

            Cache.RenderBaseMap = true;


            if (data != null && data.sound.Length >= 1)
            {
                Sound.PlayMusic(data.sound, true, data.soundBundle);
            }

            Bar(1f);
            if (data != null)
            {
                // IndexMap stays -1 when data is null or not found in Cache.Map.
                Cache.IndexMap = Cache.Map.IndexOf(data);
            }

            // The overlay is shown and map events are created from listData. The first fade is
            // awaited before the loading screen is turned off; the overlay is then faded out and
            // hidden in the callback.
            animationUI.SetActive(true);

            ElementOnMap.GetAllEvent(listData);
            animationUI.transform.DOKill();
            await Move.AwaitFade(animationUI, 1f, 0.5f, Ease.InSine);
            CallUI.OffLoading(true);
            Move.Fade(animationUI, 0f, 1f, Ease.InSine, () =>
            {
                animationUI.SetActive(false);
            });

            // Releases assets left without references only after a bundle load, once the bundle
            // itself has been unloaded.
            if (bundle)
            {
                Resources.UnloadUnusedAssets();
            }

            if (data != null && data.pvp)
            {
                PvpInputUI.Static.TatBatPk(true);
            }
            else
            {
                PvpInputUI.Static.TatBatPk(false);
            }
            Cache.My.UpdateAction("dungyen");
        }

        /// <summary>
        /// Recurses into children before handling t itself, and sets the tile layer on every
        /// object, including background, dat and longdat. After that, any Tilemap not named
        /// background, dat or longdat is renamed longdat, and objects named hoa become HoaRoi
        /// rectangles.
        /// </summary>
        private void FindLight(GameObject t)
        {
            int tile2 = LayerMask.NameToLayer("tile");
            t.layer = tile2;
            foreach (Transform child in t.transform)
            {
                FindLight(child.gameObject);
            }

            if (t.name == "background")
            {
                return;
            }

            if (t.name == "dat" || t.name == "longdat")
            {
                return;
            }


            if (t.GetComponent<Tilemap>())
            {
                t.name = "longdat";
            }

            if (t.name == "hoa")
            {
                UpdateHoa(t);
            }
        }

        /// <summary>
        /// Treats the object's position as the centre and its localScale as the full size. For
        /// example, position (2,3) and scale (4,2) give X 0..4 and Y 2..4. The marker object is
        /// destroyed once its rectangle is recorded.
        /// </summary>
        void UpdateHoa(GameObject data)
        {
            Vector3 position = data.transform.position;
            Vector3 scale = data.transform.localScale;

            HoaRoi h = new HoaRoi();
            h.Xmin = position.x - scale.x / 2;
            h.Xmax = position.x + scale.x / 2;
            h.Ymin = position.y - scale.y / 2;
            h.Ymax = position.y + scale.y / 2;
            hoaRoiCuaPhat.ListDatHoaRoi.Add(h);
            Destroy(data);
        }
    }
}
