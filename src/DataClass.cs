/*
 * Serializable data shapes that Newtonsoft's ToObject fills from server JSON, matching fields by
 * name. ClanData groups the clan record, its members and its pending join requests.
 */
using System.Collections.Generic;

[System.Serializable]
public class ClassIconCost
{
    public string icon;
    public int ruby;

    public ushort sheet;
}

[System.Serializable]
public class ClanDataBang
{
    public int id;
    public string name;
    public short member;
    public int level;
    public long exp;
    public short icon;

    public Dictionary<string, byte> tiemnang;

    public string thongbao;

    public short tiemnangcon;

    /// <summary>
    /// Moved one step at a time as members join or leave. Being a signed byte, it holds -128 to
    /// 127.
    /// </summary>
    public sbyte have;

    public long ruby;

    public long beri;
}


[System.Serializable]
public class ClanDataMember
{
    public string id;
    public string name;
    public bool online;
    public byte role; // 1: Binh thuong 2: Pho Bang 3: Bang Chu

    public int quest;
    
    public int level;
    /// <summary>
    /// Starts as an empty map, so a member whose JSON has no skin key still has a dictionary.
    /// </summary>
    public Dictionary<string, string> skin = new();
    public long ruby;
    public long beri;

}

[System.Serializable]
public class ClanDataXinVao
{
    public int id;
    public string name;
    public bool online;
    public byte level;
    public Dictionary<string, string> skin = new();
}

[System.Serializable]
public class ClanData
{
    public ClanDataBang bang;
    public List<ClanDataMember> member;
    public List<ClanDataXinVao> join;
}

[System.Serializable]
public class ClanDataTiemNang
{
    public byte max;
    public int value;
}
