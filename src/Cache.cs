/*
 * Keeps game-wide state in static fields: loaded tables (items, skills, shop costs, experience
 * lists, maps), screen and camera sizes, the current player and a string-to-bool UI map. The
 * global using makes the name Cache resolve to this class in every file. The helper methods read
 * these tables. They look up JObject entries by id, resolve image action frames through
 * ActionFile, return shop cost pairs and manage asset bundle files under
 * persistentDataPath/Bundles. The lookup methods only read the collections, so these return empty
 * or default results until other code has filled them.
 */
global using Cache = Script.Evtavel.Cache;
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.caching;
using Script.Evtavel.JSON;
using Script.Main;
using Script.Main.BoxUI;
using Script.Main.BoxUI.NangCap;
using Script.Main.BoxUI.Preview;
using Script.Main.InputUI;
using Script.Main.MapGame;
using Script.Main.Player;
using Script.Main.Screen;
using Script.Main.SettingUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using JetBrains.Annotations;
using System.IO;

namespace Script.Evtavel;

public static class Cache
{
    public static JObject Url = new JObject();
    public static string Home = "https://cdn.example/res/";
    public static string Path = Home + "evtavel/";
    public static float CameraSizeHeight = 0;
    public static float CameraSizeWidth = 0;
    public static List<ImagesClass> ListImagesClass = new List<ImagesClass>();
    public static string WebsocketUrl;
    public static string WebsocketUrlImages;
    public static int Width = 800;
    public static int Height = 600;
    [CanBeNull] public static string? Id = null;
    [CanBeNull] public static PlayerBase? My = null;
    [CanBeNull] public static string? ClickId = null;
    public static int PlayerID = -30000;
    public static Dictionary<string, bool> UI = new Dictionary<string, bool>();
    public static List<MapClass> Map = new List<MapClass>();

    public static List<long> Exp = new List<long>();
    public static List<long> ExpSkill = new List<long>();
    public static List<int> ExpPet = new List<int>();
    public static long Time = 0;
    public static long LastGetTime = 0;
    public static List<JObject> Item = new List<JObject>();
    public static Dictionary<string, JArray> ThuocTinh = new Dictionary<string, JArray>();
    public static List<JObject> Skill = new List<JObject>();
    public static Dictionary<string, float> Background = new Dictionary<string, float>
    {
        {"may", 0f },
        {"bien", 0f },
        {"nui1", 0f },
        {"nui2", 0f },
    };
    public static Dictionary<string, float> BackgroundSize = new Dictionary<string, float>
    {
        {"may", 0f },
        {"bien", 0f },
        {"nui1", 0f },
        {"nui2", 0f },
    };
    public static bool EnterZone = false;
    public static bool RenderBaseMap = false;
    public static byte EffMax = 0;
    public static JArray Eff = new JArray();
    public static string Language = "vi";
    public static MapSize MapSize = new MapSize();
    public static Dictionary<string, SByte> BundlesVersion = new Dictionary<string, SByte>();
    public static JObject Shop = new JObject();
    public static NangCapClass NangCap = new NangCapClass();
    public static List<JArray> Ghep = new List<JArray>();
    public static Dictionary<string, Dictionary<string, string>> Collider = new Dictionary<string, Dictionary<string, string>>();
    public static float UpdateLightMap = 0;
    public static long TimeHp = 0;
    public static long TimeMp = 0;
    public static List<JArray> RenLuyen = new List<JArray>();
    public static List<LanguagesClass> ListLanguages = new List<LanguagesClass>();
    public static int IndexMap = -1;
    public static List<SkillLearnClass> SkillLearn = new List<SkillLearnClass>();
    public static List<GroupMap> GroupMap = new List<GroupMap>();
    public static List<JObject> NhiemVu = new List<JObject>();

    public static List<JObject> ListMob = new List<JObject>();
    public static List<JObject> ListNpc = new List<JObject>();
    public static Dictionary<string, Dictionary<string, ArrayList>> ListMobInMap = new Dictionary<string, Dictionary<string, ArrayList>>();

    /// <summary>
    /// Reads platform and device descriptors from Unity's Application and SystemInfo into a map
    /// with five fixed keys. deviceName comes straight from the engine and can be text the user
    /// chose.
    /// </summary>
    public static Dictionary<string, string> GetInfoDevice()
    {
        string client = Application.platform.ToString();
        string nameByUsers = SystemInfo.deviceName;
        string version = SystemInfo.operatingSystem; // Window 1,2,3... mobile 1,2,3...
        string device = SystemInfo.deviceType.ToString();
        string platforms = SystemInfo.deviceModel.ToString();



        return new Dictionary<string, string>
            {
                { "client", client },
                { "nameByUsers", nameByUsers },
                { "version", version },
                { "device", device },
                { "platforms", platforms }
            };
    }

    /// <summary>
    /// Gathers the distinct image names used by every action of one image set. For each action it
    /// reads only the first frame list (index 0) and keeps names in first-seen order. For example,
    /// actions with first lists ["a","b"] and ["b","c"] give ["a","b","c"]. An unknown set gives an
    /// empty list.
    /// </summary>
    public static List<string> GetImagesAction(string name)
    {
        List<string> vals = new List<string>();

        ImagesClass getByname = ActionFile.GetByName(name);
        if (getByname != null)
        {
            var Action = getByname.Actions;
            foreach (var action in Action)
            {
                var result = action.Value[0];
                foreach (string value in result)
                {
                    if (vals.IndexOf(value) == -1)
                    {
                        vals.Add(value);
                    }
                }
            }
        }

        return vals;
    }

    /// <summary>
    /// Returns the frame lists of one action for the named image set, falling back to the "dungyen"
    /// entry when the nameAction lookup yields null. An unknown image set gives an empty list.
    /// </summary>
    public static List<ArrayList> GetImagesActionName(string idImages, string nameAction)
    {
        List<ArrayList> val = new List<ArrayList>();
        ImagesClass getByname = ActionFile.GetByName(idImages);
        if (getByname != null)
        {
            val = getByname.Actions[nameAction]
             ?? getByname.Actions["dungyen"];
        }

        return val;
    }

    public static int GetIndexImagesByName(string idImages)
    {
        return ActionFile.GetIndexByName(idImages);
    }

    /// <summary>
    /// Same as GetImagesActionName, but the image set is chosen by its position in ActionFile, such
    /// as an index from GetIndexImagesByName.
    /// </summary>
    public static List<ArrayList> GetImagesByIndex(int i, string nameAction)
    {
        List<ArrayList> val = new List<ArrayList>();
        ImagesClass byIndex = ActionFile.GetByIndex(i);
        if (byIndex != null)
        {
            val = byIndex.Actions[nameAction] ?? byIndex.Actions["dungyen"];
        }

        return val;
    }

    /// <summary>
    /// Linear search over the item list that compares each entry's id, converted through
    /// Cover.String, with the given id. It returns null when nothing matches.
    /// </summary>
    public static JObject? GetItem(string id)
    {
        JObject? item = Item.Find(e => Cover.String(e["id"]) == id);

        return item;
    }

    public static JObject? GetSkill(string id)
    {
        JObject? item = Skill.Find(e => Cover.String(e["id"]) == id);
        return item;
    }

    /// <summary>
    /// Builds a name/value/count object from a ThuocTinh array. Element 0 goes through Msg.Sub to
    /// become the name, element 1 is the value, and element 5 is the count only when the array has
    /// more than five elements. For example, a four-element array gives a count of 0. A missing key
    /// returns the raw name with an empty value and zero count, so callers still get all three
    /// fields.
    /// </summary>
    public static JObject GetThuocTinh(string name)
    {
        if (ThuocTinh.ContainsKey(name))
        {
            JArray item = ThuocTinh[name];
            JObject r = new JObject();
            r.Add("name", Msg.Sub(Cover.String(item[0])));
            r.Add("value", item[1]);
            r.Add("count", item.Count > 5 ? item[5] : 0);
            return r;
        }

        JObject r2 = new JObject();
        r2.Add("name", name);
        r2.Add("value", "");
        r2.Add("count", 0);
        return r2;
    }

    /// <summary>
    /// Returns the text unchanged; no translation is done here.
    /// </summary>
    public static string Lang(string text)
    {
        return text;
    }

    /// <summary>
    /// Replaces every occurrence of old in the caller's own variable through ref.
    /// </summary>
    public static void Change(ref string text, string old, string newContent)
    {
        text = text.Replace(old, newContent);
    }

    /// <summary>
    /// True when the menu has no key list in InputKeyEventCheck.ListKeyCode, or when CallUI.UI
    /// returns false for every listed name. The first listed name for which CallUI.UI returns true
    /// makes the result false.
    /// </summary>
    public static bool CheckKeyDown(string menu)
    {
        if (!InputKeyEventCheck.ListKeyCode.ContainsKey(menu)) return true;

        foreach (var key in InputKeyEventCheck.ListKeyCode[menu])
        {
            if (CallUI.UI((string)key))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Bundle files are named by Encode.MD5 of the package name. A missing file logs a message and
    /// returns null, so callers must check the result. The caller owns the loaded bundle and must
    /// Unload it, as FontMain.CheckFont does after loading its font.
    /// </summary>
    public static AssetBundle GetBundle(string package)
    {
        string path = Application.persistentDataPath + "/Bundles/" + Encode.MD5(package);
        if (!File.Exists(path))
        {
            Debug.Log("Err package");
            return null;
        }

        return AssetBundle.LoadFromFile(path);
    }

    /// <summary>
    /// Removes the whole Bundles folder recursively, so GetBundle returns null until files are
    /// written there again.
    /// </summary>
    public static void DeleteAllBundle()
    {
        string path = Application.persistentDataPath + "/Bundles/";
        if (!Directory.Exists(path)) return;
        Directory.Delete(path, true);
    }

    /// <summary>
    /// Deletes every file directly under persistentDataPath except the two player log files, then
    /// every subfolder recursively, which includes Bundles.
    /// </summary>
    public static void DeleteAllFolder()
    {
        string path = Application.persistentDataPath + "/";

        if (Directory.Exists(path))
        {
            // Xóa tất cả file trong thư mục (trừ Player.log và Player-prev.log)
            string[] files = Directory.GetFiles(path);
            string[] folders = Directory.GetDirectories(path);

            foreach (string file in files)
            {
                string fileName = System.IO.Path.GetFileName(file);
                if (fileName != "Player.log" && fileName != "Player-prev.log")
                {
                    File.Delete(file);
                }
            }

            foreach (string folder in folders)
            {
                Directory.Delete(folder, true);
            }
        }
    }

    /// <summary>
    /// Finds the first cost row whose element 0 equals id and returns [element 2, element 1], each
    /// read through Cover.Int with 0 as default. For example, ["sword",1,500,200] gives [500,1]. A
    /// missing cost table or row gives [0,0].
    /// </summary>
    public static List<int> GetCostBuyShop(string id)
    {
        List<int> val = new List<int>() { 0, 0 };
        if (Shop["cost"] == null) return val;
        var find = Shop["cost"].ToObject<JArray>().FirstOrDefault(p => p[0].ToObject<string>() == id);
        if (find != null)
        {
            val[0] = Cover.Int(find[2], 0);
            val[1] = Cover.Int(find[1], 0);
        }
        return val;
    }

    /// <summary>
    /// Same row lookup as GetCostBuyShop, but the first value comes from element 3. For example,
    /// ["sword",1,500,200] gives [200,1].
    /// </summary>
    public static List<int> GetCostSellShop(string id)
    {
        List<int> val = new List<int>() { 0, 0 };
        if (Shop["cost"] == null) return val;
        var find = Shop["cost"].ToObject<JArray>().FirstOrDefault(p => p[0].ToObject<string>() == id);
        if (find != null)
        {
            val[0] = Cover.Int(find[3], 0);
            val[1] = Cover.Int(find[1], 0);
        }
        return val;
    }
}
