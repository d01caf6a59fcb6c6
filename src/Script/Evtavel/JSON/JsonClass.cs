/*
 * Plain serializable data holders shaped like JSON records, with no behaviour except the
 * UsersClass constructor. UsersClass is the root of a player record. It nests info, currency,
 * position, storage, action and event objects, and UsersInfoClass nests further objects under it.
 * Map, upgrade, image, config and cache records stand beside it. Many fields start as empty
 * collections, empty strings or fresh nested objects, so a newly built object can be filled in
 * without null checks on those members. Fields typed as Newtonsoft JObject or JArray keep parts of
 * the payload untyped, so readers must pick values out by key or index.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Script.Evtavel.JSON
{
    /// <summary>
    /// Holds an AudioSource next to a GameObject; nothing here links the two, so any following is
    /// done by the code that reads this pair.
    /// </summary>
    [Serializable]
    public class AudioScript
    {
        public AudioSource Source;
        public GameObject Followed;
    }

    /// <summary>
    /// Unlike the other records these members are auto-properties; Time is a long whose unit is set
    /// by whoever fills it.
    /// </summary>
    [Serializable]
    public class CachingSkillClass
    {
        public long Time { get; set; }
        public GameObject Data { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Field names are lowercase, matching payload keys by name.
    /// </summary>
    [Serializable]
    public class ConfigLoadClass
    {
        public string name;
        public string server;
    }

    [Serializable]
    public class ImagesClass
    {
        public string Name;
        public string Id;
        public string Type;
        /// <summary>
        /// Each action key maps to a list of untyped ArrayLists whose elements come back as object
        /// and must be cast; the dictionary starts empty rather than null.
        /// </summary>
        public Dictionary<string, List<ArrayList>> Actions = new Dictionary<string, List<ArrayList>>();
    }

    [Serializable]
    public class MapClass
    {
        public string id;
        public string name;
        public string map;
        public string sound;
        public bool sea;
        public bool block;
        public bool boss;
        public bool pvp;
        public int index;
        public bool lang;
        /// <summary>
        /// Effect data stays an untyped JObject, read by key.
        /// </summary>
        public JObject eff = new JObject();
        public string soundBundle = "";
        public string bundles = "";
        /// <summary>
        /// A byte, so group ids range from 0 to 255.
        /// </summary>
        public byte groupId;
        public MapSeaClass seaData = new MapSeaClass();
        /// <summary>
        /// Starts as a two-element array of zeros.
        /// </summary>
        public float[] pos = new float[2];
    }

    [Serializable]
    public class MapSeaClass
    {
        /// <summary>
        /// Both default to 1, not 0, so a record missing these keys still reads 1; sbyte limits
        /// values to -128 through 127.
        /// </summary>
        public sbyte songBien = 1;
        public sbyte songMove = 1;
    }

    /// <summary>
    /// Four independent bounds; nothing here requires Min to be at most Max.
    /// </summary>
    [Serializable]
    public class MapSize
    {
        public float MaxX;
        public float MaxY;
        public float MinX;
        public float MinY;
    }

    [Serializable]
    public class NangCapClass
    {
        /// <summary>
        /// Defaults to 10; the lists below are separate collections whose lengths are not tied to
        /// this value here.
        /// </summary>
        public byte max = 10;
        public List<byte> tile = new List<byte>();
        public List<int> beri = new List<int>();
        /// <summary>
        /// Int16 entries, so each value tops out at 32767.
        /// </summary>
        public List<Int16> da = new List<Int16>();
        public Dictionary<string, float> item = new Dictionary<string, float>();
        public List<DucLo> duclo = new List<DucLo>();
    }

    [Serializable]
    public class DucLo
    {
        public Int32 beri;
        /// <summary>
        /// sbyte, so -128 through 127, unlike the byte tile list above, which is 0 through 255.
        /// </summary>
        public sbyte tile;
    }

    [Serializable]
    public class UsersInfoActiveClass
    {
        /// <summary>
        /// Each counter and its Max partner are bytes (0 to 255), and nothing here keeps a counter
        /// at or below its Max; the long fields hold times in whatever unit the writer uses.
        /// </summary>
        public byte banhmi;
        public byte banhmiMax;
        public byte vuotai;
        public byte vuotaiMax;
        public byte boss;
        public byte bossMax;
        public byte pk;
        public long x2Time;
        public long banhmiTime;
        public long vuotaiTime;
        public long bossTime;
    }

    [Serializable]
    public class UsersInfoHideClass
    {
        /// <summary>
        /// All three flags start false.
        /// </summary>
        public bool non;
        public bool vukhi;
        public bool toc;
    }

    [Serializable]
    public class UsersInfoClass
    {
        /// <summary>
        /// Every member is created up front, so a new UsersClass has its whole info tree in place.
        /// </summary>
        public UsersInfoCoBanClass coban = new UsersInfoCoBanClass();
        /// <summary>
        /// Both maps start empty; a lookup by a missing key on the indexer throws
        /// KeyNotFoundException, so TryGetValue avoids that.
        /// </summary>
        public Dictionary<string, int> chiso = new Dictionary<string, int>();
        public Dictionary<string, int> tiemnang = new Dictionary<string, int>();
        public JObject renluyen = new JObject();
        public UsersInfoClan clan = new UsersInfoClan();
        public UsersInfoNhiemVuClass nhiemvu = new UsersInfoNhiemVuClass();
        public UsersInfoActiveClass active = new UsersInfoActiveClass();
        public UsersInfoHideClass hide = new UsersInfoHideClass();
        public UsersInfoNhiemVuClanClass nhiemVuClan = new UsersInfoNhiemVuClanClass();
    }

    [Serializable]
    public class UsersInfoNhiemVuClanClass
    {
        public int have;
        public int need;
        public bool pick;
        public byte type;
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public String id = "";
    }

    [Serializable]
    public class UsersInfoCoBanClass
    {
        public byte he;
        public byte co;
        /// <summary>
        /// short, so level values above 32767 do not fit.
        /// </summary>
        public short level;
        public long exp;
        public long renLuyenAll;
        public long renluyen;
        public long renluyenUse;
        public bool zoan;
        public string traiacquy = "";
        public string nameChuNhan = "";
        /// <summary>
        /// The three strings start as empty, never null, on a new object.
        /// </summary>
        public string lang = "";
    }

    [Serializable]
    public class UsersTienClas
    {
        /// <summary>
        /// Three signed long balances; no lower bound is kept here.
        /// </summary>
        public long ruby;
        public long beri;
        public long exo;
    }

    [Serializable]
    public class UsersPosClass
    {
        public string map;
        public float x;
        public float y;
        public string zone;
    }

    [Serializable]
    public class UsersRuongClass
    {
        public int max;
        public int maxKho;
        /// <summary>
        /// Storage entries stay untyped JObjects; max and maxKho are not checked against the list
        /// count here.
        /// </summary>
        public List<JObject> data = new List<JObject>();
    }

    [Serializable]
    public class UsersActionClass
    {
        public string action;
        public string move;
    }

    [Serializable]
    public class UsersInfoClan
    {
        public byte role;
        public string name = "";
        /// <summary>
        /// icon and id start at -1 rather than 0, so a fresh record differs from one holding a real
        /// id of 0.
        /// </summary>
        public Int16 icon = -1;
        public Int32 id = -1;
    }

    [Serializable]
    public class UsersInfoNhiemVuClass
    {
        public int index;
        public int index2;
        public int have;
    }

    [Serializable]
    public class UsersEventsClass
    {
        public Dictionary<string, long> data = new Dictionary<string, long>();
        /// <summary>
        /// Event values map a key to a long, while gifts map a key to an int array.
        /// </summary>
        public Dictionary<string, int[]> gift = new Dictionary<string, int[]>();
    }

    [Serializable]
    public class UsersClass
    {
        public string id;
        public string _id;
        public string Uid;
        public string name;
        public string type;
        public string __v;
        public int PlayerID;
        public Dictionary<string, string> skin;
        public UsersInfoClass info;
        public UsersTienClas tien;
        public Dictionary<String, object> nhiemvu;
        public List<JArray> eff;
        public Dictionary<string, string> trangbi;
        public List<JArray> skill;
        public UsersPosClass pos;
        public UsersRuongClass ruong;
        public List<JArray> oskill;
        public UsersActionClass action;
        public JObject scripts;
        public UsersEventsClass events;
        public string img;
        /// <summary>
        /// Fills every reference member except id, _id, Uid, name and __v, which stay null, with
        /// PlayerID left at 0.
        /// </summary>
        public UsersClass()
        {
            this.type = "";
            // Seeds eight keys, each mapped to an empty string, so lookups by these keys succeed
            // before data arrives; any other key is absent.
            this.skin = new Dictionary<string, string>
            {
                { "ao",""},
                { "quan",""},
                { "tay",""},
                { "dau",""},
                { "lung",""},
                { "toc",""},
                { "non",""},
                { "id",""}
            };
          
            this.info = new UsersInfoClass();
            this.tien = new UsersTienClas();
            this.nhiemvu = new Dictionary<string, object>();
            this.eff = new List<JArray>();
            this.trangbi = new Dictionary<string, string>();
            this.skill = new List<JArray>();
            this.pos = new UsersPosClass();
            this.ruong = new UsersRuongClass();
            this.oskill = new List<JArray>();
            this.action = new UsersActionClass();
            this.scripts = new JObject();
            this.events = new UsersEventsClass();
            // Defaults to "object" rather than an empty string like type.
            this.img = "object";
        }
    }
}
