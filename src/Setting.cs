/*
 * Wraps PlayerPrefs as the persistent store for client options. It offers typed get and set pairs,
 * seeds defaults for a fixed list of keys, and keeps a JSON dictionary under "Bundles" that maps
 * names to sbyte values. UpdateWhenToGame seeds the defaults once per run, then loads the music
 * volumes into static fields, applies the frame rate and camera size, and shows or hides the ping
 * and fps displays. Bundles and UpdateBundles need the "Bundles" key to hold a JSON object, which
 * CheckAndSet writes when the key is absent.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.Main;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    /// <summary>
    /// These start at 1 but are overwritten from PlayerPrefs in UpdateWhenToGame.
    /// </summary>
    public static float Music = 1f;
    public static float MusicBackground = 1f;
    /// <summary>
    /// The same dictionary instance is handed out, so callers share and change it directly; this
    /// class never adds to it.
    /// </summary>
    private static Dictionary<string, long> _timePickItem = new Dictionary<string, long>();

    public static Dictionary<string, long> GetListPickItem()
    {
        return _timePickItem;
    }

    public static void UpdateWhenToGame()
    {
        // Seeding must come before the reads, because PlayerPrefs getters return 0 or an empty
        // string for missing keys. With the seeded Fps of -1, Unity uses the platform's default
        // frame rate.
        CheckAndSet();
        MusicBackground = Setting.Float("MusicBackground");
        Music = Setting.Float("Music");

        // check khung hình
        Application.targetFrameRate = Setting.Int("Fps");

        var oO = CallUI.FindObjectByName("Main Camera");
        if (oO)
        {
            var cq = oO.GetComponent<CameraGame>();
            if (cq)
            {
                // The camera is only resized when an object named "Main Camera" exists and has a
                // CameraGame component.
                cq.UpdateSizeCamera(Setting.Float("cameraSize"));
            }
        }

        UpdateEvent();
    }

    public static void UpdateEvent()
    {
        // hiển thị ping pong
        if (CacheGameObject.PingPong)
        {
            // Any stored value other than 1 hides the display; the same rule applies to showfps.
            if (Setting.Int("showping") == 1)
            {
                CacheGameObject.PingPong.gameObject.SetActive(true);
            }
            else
            {
                CacheGameObject.PingPong.gameObject.SetActive(false);
            }
        }
        // hiển thị fps
        if (CacheGameObject.FPS)
        {
            if (Setting.Int("showfps") == 1)
            {
                CacheGameObject.FPS.gameObject.SetActive(true);
            }
            else
            {
                CacheGameObject.FPS.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// -1 không ai tải về
    /// 0 nếu chưa được tải
    /// 1 nếu đã đc tải rồi
    /// </summary>
    public static sbyte Bundles(string name)
    {
        var str = PlayerPrefs.GetString("Bundles");
        // Deserializing relies on the stored string being a JSON object, which CheckAndSet seeds
        // as an empty one.
        var rs = JsonConvert.DeserializeObject<Dictionary<string, sbyte>>(str);
        if (rs.ContainsKey(name))
        {
            return rs[name];
        }
        return -1;
    }

    public static void UpdateBundles(string name)
    {
        var str = PlayerPrefs.GetString("Bundles");
        Dictionary<string, sbyte> rs = JsonConvert.DeserializeObject<Dictionary<string, sbyte>>(str);
        // Only names listed in Cache.BundlesVersion are recorded. For those, the whole map is
        // serialized again and written back; other names leave PlayerPrefs untouched.
        if (Cache.BundlesVersion.ContainsKey(name))
        {
            rs[name] = Cache.BundlesVersion[name];
            Setting.String("Bundles", JsonConvert.SerializeObject(rs));
        }
    }

    /// <summary>
    /// Static, so seeding runs at most once per process, and nothing in this class resets it.
    /// </summary>
    private static bool _isCheck = false;
    private static void CheckAndSet()
    {
        if (_isCheck)
        {
            return;
        }
        _isCheck = true;
        // Each row holds the key, a type tag and the default value.
        List<ArrayList> a = new List<ArrayList>();

        a.Add(new ArrayList() { "Music", "float", 1f });
        a.Add(new ArrayList() { "MusicBackground", "float", 0.3f });
        a.Add(new ArrayList() { "Fps", "int", -1 });
        a.Add(new ArrayList() { "cameraSize", "float", 7.475654f });
        a.Add(new ArrayList() { "autoMove", "int", 1 });
        a.Add(new ArrayList() { "autoPick", "int", 1 });
        a.Add(new ArrayList() { "pickTrang", "int", 1 });
        a.Add(new ArrayList() { "pickXanh", "int", 1 });
        a.Add(new ArrayList() { "pickTim", "int", 1 });
        a.Add(new ArrayList() { "pickCam", "int", 1 });
        a.Add(new ArrayList() { "autoHp", "int", 50 });
        a.Add(new ArrayList() { "autoMp", "int", 50 });
        a.Add(new ArrayList() { "lang", "string", "" });
        a.Add(new ArrayList() { "langVersion", "int", 0 });
        a.Add(new ArrayList() { "percent", "string", "0.00" });
        a.Add(new ArrayList() { "speedNotice", "int", 150 });
        a.Add(new ArrayList() { "speedChat", "int", 80 });
        a.Add(new ArrayList() { "assets", "int", 0 });
        a.Add(new ArrayList() { "assets2", "int", 0 });
        a.Add(new ArrayList() { "graphicsLow", "int", 0 });
        a.Add(new ArrayList() { "hideNon", "int", 0 });
        a.Add(new ArrayList() { "hideToc", "int", 0 });
        a.Add(new ArrayList() { "hideVukhi", "int", 0 });
        a.Add(new ArrayList() { "theme", "int", -1 });
        a.Add(new ArrayList() { "showping", "int", 1 });
        a.Add(new ArrayList() { "showfps", "int", 1 });

        if (!PlayerPrefs.HasKey("Bundles"))
        {
            string str = JsonConvert.SerializeObject(new Dictionary<string, sbyte>());
            Setting.String("Bundles", str);
        }

        foreach (var item in a)
        {
            // Only missing keys are written, so values the player already saved are kept; a stored
            // Music of 0.5, for example, stays 0.5.
            if (!PlayerPrefs.HasKey(item[0].ToString()))
            {
                if (item[1].ToString() == "float")
                {
                    // These casts unbox, so each default literal must match its tag exactly (1f
                    // for "float", an int for "int"). A mismatch throws InvalidCastException.
                    PlayerPrefs.SetFloat(item[0].ToString(), (float)item[2]);
                }
                else if (item[1].ToString() == "int")
                {
                    PlayerPrefs.SetInt(item[0].ToString(), (int)item[2]);
                }
                else if (item[1].ToString() == "string")
                {
                    PlayerPrefs.SetString(item[0].ToString(), item[2].ToString());
                }
                else if (item[1].ToString() == "bool")
                {
                    PlayerPrefs.SetInt(item[0].ToString(), (bool)item[2] ? 1 : 0);
                }
            }
        }
    }

    /// <summary>
    /// Lấy dữ liệu kiểu string
    /// </summary>
    public static string String(string name)
    {
        return PlayerPrefs.GetString(name);
    }

    /// <summary>
    /// Lưu dữ liệu kiểu string và return
    /// </summary>
    public static string String(string name, string value)
    {
        PlayerPrefs.SetString(name, value);
        return value;
    }

    /// <summary>
    /// Lấy dữ liệu kiểu float
    /// </summary>
    public static float Float(string name)
    {
        return PlayerPrefs.GetFloat(name);
    }

    /// <summary>
    /// Lưu dữ liệu kiểu float và return
    /// </summary>
    public static float Float(string name, float value)
    {
        PlayerPrefs.SetFloat(name, value);
        return value;
    }

    /// <summary>
    /// Lấy dữ liệu kiểu int
    /// </summary>
    public static int Int(string name)
    {
        // A missing key gives PlayerPrefs' default of 0, while GetInt below returns -1 so a caller
        // can tell a missing key from a stored 0.
        return PlayerPrefs.GetInt(name);
    }

    /// <summary>
    /// Lấy dữ liệu kiểu int mà không cần thiết phải tạo trước
    /// </summary>
    public static int GetInt(string name)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return PlayerPrefs.GetInt(name);
        }
        return -1;
    }

    /// <summary>
    /// Lưu dữ liệu kiểu int và return
    /// </summary>
    public static int Int(string name, int value)
    {
        PlayerPrefs.SetInt(name, value);
        return value;
    }

    /// <summary>
    /// Lấy dữ liệu kiểu bool
    /// </summary>
    public static bool Bool(string name)
    {
        // Only a stored 1 counts as true; 0, 2 or a missing key all give false.
        return PlayerPrefs.GetInt(name) == 1;
    }

    /// <summary>
    /// Lưu dữ liệu kiểu bool và return
    /// </summary>
    public static bool Bool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return value;
    }

}
