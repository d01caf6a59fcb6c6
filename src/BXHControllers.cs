/*
 * Fills a scrolling list panel from the first element of a JSON array. That element's "name"
 * becomes the title, and each entry of its "data" array becomes one cloned row under the scroll
 * content. Rows from an earlier Open are destroyed first, so repeated opens don't stack. The
 * prefab template is hidden in Awake, and only its clones are shown.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.SettingUI;
using UnityEngine;
using UnityEngine.UI;

public class BXHControllers : SettingBase
{
    [SerializeField] private BXHChildControllers _prefab;
    [SerializeField] private ScrollRect _content;

    private List<BXHChildControllers> _list = new List<BXHChildControllers>();

    public override void Open(JArray t)
    {
        base.Open(t);

        ResetData();

        // Only t[0] is read, so an empty array throws here.
        JToken a = t[0];

        string d = Cover.String(a["name"]);
        UpdateTitle(d);

        JArray agr = a["data"].ToObject<JArray>();
        int i = 0;
        foreach (JToken e in agr)
        {
            // The counter is incremented before use, so the first row shows #1. The entry's own
            // "id" is read, but the displayed rank comes from this counter.
            i++;
            string id = Cover.String(e["id"]);
            string name = Cover.String(e["name"]);
            string value = Cover.String(e["value"]);
            Dictionary<string, string> skin = e["skin"].ToObject<Dictionary<string, string>>();

            BXHChildControllers c = Instantiate(_prefab, _content.content);
            c.gameObject.SetActive(true);
            c.SetData(i.ToString(), name, value, skin);

            _list.Add(c);
        }
    }

    private void Awake()
    {
        _prefab.gameObject.SetActive(false);
    }

    private void ResetData()
    {
        foreach (var i in _list)
        {
            Destroy(i.gameObject);
        }

        _list.Clear();
    }
}
