/*
 * Filters the cached item list against the search field and rebuilds the on-screen rows, cloning
 * the prefabDemo template once per matching item and destroying the rows from the previous search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

public class EventAdminListItem : MonoBehaviour
{
    [SerializeField] private BoxItemShowPre prefabDemo;
    [SerializeField] private TMP_InputField textSearch;

    public void ButtonSearchItem()
    {
        var t = new List<JObject>();
        // An empty field lists every cached item; otherwise the text is used as a
        // regular-expression pattern against the lowercased name, type and type2, or must equal
        // class exactly.
        if (textSearch.text == "")
            t = Cache.Item;
        else
            t = Cache.Item.Where(item => Regex.IsMatch(Msg.Sub(Cover.String(item["name"])).ToLower(), textSearch.text.ToLower()) ||
                                      Regex.IsMatch(Msg.Sub(Cover.String(item["type"])).ToLower(), textSearch.text.ToLower()) ||
                                      Regex.IsMatch(Msg.Sub(Cover.String(item["type2"])).ToLower(), textSearch.text.ToLower()) ||
                                      Cover.String(item["class"]) == textSearch.text).ToList();


        // Old rows are destroyed first so results never accumulate.
        foreach (var x in _list)
            Destroy(x.gameObject);

        _list.Clear();
        foreach (var x in t)
        {
            var a = Instantiate(prefabDemo, prefabDemo.transform.parent);
            a.gameObject.SetActive(true);
            a.Show(x);
            _list.Add(a);
        }
    }
    private List<BoxItemShowPre> _list = new List<BoxItemShowPre>();
}
