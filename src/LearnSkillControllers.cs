/*
 * Shows the skills the player can still learn, plus a panel of status text lines. Open rebuilds
 * everything through Create, which first destroys the previous text lines and skill rows. It then
 * clones the row prefab into the scroll view for each entry of Cache.SkillLearn that passes the
 * filters in UpdateList. AddTextLeft and AddTextCenter clone the hidden text templates, and every
 * clone is kept in _listText so the next reset can destroy it.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LearnSkillControllers : Script.Main.BoxUI.BoxBase
{
    [SerializeField] private LearnSkillChildControllers prefab;
    [SerializeField] private ScrollRect content;
    public static LearnSkillControllers Instance;
    private List<LearnSkillChildControllers> _list = new List<LearnSkillChildControllers>();

    [SerializeField] private TextMeshProUGUI textLeft, textCenter;
    [SerializeField] private ScrollRect contentText;
    private List<TextMeshProUGUI> _listText = new List<TextMeshProUGUI>();

    /// <summary>
    /// The row prefab and both text templates sit in the scene as templates; hiding them here
    /// leaves only active clones visible.
    /// </summary>
    private void Awake()
    {
        prefab.gameObject.SetActive(false);
        textCenter.gameObject.SetActive(false);
        textLeft.gameObject.SetActive(false);
    }
    public override void Open(string parma)
    {
        Create();

    }
    public override void Open()
    {
        Create();
    }

    private void ResetList()
    {
        foreach (var child in _list)
        {
            Destroy(child.gameObject);
        }
        _list.Clear();
    }
    private void UpdateList()
    {
        if (Cache.My == null)
        {
            return;
        }
        // Only entries whose who equals the player's coban.he, or whose who is 0, are listed.
        byte pt = Cache.My.My.info.coban.he;
        foreach (SkillLearnClass data in Cache.SkillLearn.FindAll(e => e.who == pt || e.who == 0))
        {
            string id = data.id;
            if (MyAction.HaveSkill(id))
            {
                continue;
            }
            // A skill is also skipped when the player already has any one of the ids in its check
            // list; for check ["a","b"] and an owned "b", no row is made.
            bool isContinute = false;
            foreach (var req in data.check)
            {
                if (MyAction.HaveSkill(req))
                {
                    isContinute = true;
                    break;
                }
            }
            if (isContinute)
            {
                continue;
            }
            LearnSkillChildControllers clone = Object.Instantiate(prefab, content.content);
            clone.gameObject.SetActive(true);
            clone.UpdateID(id);
            _list.Add(clone);
        }

        // This runs after the loop, so the centred message appears only when no row was created,
        // including when every skill was filtered out.
        if (_list.Count <= 0)
        {
            AddTextCenter(Msg.Sub("no_skill_lern"));
        }
    }
    private void Create()
    {
        ResetText();
        ResetList();
        UpdateList();
    }

    private void ResetText()
    {
        foreach (var child in _listText)
        {
            Destroy(child.gameObject);
        }
        _listText.Clear();
    }
    public void RemoveText()
    {
        ResetText();
    }
    public TextMeshProUGUI AddTextLeft(string t, string color = "")
    {
        TextMeshProUGUI clone = Object.Instantiate(textLeft, contentText.content);
        clone.gameObject.SetActive(true);

        clone.text = t;
        // An empty color keeps the template's own color; any other value is converted through
        // Cover.Color.
        if (color != "")
        {
            clone.color = Cover.Color(color);
        }
        _listText.Add(clone);
        return clone;
    }
    public TextMeshProUGUI AddTextCenter(string t, string color = "")
    {
        TextMeshProUGUI clone = Object.Instantiate(textCenter, contentText.content);
        clone.gameObject.SetActive(true);

        clone.text = t;

        if (color != "")
        {
            clone.color = Cover.Color(color);
        }
        _listText.Add(clone);
        return clone;
    }
}
