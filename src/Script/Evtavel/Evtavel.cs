/*
 * Offers shared helpers plus a download-and-cache layer for images, JSON text and asset bundles.
 * Function gives random values, a DOTween-driven delay task, clock readings in Unix milliseconds
 * and number formatting. Evtavel fetches content with UnityWebRequest, stores it under
 * Application.persistentDataPath with file names built by Encode.MD5 from a type prefix and the
 * name, and on later calls reads the disk copy before going to the server. Sprites go from
 * GetSprite to GetTexture, then to the disk copy or a download that is saved and re-read, and land
 * in a static sprite cache that DeleteCache empties. Every download awaits Task.Yield until the
 * request finishes, and a failed request gives null or false, or in the async void bundle download
 * simply stops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

namespace Script.Evtavel
{
    /// <summary>
    /// Plain holder for an hour and minute pair, filled by GetTimeNow.
    /// </summary>
    public class TimeGet {
        public int hour;
        public int minute;
    }
    public static class Function
    {
        public static void OO()
        {
        }
        /// <summary>
        /// Builds a string of `number` characters, each picked independently from the 62 letters
        /// and digits below. Unity's int Random.Range excludes its max, so the index stays within
        /// 0..61. Because `number` is a byte the result is at most 255 characters, and 0 gives an
        /// empty string.
        /// </summary>
        public static string RandomString(byte number)
        {
            string result = "";
            string randomChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            for (int i = 0; i < number; i++)
            {
                // Each pick appends to the string, creating a new string per character.
                result += randomChars[Random.Range(0, randomChars.Length)];
            }

            return result;
        }

        /// <summary>
        /// Int overload of Unity's Random.Range: min is inclusive and max exclusive, so (1, 4)
        /// yields 1, 2 or 3.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            return Random.Range(min, max);
        }

        /// <summary>
        /// Float overload of Unity's Random.Range, where both min and max can be returned.
        /// </summary>
        public static float RandomFloat(float min, float max)
        {
            return Random.Range(min, max);
        }

        /// <summary>
        /// The ushorts widen to int, so the int overload runs and max is excluded; the result is
        /// below max and fits back into a ushort, e.g. (0, 3) gives 0, 1 or 2.
        /// </summary>
        public static ushort RandomUshort(ushort min, ushort max)
        {
            return (ushort)Random.Range(min, max);
        }

        /// <summary>
        /// Gives a task that completes with true when DOTween's delayed call fires after `seconds`,
        /// so an async method can wait without blocking. The task only completes if DOTween keeps
        /// updating, because SetResult runs inside the tween callback.
        /// </summary>
        public static Task<bool> SetTimeOut(float seconds)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            DOVirtual.DelayedCall(seconds, () => { tcs.SetResult(true); });
            return tcs.Task;
        }
        
        //+ 7
        public static long DateNow0()
        {
            // Looks up the zone by its Windows ID, converts the current UTC time into that zone's
            // wall-clock time, then stamps that wall-clock time with a zero offset. The resulting
            // Unix milliseconds are therefore ahead of true UTC by the zone's offset; a +7 h zone
            // adds 25,200,000 ms. FindSystemTimeZoneById throws TimeZoneNotFoundException when the
            // ID is not known on the running system.
            var tz = TimeZoneInfo.FindSystemTimeZoneById("SE Asia Standard Time");
            DateTime dateTimeOffsetInTimeZone = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, tz);

            

            // The zero offset makes the shifted wall-clock time read as if it were UTC.
            return new DateTimeOffset(dateTimeOffsetInTimeZone, TimeSpan.Zero).ToUnixTimeMilliseconds();
        }
        /// <summary>
        /// Reads the device clock as plain UTC Unix milliseconds, with no zone offset added.
        /// </summary>
        public static long GetTimeLocal()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Returns exactly what GetTimeLocal returns.
        /// </summary>
        public static long DateLocal()
        {
            return GetTimeLocal();
        }

        /// <summary>
        /// Returns Cache.Time unchanged. CoverTime and the parameterless CoverTimeToHour measure
        /// against it and treat it as milliseconds.
        /// </summary>
        public static long DateNow()
        {
            return Cache.Time;
        }

        /// <summary>
        /// Turns the time left until `time` into a label with one unit, truncated to whole units.
        /// Example: 5,400,000 ms ahead gives 5400 s, which is not under 3600 but is under 86400, so
        /// 5400 / 3600 gives "1 h". A `time` already past makes the difference negative, which
        /// lands in the first branch, e.g. "-30 s".
        /// </summary>
        public static string CoverTime(long time)
        {
            // Long division truncates toward zero, so 59,999 ms ahead becomes 59 s.
            long distanceTime = (time - DateNow()) / 1000;
            if (distanceTime < 60)
            {
                return distanceTime + " s";
            }

            if (distanceTime < 3600)
            {
                return (distanceTime / 60) + " m";
            }

            if (distanceTime < 86400)
            {
                return (distanceTime / 3600) + " h";
            }
            return (distanceTime / 86400) + " d";
        }

        /// <summary>
        /// The parameter `hour` carries Unix milliseconds. It is cut to whole seconds, turned into
        /// a DateTime in the device's local zone, and the hour 0–23 is returned. The result
        /// therefore depends on the device's time zone setting.
        /// </summary>
        public static byte CoverTimeToHour(long hour)
        {
            hour /= 1000;

            // Chuyển đổi số giây thành DateTime
            DateTime dateTime = DateTimeOffset.FromUnixTimeSeconds(hour).LocalDateTime;
            byte result = (byte)dateTime.Hour;
            return result;
        }

        /// <summary>
        /// Hour of DateNow in the device's local zone.
        /// </summary>
        public static byte CoverTimeToHour()
        {
            return CoverTimeToHour(DateNow());
        }
        
        /// <summary>
        /// Shifts the current UTC milliseconds by seven hours and reads Hour and Minute from the
        /// resulting zero-offset DateTimeOffset, so the result is UTC+7 whatever the device zone.
        /// Example: 20:30 UTC becomes 03:30, giving hour 3 and minute 30.
        /// </summary>
        public static TimeGet GetTimeNow()
        {
            // 7 × 60 × 60 × 1000 = 25,200,000 ms, well inside int range before it is added to a
            // long.
            long add = 7*60*60*1000;
            var dateTime = DateTimeOffset.FromUnixTimeMilliseconds(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + add);
            var data = new TimeGet
            {
                hour = dateTime.Hour,
                minute = dateTime.Minute
            };
            return data;
        }
        /// <summary>
        /// "N0" adds group separators and no decimals using the current culture, e.g. 1234567 gives
        /// "1,234,567" under en-US.
        /// </summary>
        public static string NumberFormat(int n)
        {
            return n.ToString("N0");
        }

        public static string NumberFormat(long n)
        {
            return n.ToString("N0");
        }
    }

    /// <summary>
    /// Maps an input action name to a JArray of UI names. What those names mean is left to the code
    /// that reads this public static dictionary, and any change made to it is seen by every reader.
    /// </summary>
    public class InputKeyEventCheck
    {
        public static Dictionary<string, JArray> ListKeyCode = new Dictionary<string, JArray>
        {
            { "skill", new JArray { "preview", "menuUI","LoadingUI","inputUI","noticeUI","noticeUI" } },
            { "bag", new JArray { "preview", "menuUI","LoadingUI","inputUI","noticeUI" } },
            { "move", new JArray { "BoxUI","menuUI","noticeUI","preview","tabMenu","LoadingUI","inputUI","settingUI",
                "boxLuckyUI","EventUI","adminPanel" } },
            { "npcButton", new JArray { "noticeUI","menuUI" } },
        };
    }

    /// <summary>
    /// Static download and cache layer. Its two dictionaries are shared by every caller in the
    /// process.
    /// </summary>
    public class Evtavel
    {
        /// <summary>
        /// GetTexture sets an entry to true for a nameFull before downloading and removes it after
        /// a successful save, so a failed download leaves its entry in place.
        /// </summary>
        private static Dictionary<string, bool> _awaitLoad = new ();
        /// <summary>
        /// Keyed by the bare `name` without `path`. Two images with the same name under different
        /// paths share one entry, and whichever was cached first is returned for both.
        /// </summary>
        private static Dictionary<string, Sprite> _spriteCache = new ();

        /// <summary>
        /// Destroys every cached Sprite object and then empties the dictionary. Later GetSprite
        /// calls rebuild sprites from the disk copies.
        /// </summary>
        public static void DeleteCache()
        {
            // Xóa tất cả các Sprite trong cache
            foreach (var kvp in _spriteCache)
            {
                // Unity's bool conversion is false for objects already destroyed, so those are
                // skipped instead of being destroyed twice.
                if (kvp.Value)
                {
                    GameObject.Destroy(kvp.Value);
                }
            }

            // Xóa tất cả các Sprite trong cache
            _spriteCache.Clear();
        }

        /// <summary>
        /// Whole seconds since the Unix epoch from the device's UTC clock; the cast truncates the
        /// fraction. The Function helpers work in milliseconds instead.
        /// </summary>
        public static long DateNowTime()
        {
            // Unix timestamp is seconds past epoch
            System.DateTime dtime = System.DateTime.UtcNow;
            System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            TimeSpan epoch = dtime - startTime;
            return (long)epoch.TotalSeconds; // Trả về số giây kể từ Unix epoch

        }
        
        /// <summary>
        /// Has an empty body, so the error texts and paths passed to it produce no output.
        /// </summary>
        private static void LogData(string t)
        {
        }
        
        /// <summary>
        /// Deletes any existing file at namePath first, then downloads. On success it writes the
        /// raw bytes and returns the body as text. On failure it returns null, and the old file is
        /// already gone. namePath is used as given, without the Encode.MD5 naming used by the other
        /// cached files.
        /// </summary>
        public static async Task<string> GetHttpAndSave(string url, string namePath)
        {
            string pathData = Application.persistentDataPath + "/" + namePath;
            if (File.Exists(pathData))
            { 
                File.Delete(pathData);
            }
			using UnityWebRequest request = UnityWebRequest.Get(url);
            // Starts the request; completion is checked by polling isDone below.
            UnityWebRequestAsyncOperation run = request.SendWebRequest();

            // Đợi cho đến khi tải xong
            while (!run.isDone)
            {
                // Each pass hands control back so the caller is not blocked, and the check runs
                // again when the await resumes.
                await Task.Yield();
            }

            // Connection, protocol and data-processing failures all land here and give null.
            if (request.result != UnityWebRequest.Result.Success)
            {
                LogData(request.error);
                return null;
            }

            // Lưu file vào thư mục persistentDataPath
            string devicePath = Path.Combine(Application.persistentDataPath, namePath);
            // Writes the raw bytes, so binary content is stored unchanged even though text is
            // returned.
            File.WriteAllBytes(devicePath, request.downloadHandler.data);

            LogData($"Saved to {devicePath}");
            return request.downloadHandler.text;
        }

        /// <summary>
        /// Same download and wait as GetHttpAndSave, without touching the disk; returns the body
        /// text, or null on failure.
        /// </summary>
        public static async Task<string> GetHttp(string url)
        { 
            using UnityWebRequest request = UnityWebRequest.Get(url);
            UnityWebRequestAsyncOperation tk = request.SendWebRequest();

            // Đợi cho đến khi tải xong
            while (!tk.isDone)
            {
                await Task.Yield();
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                LogData(request.error);
                return null;
            }

            return request.downloadHandler.text;
        }
        

        /// <summary>
        /// Stores the texture as PNG under Encode.MD5("png" + filename), overwriting any earlier
        /// file. The "png" prefix keeps image keys apart from the "txt" keys used for JSON, so one
        /// name can hold both. EncodeToPNG needs a texture readable from script.
        /// </summary>
        public static void SaveTexture2dToDevice(Texture2D texture, string filename)
        {
            filename = Script.Evtavel.Encode.MD5("png" + filename);
            byte[] textureBytes = texture.EncodeToPNG();
            string filePath = Path.Combine(Application.persistentDataPath, filename);
            File.WriteAllBytes(filePath, textureBytes);
        }

        /// <summary>
        /// Uses the same key as SaveTexture2dToDevice, so callers must pass the same combined name,
        /// e.g. "items_weapons_sword" for path "items/weapons" and name "sword".
        /// </summary>
        public static bool CheckHaveAssetsFromDevice(string name)
        {
            name = Script.Evtavel.Encode.MD5("png" + name);
            string filePath = Path.Combine(Application.persistentDataPath, name);
            if (File.Exists(filePath))
            {
                return true;
            }

            return false;
        }

        //khi muon load hinh thi dung kem theo await
        public static async Task<bool> GetPreLoadTexture(string name, string path = null)
        {
            // Downloads and saves a PNG without checking the disk first and without building a
            // sprite, so each call downloads again. Example: name "sword", path "items/weapons"
            // gives URL Cache.Path + "items/weapons/sword.png" and disk key "items_weapons_sword".
            // Returns true only when a texture was received and saved.
            string nameFull = name;
            string url = name;
            if (path != null)
            {
                url = path + "/" + name;
                // Slashes become underscores so the path can form part of one flat key. The same
                // rule appears in GetTexture and NonGetTexture, and the keys only match while all
                // three stay alike.
                nameFull = path.Replace('/', '_') + "_" + name;
            }

            url = Cache.Path + url + ".png";
            using UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
            UnityWebRequestAsyncOperation tk = request.SendWebRequest();

            // Đợi cho đến khi tải xong
            while (!tk.isDone)
            {
                await Task.Yield();
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                LogData(request.error);
                return false;
            }

            // UnityWebRequestTexture requests use a DownloadHandlerTexture, so this cast matches
            // the request created above.
            Texture2D tx = ((DownloadHandlerTexture)request.downloadHandler).texture;

            if (tx)
            {
                SaveTexture2dToDevice(tx, nameFull);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the PNG stored under the "png" key and builds a new Texture2D on every call. Reuse
        /// comes only from the sprite cache above this method.
        /// </summary>
        private static Texture2D GetTexture2dFromDevice(string name)
        {
            name = Script.Evtavel.Encode.MD5("png" + name);
            string filePath = Path.Combine(Application.persistentDataPath, name);

            if (File.Exists(filePath))
            {
                // Bước 2: Đọc file và tạo texture
                byte[] textureBytes = File.ReadAllBytes(filePath);
                // A zero-length file counts as missing, so an empty write is not turned into a
                // blank texture.
                if (textureBytes.Length == 0)
                {
                    return null;
                }

                // The 1×1 size is a placeholder; LoadImage resizes the texture to the stored
                // image's dimensions.
                Texture2D loadedTexture = new Texture2D(1, 1);
                loadedTexture.LoadImage(textureBytes);
                loadedTexture.filterMode = FilterMode.Bilinear;
                loadedTexture.wrapMode = TextureWrapMode.Clamp;

                return loadedTexture;
            }

            return null;
        }

        /// <summary>
        /// Same naming scheme as the image cache, with the "txt" prefix.
        /// </summary>
        private static string GetContentInFileFromDevice(string name)
        {
            name = Script.Evtavel.Encode.MD5("txt" + name);
            string filePath = Path.Combine(Application.persistentDataPath, name);

            if (File.Exists(filePath))
            {
                return File.ReadAllText(filePath);
            }

            return null;
        }

        /// <summary>
        /// Returns the disk copy when one exists. The server at Cache.Home + "evtavel/" + name is
        /// only asked when no copy is present, and a saved copy is reused on every later call until
        /// the file is removed.
        /// </summary>
        public static async Task<string> GetFileJsonFromServer(string name)
        {
            string jsonData = GetContentInFileFromDevice(name);
            if (jsonData != null)
            {
                return jsonData;
            }

            string url = Cache.Home + "evtavel/" + name;

            // Gửi yêu cầu tải nội dung file từ server
            using UnityWebRequest request = UnityWebRequest.Get(url);
            UnityWebRequestAsyncOperation tk = request.SendWebRequest();

            // Đợi cho đến khi tải xong
            while (!tk.isDone)
            {
                await Task.Yield();
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                LogData(request.error);
                return null;
            }

            // Lưu file vào thư mục persistentDataPath
            string devicePath = Path.Combine(Application.persistentDataPath, Script.Evtavel.Encode.MD5("txt" + name));
            File.WriteAllText(devicePath, request.downloadHandler.text);

            LogData($"Saved to {devicePath}");
            return request.downloadHandler.text;
        }

        /// <summary>
        /// Tries the disk copy first. On a miss it downloads Cache.Path + url + ".png", saves it as
        /// PNG, and calls itself. The second call then finds the file and returns a texture re-read
        /// from disk with Bilinear filtering and Clamp wrapping, not the downloaded object. Returns
        /// null when the download fails or yields no texture.
        /// </summary>
        public static async Task<Texture2D> GetTexture(string name, string path = null)
        {
            string nameFull = name;
            string url = name;
            if (path != null)
            {
                url = path + "/" + name;
                nameFull = path.Replace('/', '_') + "_" + name;
            }

            Texture2D existTx = GetTexture2dFromDevice(nameFull);
            if (existTx)
            {
                return existTx;
            }

            // Marked before the request starts; removed below only after a successful save.
            _awaitLoad[nameFull] = true;

            url = Cache.Path + url + ".png";
            using UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
            UnityWebRequestAsyncOperation tk = request.SendWebRequest();

            // Đợi cho đến khi tải xong
            while (!tk.isDone)
            {
                await Task.Yield();
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                LogData(request.error);
                return null;
            }

            Texture2D tx = ((DownloadHandlerTexture)request.downloadHandler).texture;

            if (tx)
            {
                LogData("Load asset from server: " + url);
                SaveTexture2dToDevice(tx, nameFull);
                if (_awaitLoad.ContainsKey(nameFull))
                {
                    _awaitLoad.Remove(nameFull);
                }

                // Example: GetTexture("sword", "items/weapons") saves "items_weapons_sword" and
                // calls itself with the same arguments, and that call returns from the disk
                // branch. This stops after one repeat as long as the save leaves a non-empty file.
                return await GetTexture(name, path);
            }

            return null;
        }

        /// <summary>
        /// Disk-only, synchronous counterpart of GetTexture: returns null when nothing is saved yet
        /// and never downloads.
        /// </summary>
        public static Texture2D NonGetTexture(string name, string path = null)
        {
            string nameFull = name;
            if (path != null)
            {
                nameFull = path.Replace('/', '_') + "_" + name;
            }

            Texture2D existTx = GetTexture2dFromDevice(nameFull);
            if (existTx)
            {
                return existTx;
            }

            return null;
        }

        /// <summary>
        /// Checks only the in-memory sprite cache, by bare name, not the disk copies.
        /// </summary>
        public static bool HasSprite(string nameSprite)
        {
            if (_spriteCache.ContainsKey(nameSprite))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the cached sprite when present, otherwise builds one from the disk copy only. It
        /// gives null if the image has never been downloaded. A null name makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public static Sprite NonGetSprite(string name = null, string path = null)
        {
            if (_spriteCache.ContainsKey(name))
            {
                return _spriteCache[name]; // Trả về sprite đã có trong cache
            }
            Texture2D tx = NonGetTexture(name, path);
            if (tx)
            {
                // The sprite covers the whole texture, pivots at its centre and uses 100 pixels
                // per unit, so a 200×100 image is 2×1 world units.
                Sprite newSprite = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height),
                    new Vector2(0.5f, 0.5f), 100.0f);
                _spriteCache[name] = newSprite; // Lưu sprite vào cache
                return newSprite;
            }
            return null;
        }

        /// <summary>
        /// Like NonGetSprite, but on a cache miss it awaits GetTexture, which may download. Two
        /// calls for the same uncached name running at once both miss and both load, and the later
        /// one's sprite replaces the earlier one in the cache.
        /// </summary>
        public static async Task<Sprite> GetSprite(string name = null, string path = null)
        {
            if (_spriteCache.ContainsKey(name))
            {
                return _spriteCache[name]; // Trả về sprite đã có trong cache
            }
            Texture2D tx = await GetTexture(name, path);
            if (tx)
            {
                Sprite newSprite = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height),
                    new Vector2(0.5f, 0.5f), 100.0f);
                _spriteCache[name] = newSprite; // Lưu sprite vào cache
                return newSprite;
            }
            return null;
        }

        /// <summary>
        /// Returns a fixed folder name that every bundle URL below inserts between "bundle/" and
        /// the package.
        /// </summary>
        public static string GetDeviceBundles()
        {
            return "Windows64";
        }

        /// <summary>
        /// Loads a bundle saved in the Bundles root under Encode.MD5(package), as written by
        /// GetBundleFromServer and GetBundleFromServerStatus; null if the file is absent.
        /// </summary>
        public static AssetBundle GetBundlesData(string package)
        {
            string filePath = Application.persistentDataPath + "/Bundles/" + Script.Evtavel.Encode.MD5(package);
            
            if (File.Exists(filePath))
            {
                AssetBundle bundle = AssetBundle.LoadFromFile(filePath);
                return bundle;
            }
            
            return null;
        }

        /// <summary>
        /// Checks for the same Bundles-root file that GetBundlesData loads.
        /// </summary>
        public static bool CheckBundesData(string package)
        {
            string filePath = Application.persistentDataPath + "/Bundles/" + Script.Evtavel.Encode.MD5(package);
            
            if (File.Exists(filePath))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Loads from Bundles/&lt;folder&gt;/ under Encode.MD5(package), the place
        /// GetBundleFromServerInt writes to; null if the file is absent.
        /// </summary>
        public static AssetBundle GetBundleFromDevice(string package, string folder)
        {
            string filePath = Application.persistentDataPath + "/Bundles/" + folder + "/" + Script.Evtavel.Encode.MD5(package);
            
            if (File.Exists(filePath))
            {
                AssetBundle bundle = AssetBundle.LoadFromFile(filePath);
                return bundle;
            }
            
            return null;
            
        }

        /// <summary>
        /// Returns the disk copy when present, otherwise downloads it into the folder and loads it.
        /// </summary>
        public static async Task<AssetBundle> GetBundles(string package, string folder)
        {
            AssetBundle ba = GetBundleFromDevice(package, folder);
            if (ba)
            {
                return ba;
            }

            return await GetBundleFromServerInt(package, folder);
        }
        

        
        /// <summary>
        /// Example: folder "map", package "town" gives URL Cache.Home +
        /// "bundle/map/Windows64/town", saved to persistentDataPath/Bundles/map/ under
        /// Encode.MD5("town"). After saving it loads through GetBundleFromDevice so the bundle
        /// comes from the file. Any existing file at that path is overwritten.
        /// </summary>
        public static async Task<AssetBundle> GetBundleFromServerInt(string package, string folder)
        {
            string device = GetDeviceBundles();
            string url = Cache.Home + "bundle/" + folder + "/" + device + "/" + package;
            LogData("GetBundleFromServer: " + package + "   " + url);
            // Directory.CreateDirectory also creates the missing Bundles parent, so a first run
            // needs no setup.
            string filePathData = Application.persistentDataPath + "/Bundles/"+ folder;

            // Kiểm tra xem thư mục đã tồn tại chưa
            if (!Directory.Exists(filePathData))
            {
                // Tạo thư mục
                Directory.CreateDirectory(filePathData);
            }

            string path = Application.persistentDataPath + "/Bundles/"+ folder + "/" +  Script.Evtavel.Encode.MD5(package);
            using UnityWebRequest request = UnityWebRequest.Get(url);
            UnityWebRequestAsyncOperation tk = request.SendWebRequest();

            // Đợi cho đến khi tải xong
            while (!tk.isDone)
            {
                await Task.Yield();
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                LogData(request.error);
                return null; // Trả về null nếu có lỗi
            }

            byte[] assetBundleData = request.downloadHandler.data;

            // Lưu file vào thư mục persistentDataPath
            File.WriteAllBytes(path, assetBundleData);

            LogData($"Saved to {path}");

            return GetBundleFromDevice(package, folder);

        }

        /// <summary>
        /// Async void, so callers cannot await it or see its errors; success is signalled only by
        /// Setting.UpdateBundles(package), and a failed request just returns. It always downloads,
        /// even when a copy exists, and writes to the Bundles root with no folder, the place
        /// GetBundlesData reads.
        /// </summary>
        public static async void GetBundleFromServer(string package)
        {
            string device = GetDeviceBundles();
            string url = Cache.Home + "bundle/" + device + "/" + package;
            string filePathData = Application.persistentDataPath + "/Bundles/";

            // Kiểm tra xem thư mục đã tồn tại chưa
            if (!Directory.Exists(filePathData))
            {
                // Tạo thư mục
                Directory.CreateDirectory(filePathData);
            }

            string path = Application.persistentDataPath + "/Bundles/" + Script.Evtavel.Encode.MD5(package);
            using UnityWebRequest request = UnityWebRequest.Get(url);
            UnityWebRequestAsyncOperation tk = request.SendWebRequest();

            // Đợi cho đến khi tải xong
            while (!tk.isDone)
            {
                await Task.Yield();
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                LogData(request.error);
                return; 
            }

            byte[] assetBundleData = request.downloadHandler.data;

            // Lưu file vào thư mục persistentDataPath
            File.WriteAllBytes(path, assetBundleData);
            // Runs only after the file is written.
            Setting.UpdateBundles(package);
        }
        
        /// <summary>
        /// Awaitable variant of GetBundleFromServer that skips the download when the Bundles-root
        /// file already exists. Returns false only on a failed request.
        /// </summary>
        public static async Task<bool> GetBundleFromServerStatus(string package)
        {
            string device = GetDeviceBundles();
            string url = Cache.Home + "bundle/" + device + "/" + package;
            string filePathData = Application.persistentDataPath + "/Bundles/";

            // Kiểm tra xem thư mục đã tồn tại chưa
            if (!Directory.Exists(filePathData))
            {
                // Tạo thư mục
                Directory.CreateDirectory(filePathData);
            }

            string path = Application.persistentDataPath + "/Bundles/" + Script.Evtavel.Encode.MD5(package);
            // An existing file counts as success, and Setting.UpdateBundles is not called again in
            // that case.
            if (File.Exists(path))
            {
                return true;
            }
            
            using UnityWebRequest request = UnityWebRequest.Get(url);
            UnityWebRequestAsyncOperation tk = request.SendWebRequest();

            // Đợi cho đến khi tải xong
            while (!tk.isDone)
            {
                await Task.Yield();
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                LogData(request.error);
                return false; 
            }

            byte[] assetBundleData = request.downloadHandler.data;

            // Lưu file vào thư mục persistentDataPath
            File.WriteAllBytes(path, assetBundleData);
            // Called only after a fresh download has been written.
            Setting.UpdateBundles(package);

            return true;
        }
    }
    
}
