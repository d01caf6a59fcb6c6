/*
 * Resolves map asset bundles and the sprite names a map needs. GetMapNowOnline wraps a coroutine
 * in a Task. If Evtavel already has the bundle, the coroutine returns it. Otherwise it downloads
 * the bundle from Cache.Home under the device's bundle folder, writes it to
 * persistentDataPath/Bundles under the MD5 of the package name, registers it with
 * Setting.UpdateBundles and asks Evtavel for it again. DownloadFileWithProgress runs the same
 * download and save, but polls the request every frame and reports size and progress through Text
 * and Bar. GetAssetsFromData walks the mob, npc, item and player arrays of a map's data and merges
 * their image names into one list without duplicates.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.MethodEvent;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Tilemaps;

namespace Script.Main.MapGame
{
    public class MapBundlesData : MapGameContruct
    {
        /// <summary>
        /// Lets async callers await a coroutine. The Task completes only when the coroutine invokes
        /// the callback, and it carries null after a connection or protocol error. The coroutine is
        /// started on GroupLoop.Static, so that object has to exist and be active for the Task ever
        /// to finish.
        /// </summary>
        public static Task<AssetBundle> GetMapNowOnline(string package)
        {
            TaskCompletionSource<AssetBundle> tcs = new TaskCompletionSource<AssetBundle>();
            IEnumerator coroutine = GetMapNowOnlineCoroutine(package, result => tcs.SetResult(result));
            GroupLoop.Static.StartCoroutine(coroutine);
            return tcs.Task;
        }

        private static IEnumerator GetMapNowOnlineCoroutine(string package, System.Action<AssetBundle> callback)
        {
            // If Evtavel already provides the bundle, it is handed back at once, with no request
            // and no file write.
            AssetBundle bundles = Script.Evtavel.Evtavel.GetBundlesData(package);
            if (bundles != null)
            {
                callback(bundles);
                yield break;
            }
            string bundle1 = Script.Evtavel.Evtavel.GetDeviceBundles();
            // The URL is Cache.Home + "bundle/" + device folder + "/" + package. The local file
            // name is the MD5 of the package, so a package always lands in the same file, and
            // WriteAllBytes replaces any earlier copy.
            string url = Cache.Home + "bundle/" + bundle1 + "/" + package;
            string folderPath = Application.persistentDataPath + "/Bundles";
            // The folder is created first because File.WriteAllBytes fails when the target
            // directory does not exist.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            string savePath = Application.persistentDataPath + "/Bundles/" + Encode.MD5(package);
            
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError)
            {
                Debug.LogError(request.error);
                callback(null);
            }
            else
            {
                byte[] data = request.downloadHandler.data;
                File.WriteAllBytes(savePath, data);
                // The package is registered with Setting before Evtavel.GetBundlesData is asked
                // again. The callback receives whatever that second lookup returns.
                Setting.UpdateBundles(package);
                Debug.Log("Saved to " + savePath);
                AssetBundle bundles3 = Script.Evtavel.Evtavel.GetBundlesData(package);
                callback(bundles3);
            }
        }

        /// <summary>
        /// Formats a byte count with 1024-based units. Below 1024 it prints whole bytes; otherwise
        /// it divides as a float and keeps two decimals. For example, 1572864 is at least 1048576
        /// and below 1073741824, so it prints 1572864/1048576 = 1.50 MB. "N" formatting uses the
        /// current culture's separators.
        /// </summary>
        private string CoverToMb(ulong value)
        {
            const ulong Kb = 1024;
            const ulong Mb = Kb * 1024;
            const ulong Gb = Mb * 1024;

            if (value < Kb)
            {
                return value.ToString("N0") + " Bytes";
            }
            else if (value < Mb)
            {
                return (value / (float)Kb).ToString("N2") + " KB";
            }
            else if (value < Gb)
            {
                return (value / (float)Mb).ToString("N2") + " MB";
            }
            else
            {
                return (value / (float)Gb).ToString("N2") + " GB";
            }
        }

        /// <summary>
        /// Yields on each inner coroutine in turn, so the downloads run one after another and the
        /// final log comes only after the last one ends.
        /// </summary>
        private IEnumerator DownloadAndProcess()
        {
            List<string> urls = new List<string>
            {
                "https://link.testfile.org/300MB",
                "http://localhost:5555/res/assets/evtavel/10001.png",
                "http://localhost:5555/res/assets/evtavel/10002.png"
            };

            foreach (string url in urls)
            {
                yield return StartCoroutine(DownloadFileWithProgress(url));
            }

            Debug.Log("Download complete! Proceed to next steps...");
        }

        /// <summary>
        /// Uses the same URL and save path as GetMapNowOnlineCoroutine. It polls instead of
        /// yielding on the request so that the loading text and bar can refresh each frame. It
        /// returns no bundle; callers load it afterwards.
        /// </summary>
        protected IEnumerator DownloadFileWithProgress(string package)
        {
            string bundle1 = Script.Evtavel.Evtavel.GetDeviceBundles();
            string url = Cache.Home + "bundle/" + bundle1 + "/" + package;
            string folderPath = Application.persistentDataPath + "/Bundles";
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            string savePath = Application.persistentDataPath + "/Bundles/" + Encode.MD5(package);

            UnityWebRequest request = UnityWebRequest.Get(url);
            // This call is not yielded. The request runs in the background while the loop below
            // checks isDone once per frame.
            request.SendWebRequest();

            ulong downloadedBytes = 0;
            ulong fileSize = 0;

            while (!request.isDone)
            {
                string contentLengthStr = request.GetResponseHeader("Content-Length");
                // Content-Length is parsed once, on the first frame the header is present. Until
                // then fileSize stays 0, and the text shows "0 Bytes" as the total.
                if (contentLengthStr != null && fileSize == 0)
                {
                    fileSize = ulong.Parse(contentLengthStr);
                }

                // downloadProgress runs from 0 to 1. It is scaled to a percentage and divided
                // back, so Bar receives the original 0..1 value.
                float progress = request.downloadProgress * 100;
                downloadedBytes = request.downloadedBytes;
                Text("Load: " + CoverToMb(downloadedBytes) + "/" + CoverToMb(fileSize));
                Bar(progress / 100);

                yield return null;
            }

            // Checked after the loop, so any result other than Success skips saving and
            // registration. This includes connection, protocol and data-processing errors.
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Download failed: " + request.error);
            }
            else
            {
                byte[] data = request.downloadHandler.data;
                File.WriteAllBytes(savePath, data);
                Setting.UpdateBundles(package);
                Debug.Log($"Saved to {savePath}");
            }
        }

        void OnDownloadComplete(byte[] data)
        {
            Debug.Log("Download complete! Data length: " + data.Length);
        }


        /// <summary>
        /// Collects image names for one skin dictionary. With a non-empty "id", each ImagesClass
        /// from ActionFile.GetListId stores its Name in t under its Type, which changes the
        /// caller's dictionary in place, and then that Name's images are added. Without an id, the
        /// value of every other key is looked up instead. Duplicates are dropped by a linear
        /// IndexOf check. The "id" key must exist, because the indexer throws KeyNotFoundException
        /// otherwise.
        /// </summary>
        private List<string> LocData(Dictionary<string, string> t)
        {
            List<string> asset = new List<string>();
            string id = t["id"];
            if (id != null && id.Length >= 1)
            {
                List<ImagesClass> actionIDDataID = ActionFile.GetListId(id);
                foreach (ImagesClass pt in actionIDDataID)
                {
                    string thutu = pt.Type;
                    string a = pt.Name;
                    t[thutu] = a;

                    foreach (string x in Cache.GetImagesAction(a))
                    {
                        if (asset.IndexOf(x) == -1)
                        {
                            asset.Add(x);

                        }
                    }
                }
            }
            else
            {
                foreach (var e in t)
                {
                    if (e.Key != "id")
                    {
                        foreach (string x in Cache.GetImagesAction(e.Value))
                        {
                            if (asset.IndexOf(x) == -1)
                            {
                                asset.Add(x);
                            }
                        }
                    }
                }
            }

            return asset;
        }

        /// <summary>
        /// Each mob must hold data.script and data.coban. A script of type "img" copies its other
        /// keys into the skin and resolves them through LocData. Any other type adds its src as a
        /// single image.
        /// </summary>
        private List<string> GetAssetFromMobs(List<JObject> mobs)
        {
            List<string> asset = new List<string>();
            foreach (JObject mobData in mobs)
            {

                UsersClass r = new UsersClass();
                JObject data = mobData["data"] as JObject;
                JObject sj = data["script"].ToObject<JObject>();
                UsersInfoCoBanClass cob = Cover.CoverCoBan(data["coban"]);
                r.info.coban = cob;
                r.img = sj["type"].ToString();
                if (r.img == "img")
                {
                    foreach (var em in sj)
                    {
                        if (em.Key != "type")
                        {
                            r.skin[em.Key] = em.Value.ToObject<string>();
                        }

                    }
                    r.img = "object";
                    asset.AddRange(LocData(r.skin));
                }
                else
                {
                    r.img = "only";
                    asset.Add(Cover.String(sj["src"]));
                }

            }

            return asset;
        }


        /// <summary>
        /// Unlike mobs, npcs carry script at the top level rather than under data. Only the types
        /// "img" and "only" add images; a missing script or any other type adds nothing.
        /// </summary>
        private List<string> GetAssetFromNpcs(List<JObject> npcs)
        {
            List<string> asset = new List<string>();
            foreach (JObject npcData in npcs)
            {
                UsersClass r = new UsersClass();
                if (npcData["script"] != null && npcData["script"]["type"].ToString() == "img")
                {
                    r.img = "object";
                    foreach (var em in npcData["script"].ToObject<Dictionary<string, string>>())
                    {
                        if (em.Key != "type")
                        {
                            r.skin[em.Key] = em.Value;
                        }

                    }
                    asset.AddRange(LocData(r.skin));
                }


                if (npcData["script"] != null && npcData["script"]["type"].ToString() == "only")
                {
                    r.img = "only";
                    asset.Add(Cover.String(npcData["script"]["src"]));
                }
            }

            return asset;
        }


        /// <summary>
        /// Looks up each entry's data.item through Cache.GetItem. Only definitions that have an img
        /// block add img.src. Entries without data, and ids that Cache.GetItem does not find, are
        /// skipped.
        /// </summary>
        private List<string> XuLyDanhSachItem(List<JObject> items)
        {
            List<string> assets = new List<string>();

            foreach (var item in items)
            {
                if (item["data"] != null)
                {
                    JObject itemData = item["data"].ToObject<JObject>();

                    JObject dataItem = Cache.GetItem(Cover.String(itemData["item"]));
                    if (dataItem != null && dataItem["img"] != null)
                    {
                        JObject img = dataItem["img"].ToObject<JObject>();
                        string url = Cover.String(img["src"]);
                        int num = Cover.Int(img["num"]);
                        assets.Add(url);
                    }
                }
            }

            return assets;
        }


        /// <summary>
        /// Deserializes each player's "my" object into UsersClass and resolves its skin through
        /// LocData. Every player's skin therefore needs an "id" key.
        /// </summary>
        private List<string> XyLyDanhSachPlayer(List<JObject> players)
        {
            List<string> assets = new List<string>();

            foreach (var player in players)
            {
                UsersClass userOnline = player["my"].ToObject<JObject>().ToObject<UsersClass>();
                assets.AddRange(LocData(userOnline.skin));
            }

            return assets;
        }

        /// <summary>
        /// A null data gives an empty list. Otherwise mob, npc, item and player must all be
        /// present, because each is converted to a list without a null check. The four lists are
        /// merged in that order using IndexOf, so first-seen order is kept: mob [a,b] and npc [b,c]
        /// give [a,b,c].
        /// </summary>
        protected List<string> GetAssetsFromData(JObject data = null)
        {
            if (data == null)
            {
                return new List<string>();
            }

            List<string> assetsLoad = new List<string>();
            List<string> assetsMob = GetAssetFromMobs(data["mob"].ToObject<List<JObject>>());
            List<string> assetsNpc = GetAssetFromNpcs(data["npc"].ToObject<List<JObject>>());
            List<string> assetsItem = XuLyDanhSachItem(data["item"].ToObject<List<JObject>>());
            List<string> assetsPlayer = XyLyDanhSachPlayer(data["player"].ToObject<List<JObject>>());

            foreach (string s in assetsMob)
            {
                if (assetsLoad.IndexOf(s) == -1)
                {
                    assetsLoad.Add(s);
                }
            }

            foreach (string s in assetsNpc)
            {
                if (assetsLoad.IndexOf(s) == -1)
                {
                    assetsLoad.Add(s);
                }
            }

            foreach (string s in assetsItem)
            {
                if (assetsLoad.IndexOf(s) == -1)
                {
                    assetsLoad.Add(s);
                }
            }
            foreach (string s in assetsPlayer)
            {
                if (assetsLoad.IndexOf(s) == -1)
                {
                    assetsLoad.Add(s);
                }
            }

            return assetsLoad;

        }
    }
}
