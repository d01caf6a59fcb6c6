using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One lucky chest from the shared data ("ruongLucky"). id is the chest item opened, get the reward
/// rows shown before a roll, each [item id, amount].
/// </summary>
[System.Serializable]
public class RuongLuckyClass
{
    public string id = "";
    public string name = "";
    public List<ArrayList> get = new List<ArrayList>();
    /// <summary>
    /// Extra item taken per chest opened; an empty id or a value below 1 means none.
    /// </summary>
    public string needId = "";
    public int needValue;
}
