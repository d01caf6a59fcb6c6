/*
 * Builds the quest box as a scrolling list of text lines, and each open destroys the old lines and
 * regenerates them from the player's cached quest state. An optional clan quest block comes first.
 * The main quest follows, with its title, description, its steps colored by progress, the current
 * step's rewards and a guide text. Every line is a clone of a hidden template, tracked in _list so
 * the next rebuild can remove it. Texts come from Msg.Sub keys, and their placeholders such as {0}
 * are filled with String.Replace; a placeholder whose lookup fails stays in the text.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.BoxUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestControllers : BoxBase
{
    /// <summary>
    /// Its content transform is the parent of every generated line.
    /// </summary>
    [SerializeField] private ScrollRect content;

    [SerializeField] private TextMeshProUGUI textLeft;

    [SerializeField] private TextMeshProUGUI textCenter;

    /// <summary>
    /// Every clone made by AddLeft and AddCenter, kept so ResetData can destroy them.
    /// </summary>
    List<TextMeshProUGUI> _list = new List<TextMeshProUGUI>();
    
    public override void Open()
    {
        Main();
    }

    /// <summary>
    /// Clones the left-aligned template under the scroll content. A color string that does not
    /// parse falls back to white, and fontStyle is applied as the font size, for example 13 for
    /// step lines.
    /// </summary>
    void AddLeft(string msg, string color = "#ffffff", int fontStyle = 16)
    {
        var clone = Instantiate(textLeft, content.content);
        clone.gameObject.SetActive(true);
        clone.text = msg;
        clone.color = ColorUtility.TryParseHtmlString(color, out var tempColor) ? tempColor : Color.white;
        clone.fontSize = fontStyle;
        _list.Add(clone);
    }
    
    
    void AddCenter(string msg, string color = "#ffffff", int fontStyle = 16)
    {
        var clone = Instantiate(textCenter, content.content);
        clone.gameObject.SetActive(true);
        clone.text = msg;
        clone.color = ColorUtility.TryParseHtmlString(color, out var tempColor) ? tempColor : Color.white;
        clone.fontSize = fontStyle;
        _list.Add(clone);
    }

    /// <summary>
    /// Hides both templates so they never show as lines themselves; clones are activated
    /// explicitly.
    /// </summary>
    private void Awake()
    {
        textLeft.gameObject.SetActive(false);
        textCenter.gameObject.SetActive(false);
    }

    /// <summary>
    /// Without this, each open would stack a second copy of every line under the first.
    /// </summary>
    private void ResetData()
    {
        foreach (var tm in _list)
        {
            Destroy(tm.gameObject);
        }
        
        _list.Clear();
    }

    /// <summary>
    /// The old lines must be cleared before new ones are added; in the reverse order the new lines
    /// would be deleted.
    /// </summary>
    void Main()
    {
        ResetData();
        UpdateInfoQuest();
    }

    private string Sub(string t)
    {
        return Msg.Sub(t);
    }

    /// <summary>
    /// index picks the main quest in Cache.NhiemVu, index2 picks the current step in that quest's
    /// data array, and have is the progress count on that step.
    /// </summary>
    void UpdateInfoQuest()
    {
        // With no player there is no quest info to read, so the box closes.
        if (!Cache.My || Cache.My == null)
        {
            // co the da logout
            CallUI.CloseBox();
            return;
        }
        
        
        // nhiem vu hien tai
        var infoNhiemVu = Cache.My.My.info.nhiemvu;
        var indexQuest = infoNhiemVu.index;
        var indexQuestOption = infoNhiemVu.index2;
        var indexHave = infoNhiemVu.have;
        
        
        
        var nvclan = Cache.My.My.info.nhiemVuClan;
        // An empty id means there is no clan quest, and the clan block is skipped.
        if(nvclan.id != ""){
            
            AddCenter(Sub("questclan"), "#FFED5E");
            
            // The id "beri" means an amount goal shown as have and need; any other id is treated
            // as a mob uid for a kill goal.
            if (nvclan.id == "beri")
            {
                var tiendo = Msg.Sub("quest_clan_tiendo");
                tiendo = tiendo.Replace("{0}", Cover.NumberFormat(nvclan.have));
                AddLeft(tiendo, "#FFABAB");
                
                
                var beri = Msg.Sub("quest_clan_beri");
                beri = beri.Replace("{0}", Cover.NumberFormat(nvclan.need));
                AddLeft(beri);
                
            }else{
                var tiendo = Msg.Sub("quest_clan_tiendo_kill");
                tiendo = tiendo.Replace("{0}", Cover.NumberFormat(nvclan.have));
                AddLeft(tiendo, "#FFABAB");
                
                
                
                var kill = Sub("quest_clan_kill");
                // need fills {2}, the mob name fills {0} and the maps holding that mob fill {1};
                // an unknown mob uid leaves {0} in place.
                kill = kill.Replace("{2}", Cover.NumberFormat(nvclan.need));
                var mobData = Cache.ListMob.Find((e) => Cover.String(e["uid"]) == Cover.String(nvclan.id));
                if(mobData != null){
                    kill = kill.Replace("{0}", $"\n{Sub(Cover.String(mobData["name"]))}");
                }
                
                kill = kill.Replace("{1}", $"\n{FindListMap(Cover.String(nvclan.id))}");
                AddLeft(kill);
            }
            
            
            
            
            
        }
        
        
         AddCenter(Sub("quest_offical"));
        // Example: with 10 quests, index 10 is past the last one (9), so only the finished message
        // is shown.
        if (indexQuest > Cache.NhiemVu.Count - 1)
        {
            // full nhiem vu
            AddCenter(Sub("quest_full"));
            return;
        }

        // đại nhiệm vụ
        var nhiemVu = Cache.NhiemVu[indexQuest];
        
        
        
        AddCenter(Sub(Cover.String(nhiemVu["title"])), "#FFED5E");
        AddCenter(Sub(Cover.String(nhiemVu["content"])), "#ffffff", 14);

        var data = nhiemVu["data"].ToObject<List<JObject>>();
        
        // hien thi ds
        for (int i = 0; i < data.Count; i++)
        {
            var row = data[i];
            var color = "#FFABAB";
            var extern1 = "";

            var title = Sub(Cover.String(row["title"]));

            // Steps before index2 are orange, the current step is pink, and later steps are green
            // with the title hidden as "....". Example: index2 = 2 with four steps gives orange,
            // orange, pink, green.
            if (indexQuestOption < i)
            {
                color = "#10F2A8";
                title = "....";
            }else if (indexQuestOption > i)
            {
                color = "#FFA200";
            }
            
            // Only the current step gets a counter such as "(3/10)", and talk steps get none.
            if (indexQuestOption == i && Cover.String(row["type"]) != "talk")
            {
                extern1 = $"({indexHave}/{Cover.String(row["need"])})";
            }
            
            AddLeft($"- {title} {extern1}", color, 13);
        }


        // Rewards and the guide appear only when index2 points at an existing step.
        if (indexQuestOption <= data.Count - 1)
        {
            // phan thuong
            var phanThuong = data[indexQuestOption]["phanthuong"].ToObject<List<ArrayList>>();
            if (phanThuong.Count >= 1)
            {
                AddCenter($"--- {Sub("quest_gift")} ---", "#FFEC00");
                foreach (ArrayList row in phanThuong)
                {
                    var uidItem = row[0].ToString();
                    var soLuong = row[1].ToString();
                    var item = Cache.GetItem(uidItem);
                    if (item == null)
                    {
                        continue;
                    }
                    AddLeft($"- x{soLuong} {Sub(Cover.String(item["name"]))}", "#ffffff", 13);
                }
            }

            
            var typeOption = Cover.String(data[indexQuestOption]["type"]);
            // huong dan
            AddCenter($"--- {Sub("quest_hd")} ---", "#FFEC00");
            var quest = data[indexQuestOption];
            var text = "hướng dẫn kkk";
            // Each branch swaps in its own template and fills what it finds. A type that matches
            // no branch keeps the initial text.
            if (typeOption == "talk")
            {
                text = Sub("quest_npc");
                // For talk steps, id is an NPC id: {0} becomes the NPC name and {1} the name of
                // its map.
                var npcInfo = Cache.ListNpc.Find(e => Cover.String(e["id"]) == Cover.String(quest["id"]));
                if (npcInfo != null)
                {
                    text = text.Replace("{0}", $"\"{Sub(Cover.String(npcInfo["name"]))}\"");
                    var mapId = Cover.String(npcInfo["map"]);
                    var mapConfig = Cache.Map.Find(e => e.id == mapId);
                    if (mapConfig != null)
                    {
                        text = text.Replace("{1}", $"\"{Sub(mapConfig.name)}\"");
                    }
                }
            }

            if (typeOption == "kill")
            {
                text = Sub("quest_kill");
                var mobData = Cache.ListMob.Find((e) => Cover.String(e["uid"]) == Cover.String(quest["id"]));
                if (mobData != null)
                {
                    text = text.Replace("{0}", $"\"{Sub(Cover.String(mobData["name"]))}\"");
                }
                
                
                text = text.Replace("{1}", $"\n{FindListMap(Cover.String(quest["id"]))}");
            }
            
            if (typeOption == "pick")
            {
                // Pick steps use {0} for the mob, {2} for its maps and {1} for the item named by
                // itemNeed.
                text = Sub("quest_pick");
                var mobData = Cache.ListMob.Find((e) => Cover.String(e["uid"]) == Cover.String(quest["id"]));
                if (mobData != null)
                {
                    text = text.Replace("{0}", $"\"{Sub(Cover.String(mobData["name"]))}\"");
                }
                text = text.Replace("{2}", $"\n{FindListMap(Cover.String(quest["id"]))}");
                var itemData = Cache.GetItem(Cover.String(quest["itemNeed"]));
                if (itemData != null)
                {
                    text = text.Replace("{1}", $"\"{Sub(Cover.String(itemData["name"]))}\"");
                }
            }
            
            if (typeOption == "use")
            {
                text = Sub("quest_use");
                
                var itemData = Cache.GetItem(Cover.String(quest["id"]));

                if (itemData != null)
                {
                    text = text.Replace("{0}", $"\"{Sub(Cover.String(itemData["name"]))}\"");
                }
            }
            
            if (typeOption == "level")
            {
                text = Sub("quest_level");
            }

            AddLeft(text, "#ffffff", 13);
            
        }
        
        
    }

    /// <summary>
    /// Scans Cache.ListMobInMap, keyed by map id, and adds one "- name" line per map whose entries
    /// contain uid. Maps missing from Cache.Map are left out. Example: a mob in two known maps
    /// yields two lines. When nothing matches, the "quest_map" text is returned.
    /// </summary>
    string FindListMap(string uid)
    {
        var msg = "";
        foreach (var data in Cache.ListMobInMap)
        {
            var mapId = data.Key;
            foreach (var row in data.Value)
            {
                if (row.Key != uid)
                {
                    continue;
                }

                var map = Cache.Map.Find(e => e.id == mapId);
                if (map == null)
                {
                    // The inner loop stops at the first match, so each map adds at most one line.
                    break;
                }
                msg += $"- {Sub(map.name)}\n ";
                break;
            }
        }

        if (msg.Length == 0)
        {
            return Sub("quest_map");
        }

        return msg;
    }
}
