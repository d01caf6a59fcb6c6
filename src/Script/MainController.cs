/*
 * Runs the startup loading sequence. After Start it fetches the language list, then the config,
 * opens the sockets, and downloads missing or changed bundles. It then fetches script files into
 * Src and collects the asset names those files reference for socket-based image loading, showing
 * the login UI on the way. Each stage is an async void method or coroutine that starts the next
 * one when it finishes, so nothing awaits the whole chain, and a null fetch ends it with a loading
 * message. LoadingDataGame fills _dataMapLoad and _dataBundleLoad, which DownloadAndProcess then
 * walks. Bundle files live under persistentDataPath/Bundles, named by Encode.MD5 of the bundle
 * name, and each helper that checks, writes or deletes them there uses that naming.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;
using UnityEngine.EventSystems;
using Script.Evtavel;
using Script;
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using TMPro;
namespace Script
{
    public class MainController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so other scripts can reach it through this field only after this
        /// object has awoken.
        /// </summary>
        public static MainController Instance;
        [SerializeField] LanguagesControllers languagesControllers;
        [SerializeField] GameObject GameObjectLoad;
        [SerializeField] TextMeshProUGUI TextLoad;
        /// <summary>
        /// Clears every PlayerPrefs key, including the per-package versions LoadingBundle records
        /// there. Username and password are read first and written back after DeleteAll, so they
        /// are the only keys kept.
        /// </summary>
        void DeletePlayerPrefs()
        {
            string p1 = PlayerPrefs.GetString("username");
            string p2 = PlayerPrefs.GetString("password");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("username", p1);
            PlayerPrefs.SetString("password", p2);
        }
        /// <summary>
        /// Runs before Start, so the language controller setup and Setting.UpdateWhenToGame happen
        /// before loading begins. Navigation events are turned off so keyboard or gamepad input
        /// does not move the UI selection.
        /// </summary>
        void Awake()
        {
            languagesControllers.CreateWhenToGame();
            Instance = this;
            EventSystem.current.sendNavigationEvents = false;
            Setting.UpdateWhenToGame();
        }
        void Start()
        {
            CacheGameObject.InsertAll();
            CheckLoadLanguages();
        }
        /// <summary>
        /// First stage: downloads lang/lang.json, a JSON array of language entries, and rebuilds
        /// Cache.ListLanguages from it. A null response shows a network message and ends the chain
        /// with no retry.
        /// </summary>
        async void CheckLoadLanguages()
        {
            CallUI.UpdateTextLoading("loading languages");
            CallUI.UpdateBarLoading(0);
            var s = await Evtavel.Evtavel.GetHttp(Cache.Home + "lang/lang.json");
            if (s == null)
            {
                CallUI.UpdateTextLoading("Dont load list languages, please check your network");
                return;
            }
            // Clearing first stops entries from an earlier call being kept alongside the new ones.
            Cache.ListLanguages.Clear();
            foreach (JToken layer in JArray.Parse(s))
            {
                JObject j = layer.ToObject<JObject>();
                // An entry with an empty font string gets "default": a font of "" stores
                // "default", while a font of "x" keeps "x".
                Cache.ListLanguages.Add(new LanguagesClass
                {
                    lang = Cover.String(j["lang"]),
                    name = Cover.String(j["name"]),
                    version = Cover.Sbyte(j["version"]),
                    font = (Cover.String(j["font"]).Length >= 1 ? Cover.String(j["font"]) : "default")
                });
            }
            LanguagesControllers.Instance.CallUpdateListLanguages();
            // With no stored language, the picker panel is shown with CallLoadBundles set and this
            // chain stops here; CallLoadBundlesFromLanguages is the public way back into
            // LoadingDataGame. Otherwise loading continues directly.
            if (Setting.String("lang") == "")
            {
                LanguagesControllers.Instance.CallLoadBundles = true;
                LanguagesControllers.Instance.gameObject.SetActive(true);
            }
            else
            {
                LoadingDataGame();
            }
            return;
        }
        public void CallLoadBundlesFromLanguages()
        {
            LoadingDataGame();
        }
        /// <summary>
        /// True only when the string stored in PlayerPrefs under the package name equals the given
        /// version; LoadingBundle writes that key after a download returns true.
        /// </summary>
        bool GetVersionBundle(string package, string version)
        {
            if (PlayerPrefs.GetString(package) != version) return false;
            return true;
        }
        /// <summary>
        /// Reports the progress of an in-flight request by calling itself again every 0.1 seconds
        /// until the request is done. Sizes use integer division by 1,000,000, so 2,500,000
        /// downloaded bytes shows as 2Mb.
        /// </summary>
        async void GetStatusBundle(UnityWebRequest request, string package)
        {
            if (request.isDone) return;
            float progress = request.downloadProgress;
            string p1 = (request.downloadedBytes / 1000000).ToString();
            string p2 = (request.downloadedBytes / 1000000).ToString();
            CallUI.UpdateTextLoading("Load: " + package + " (" + p1 + "Mb/" + p2 + "Mb)");
            CallUI.UpdateBarLoading(progress);
            await Function.SetTimeOut(0.1f);
            if (!request.isDone)
            {
                GetStatusBundle(request, package);
            }
        }
        /// <summary>
        /// Downloads bundle/&lt;package&gt; into persistentDataPath under the package name. A name
        /// that resolves outside that folder, such as one climbing out with "../", returns false.
        /// Once that check passes it returns true, whether the request succeeded or only logged an
        /// error.
        /// </summary>
        async Task<bool> GetBundleFromServer(string package)
        {
            Debug.Log("GetBundleFromServer: " + package);
            string url = Cache.Home + "bundle/" + package;
            string path = Application.persistentDataPath + "/" + package;
            if (!IsInsideFolder(Application.persistentDataPath, path))
            {
                Debug.Log("Invalid package name: " + package);
                return false;
            }
            UnityWebRequest request = UnityWebRequest.Get(url);
            var operation = request.SendWebRequest();
            while (!operation.isDone)
            {
                await Task.Yield();
            }
            GetStatusBundle(request, package);
            if (request.result == UnityWebRequest.Result.Success)
            {
                byte[] data = request.downloadHandler.data;
                File.WriteAllBytes(path, data);
                Debug.Log($"Saved to {path}");
            }
            else
            {
                Debug.Log(request.error);
            }
            return true;
        }
        /// <summary>
        /// Alternate bundle path. It compares the server's version with Application.version and, on
        /// a mismatch, shows the download url and stops. Otherwise each listed package whose
        /// recorded version differs is downloaded in order, and the chain then reaches
        /// LoadingDataGame through DocTaiNguyenBundle.
        /// </summary>
        async void LoadingBundle()
        {
            string myVersion = Application.version;
            Debug.Log("Version: " + myVersion);
            var str = await Evtavel.Evtavel.GetHttp(Cache.Home + "bundle/list.json");
            JObject obj = JObject.Parse(str);
            string version = Cover.String(obj["version"]);
            string url = Cover.String(obj["url"]);
            if (version != myVersion)
            {
                CallUI.Notice(" .You can go to " + url + " to download new version (" + version + "), you are version: " + myVersion + ".", false);
                return;
            }
            JArray list = obj["list"] as JArray;
            foreach (JToken layer in list)
            {
                string package = Cover.String(layer["package"]);
                string versionBundle = Cover.String(layer["version"]);
                if (!GetVersionBundle(package, versionBundle))
                {
                    // A false result stops the loop: later packages go unchecked, and this
                    // package's recorded version stays unchanged.
                    if (!await GetBundleFromServer(package))
                    {
                        CallUI.Notice(" .Can't download package: " + package, false);
                        return;
                    }
                    PlayerPrefs.SetString(package, versionBundle);
                }
            }
            DocTaiNguyenBundle();
            return;
        }
        async void DocTaiNguyenBundle()
        {
            LoadingDataGame();
            return;
        }
        void _noti(string text)
        {
            CallUI.UpdateTextLoading(text);
        }
        async void UpdateText(string value)
        {
            CallUI.UpdateTextLoading(Msg.Sub(value));
        }
        public void test()
        {
            LoadingDataGame();
        }
        /// <summary>
        /// Main stage: reloads language data, applies fonts, reads config.json for the home data
        /// and socket urls, and opens the sockets. It then reads bundle/data.json to decide which
        /// bundles to fetch before handing off to DownloadAndProcess. A null response at either
        /// fetch shows loading_error and stops.
        /// </summary>
        async void LoadingDataGame()
        {
            CallUI.UpdateTextLoading("Update languages");
            if (!await LanguagesControllers.Instance.LoadLanguages())
            {
                CallUI.UpdateTextLoading("dont read languages, please check your network");
                return;
            }
            UpdateText("loading_data");
            FontMain.Instance.UpdateFontForAssets();
            CallUI.UpdateBarLoading(0);
            var str = await Evtavel.Evtavel.GetHttp(Cache.Home + "config.json");
            if (str == null)
            {
                UpdateText("loading_error");
                return;
            }
            JObject obj = JObject.Parse(str);
            Cache.Url = Cover.JObject(obj["home"]);
            // Both server keys are optional. The image socket connects only when serverImages is
            // present, while Socket.OpenConnect runs either way, with whatever WebsocketUrl
            // already holds when server is absent.
            if (obj["server"] != null)
            {
                Cache.WebsocketUrl = obj["server"].ToString();
            }
            if (obj["serverImages"] != null)
            {
                Cache.WebsocketUrlImages = obj["serverImages"].ToString();
                SocketImages.Connect();
            }
            Socket.OpenConnect();
            CallUI.UpdateBarLoading(0);
            UpdateText("loading_GetBundles");
            List<string> listNeed = new List<string>();
            List<string> listUpdate = new List<string>();
            var listStr = await Evtavel.Evtavel.GetHttp(Cache.Home + "bundle/data.json");
            if (listStr == null)
            {
                UpdateText("loading_error");
                return;
            }
            var list = JsonConvert.DeserializeObject<JArray>(listStr);
            // Each entry's server version is cached by name; a later entry with the same name
            // overwrites the earlier one.
            foreach (JToken layer in list)
            {
                JObject info = layer as JObject;
                string name = Cover.String(info["name"]);
                sbyte version = Cover.Sbyte(info["version"]);
                bool reg = Cover.Bool(info["reg"]);
                Cache.BundlesVersion[name] = version;
                // Bundles flagged reg are candidates for a first download; the next loop keeps
                // only those whose MD5-named file is missing.
                if (reg)
                {
                    listNeed.Add(name);
                }
                var vs = Setting.Bundles(name);
                // A recorded value other than -1 that differs from the server version queues the
                // bundle for replacement: recorded 3 with server 4 is queued, recorded 4 is not.
                if (vs != -1 && vs != version)
                {
                    listUpdate.Add(name);
                }
            }
            UpdateText("loading_need");
            for (int k = 0; k < listNeed.Count; k++)
            {
                string vc = listNeed[k];
                if (!GetBundleSkill(vc))
                {
                    _dataMapLoad.Add(vc);
                }
                // The float cast avoids integer division; with 4 names the bar reads 0.25, 0.5,
                // 0.75, then 1.
                CallUI.UpdateBarLoading((float)(k + 1) / listNeed.Count);
            }
            UpdateText("loading_update");
            for (int k = 0; k < listUpdate.Count; k++)
            {
                string vc = listUpdate[k];
                // The old file is deleted before the name is queued, so until DownloadAndProcess
                // writes it again, GetBundleSkill reports it missing.
                DeleteSKill(vc);
                _dataBundleLoad.Add(vc);
                CallUI.UpdateBarLoading((float)(k + 1) / listUpdate.Count);
            }
            StartCoroutine(DownloadAndProcess());
            return;
        }
        /// <summary>
        /// Loads textures through Evtavel.GetPreLoadTexture in batches of at most two. Successful
        /// names are removed and failed names are appended to the list again, and the loop repeats
        /// until the list is empty, so it only ever returns true. total defaults to the starting
        /// count and feeds the counter text.
        /// </summary>
        async Task<bool> LoadListAssets0(List<string> t, int total = -1)
        {
            if (total == -1) total = t.Count;
            while (t.Count > 0)
            {
                List<Task<bool>> list = new List<Task<bool>>();
                List<string> err = new List<string>();
                List<string> toRemove = new List<string>();
                int max = 2;
                max = t.Count > max ? max : t.Count;
                for (int k = 0; k < max; k++)
                {
                    list.Add(Evtavel.Evtavel.GetPreLoadTexture(t[k]));
                }
                var results = await Task.WhenAll(list);
                for (int k = 0; k < max; k++)
                {
                    var v = results[k];
                    if (!v)
                    {
                        err.Add(t[k]);
                    }
                    else
                    {
                        toRemove.Add(t[k]);
                        // Shows how many have loaded: with total 5 and five names, the first two
                        // successes print 1/5 and then 2/5.
                        TextLoad.text = "Load: " + (total - (t.Count - toRemove.Count)).ToString() + "/" + total.ToString();
                    }
                }
                foreach (var z in toRemove)
                {
                    t.Remove(z);
                }
                foreach (var z in err)
                {
                    t.Add(z);
                }
            }
            return true;
        }
        /// <summary>
        /// Starts a load for every name at once, while the semaphore lets at most 20 run at a time.
        /// There is no retry: it returns true only if every load succeeded, so 50 names with one
        /// failure yield false.
        /// </summary>
        async Task<bool> LoadListAssets(List<string> t, int total = -1)
        {
            if (total == -1) total = t.Count;
            int maxConcurrentRequests = 20;
            var semaphore = new SemaphoreSlim(maxConcurrentRequests);
            object lockObject = new object();
            int loadedCount = 0;
            var results = await Task.WhenAll(t.Select(async url =>
            {
                await semaphore.WaitAsync();
                try
                {
                    var result = await Evtavel.Evtavel.GetPreLoadTexture(url);
                    // The lock keeps the shared counter increment and the text update together
                    // when completions overlap.
                    lock (lockObject)
                    {
                        loadedCount++;
                        TextLoad.text = "Load: " + loadedCount.ToString() + "/" + total.ToString();
                    }
                    return result;
                }
                finally
                {
                    // Release sits in finally so that a throwing load still frees its slot and
                    // waiting loads can proceed.
                    semaphore.Release();
                }
            }).ToList());
            int successCount = results.Count(result => result);
            int failureCount = results.Length - successCount;
            if (failureCount == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Final stage: reads every file in Src through ActionFile.GetListAction and collects,
        /// without duplicates, the strings in the first element of each action value. The loading
        /// UI closes and loginUI opens before any image work starts.
        /// </summary>
        async void LoadAssets()
        {
            string fileDirectory = Path.Combine(Application.persistentDataPath + "/Src");
            if (!Directory.Exists(fileDirectory))
            {
                Directory.CreateDirectory(fileDirectory);
            }
            List<string> l = new List<string>();
            foreach (string filePath in Directory.GetFiles(fileDirectory))
            {
                foreach (var v in ActionFile.GetListAction(Path.GetFileName(filePath), false))
                {
                    foreach (var vg in v.Actions)
                    {
                        foreach (var vg1 in vg.Value[0])
                        {
                            if (!l.Contains((string)vg1))
                            {
                                l.Add((string)vg1);
                            }
                        }
                    }
                }
            }
            CallUI.UpdateBarLoading(1f);
            CallUI.OffLoading(true);
            CallUI.ActiveUI("loginUI", true);
            // Only the count is compared: if the setting holds 120 and 120 names are found, the
            // socket download is skipped.
            if (Setting.Int("assets") == l.Count)
            {
                SocketImages.loadImagesSizeDone = true;
                return;
            }
            var need = new List<string>();
            foreach (string k in l)
            {
                if (!Evtavel.Evtavel.CheckHaveAssetsFromDevice(k))
                {
                    need.Add(k);
                }
            }
            StartCoroutine(DownloadWithSocketIO(l, l.Count));
            return;
        }
        /// <summary>
        /// Hands the name list to SocketImages.ImagesNeed and calls LoadListImages once per frame
        /// until that list is empty. It then stores ma as the assets count that LoadAssets compares
        /// on the next run, shows the success notice and hides the loading object.
        /// </summary>
        IEnumerator DownloadWithSocketIO(List<string> m, int ma = 0)
        {
            PanelLoadImages.Static.OpenMenu();
            SocketImages.ImagesNeed = m;
            while (SocketImages.ImagesNeed.Count >= 1)
            {
                SocketImages.LoadListImages();
                yield return null;
            }
            Setting.Int("assets", ma);
            CallUI.NoticeBar(Msg.Sub("update_success"));
            GameObjectLoad.SetActive(false);
            SocketImages.loadImagesSizeDone = true;
        }
        bool CheckHaveSrc(string z)
        {
            if (File.Exists(Application.persistentDataPath + "/Src/" + z))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes a script file under Src, refusing any name that resolves outside that folder.
        /// </summary>
        void CreateContentSrc(string z, string data)
        {
            string path = Application.persistentDataPath + "/Src/" + z;
            if (!IsInsideFolder(Application.persistentDataPath + "/Src", path))
            {
                Debug.Log("Invalid src name: " + z);
                return;
            }
            File.WriteAllText(path, data);
        }
        /// <summary>
        /// Resolves both paths with GetFullPath and requires the path to start with the folder plus
        /// one separator. The added separator stops a sibling such as /data/SrcOld/a from matching
        /// /data/Src, and the length test rejects the folder itself; "a/../../x" resolves above the
        /// folder and fails.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseDir, StringComparison.Ordinal) && full.Length > baseDir.Length;
        }
        /// <summary>
        /// Downloads src.json, a list of file names, and fetches each name not already in Src one
        /// at a time from the front of the list. A failed fetch is logged and dropped for this run,
        /// and LoadAssets runs once the list is empty.
        /// </summary>
        async void LoadSrc()
        {
            string fileDirectory = Application.persistentDataPath + "/Src";
            if (!Directory.Exists(fileDirectory))
            {
                Directory.CreateDirectory(fileDirectory);
            }
            var str = await Evtavel.Evtavel.GetHttp(Cache.Home + "src.json");
            if (str == null)
            {
                UpdateText("Loading Src Fails");
                return;
            }
            List<string> list = JsonConvert.DeserializeObject<List<string>>(str);
            List<string> need = new List<string>();
            foreach (string z in list)
            {
                if (!CheckHaveSrc(z))
                {
                    need.Add(z);
                }
            }
            while (need.Count >= 1)
            {
                // Files already on disk count as done: with 10 listed and 7 present, the first
                // line shows 3/10.
                UpdateText("Load: " + (list.Count - need.Count).ToString() + "/" + list.Count.ToString());
                var s = await Evtavel.Evtavel.GetHttp(Cache.Home + "/src/" + need[0]);
                if (s == null)
                {
                    Debug.Log("Can't load src: " + need[0]);
                    need.RemoveAt(0);
                    continue;
                }
                CreateContentSrc(need[0], s);
                need.RemoveAt(0);
            }
            LoadAssets();
            return;
        }
        /// <summary>
        /// Downloads the queued bundles one after another: the missing required ones first, then
        /// the replacements. A failed download only logs an error, so the loop and the move on to
        /// LoadSrc still happen.
        /// </summary>
        IEnumerator DownloadAndProcess()
        {
            foreach (string v in _dataMapLoad)
            {
                yield return StartCoroutine(DownloadFileWithProgress(v));
            }
            foreach (string v in _dataBundleLoad)
            {
                yield return StartCoroutine(DownloadFileWithProgress(v));
            }
            LoadSrc();
            yield break;
        }
        /// <summary>
        /// Requests bundles over the image socket one at a time. It sends the first name with the
        /// device bundle type and waits while SocketImages.LoadBundle is true. It then removes that
        /// name and recurses on the rest, calling LoadAssets once the list runs out.
        /// </summary>
        IEnumerator LoadBundles(List<string> p)
        {
            if (p.Count >= 1)
            {
                string z = p[0];
                string type = Evtavel.Evtavel.GetDeviceBundles();
                SocketImages.SendBundlue(z, type);
            }
            Debug.Log("LoadBundles: " + p[0]);
            while (SocketImages.LoadBundle) yield return null;
            if (p.Count <= 0)
            {
                LoadAssets();
            }
            else
            {
                p.RemoveAt(0);
                yield return StartCoroutine(LoadBundles(p));
            }
        }
        /// <summary>
        /// Public progress hook taking byte counts; the float cast keeps the ratio fractional, so
        /// 5,000,000 of 20,000,000 fills a quarter of the bar.
        /// </summary>
        public void UpdateSizeBarInfoMation(long sizeDownload, long fileSize)
        {
            Text("Load: " + Cover.CoverToMb(sizeDownload) + "/" + (Cover.CoverToMb(fileSize)));
            Bar((float)sizeDownload / fileSize);
        }
        /// <summary>
        /// Downloads one bundle for this device's bundle type and saves it to Bundles under
        /// Encode.MD5 of the name, the naming GetBundleSkill and DeleteSKill also use.
        /// Setting.UpdateBundles runs only after a successful write, so a failed download leaves no
        /// file and no recorded version.
        /// </summary>
        IEnumerator DownloadFileWithProgress(string package, bool type = false)
        {
            string devType = Evtavel.Evtavel.GetDeviceBundles();
            string url = Cache.Home + "bundle/" + devType + "/" + package;
            Debug.Log("GetBundleFromServer Progress: " + package + "   " + url);
            string dir = Application.persistentDataPath + "/Bundles/";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            string path = Application.persistentDataPath + "/Bundles/" + Encode.MD5(package);
            UnityWebRequest request = UnityWebRequest.Get(url);
            request.SendWebRequest();
            ulong downloadedBytes = 0;
            ulong fileSize = 0;
            while (!request.isDone)
            {
                string lengthHeader = request.GetResponseHeader("Content-Length");
                // Content-Length is parsed only once, in the first frame it is available; until
                // then the total shown is 0.
                if (lengthHeader != null && fileSize == 0)
                {
                    fileSize = ulong.Parse(lengthHeader);
                }
                float progress = request.downloadProgress * 100;
                downloadedBytes = (ulong)request.downloadedBytes;
                Text("Load: " + Cover.CoverToMb(downloadedBytes) + "/" + (Cover.CoverToMb(fileSize)));
                Bar(progress / 100);
                yield return null;
            }
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Download failed: " + request.error);
                yield break;
            }
            byte[] data = request.downloadHandler.data;
            File.WriteAllBytes(path, data);
            Setting.UpdateBundles(package);
            Debug.Log($"Saved to {path}");
        }
        void Text(string v)
        {
            CallUI.UpdateTextLoading(v);
        }
        void Bar(float t)
        {
            CallUI.UpdateBarLoading(t);
        }
        /// <summary>
        /// Deletes a bundle file found by the same MD5 naming as the download path; if the file
        /// does not exist, nothing happens.
        /// </summary>
        static void DeleteSKill(string z)
        {
            z = Encode.MD5(z);
            string path = Application.persistentDataPath + "/Bundles/" + z;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        static void DeleteMap(string z)
        {
            z = Encode.MD5(z);
            string path = Application.persistentDataPath + "/Bundles/maps/" + z;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        /// <summary>
        /// True when the MD5-named file for the bundle exists in Bundles; it checks presence only,
        /// not version.
        /// </summary>
        static bool GetBundleSkill(string package)
        {
            package = Encode.MD5(package);
            string path = Application.persistentDataPath + "/Bundles/" + package;
            if (!File.Exists(path)) return false;
            return true;
        }
        static bool GetBundleMaps(string package)
        {
            package = Encode.MD5(package);
            string path = Application.persistentDataPath + "/Bundles/maps/" + package;
            if (!File.Exists(path)) return false;
            return true;
        }
        /// <summary>
        /// Filled by LoadingDataGame and read by DownloadAndProcess; neither clears them, so each
        /// call to LoadingDataGame adds to what earlier calls queued.
        /// </summary>
        List<string> _dataMapLoad = new List<string>();
        List<string> _dataBundleLoad = new List<string>();
    }
}
