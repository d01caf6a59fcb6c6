/*
 * Keeps an in-memory table of translated strings and uses it to turn text keys into display text,
 * returning the key itself when the table has no entry. UpdateLanguges fills the table from a list
 * of JSON objects, and until it runs every lookup falls back to the key. The replacement helpers
 * first look up a key and then swap placeholders in the result. SubAll walks a UI object tree and
 * fills text components whose object names carry a marker.
 */
global using Msg = Script.Main.Message.Msg;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Script.Main.Message;

public static class Msg
{
    /// <summary>
    /// Shared by every method in the class and empty until UpdateLanguges runs.
    /// </summary>
    private static Dictionary<string, string> _langInt = new Dictionary<string, string>();

    public static void UpdateLanguges(List<JObject> x)
    {
        // Clearing first means keys that are missing from the new list stop resolving.
        _langInt.Clear();
        foreach (var e in x)
        {
            foreach (var c in e)
            {
                // A key repeated in a later object replaces the earlier value, because assignment
                // through the indexer overwrites the entry.
                _langInt[c.Key] = c.Value.ToString();
            }
        }
    }

    public static string _(string msg)
    {
        return msg;
    }

    public static string Sub(string msg)
    {
        if (_langInt.ContainsKey(msg))
        {
            return _langInt[msg];
        }
        // A missing key passes through _, which returns its input unchanged.
        return _(msg);
    }

    public static bool CheckSub(string msg)
    {
        if (_langInt.ContainsKey(msg))
        {
            return true;
        }
        return false;
    }

    public static string ChangeText(string t, string old, string to)
    {
        t = t.Replace(old, to);
        return t;
    }

    public static string SubAndChangeText(string t, string old, string to)
    {
        t = Sub(t);
        t = ChangeText(t, old, to);
        return t;
    }

    /// <summary>
    /// Each pair uses element 0 as the text to replace and element 1 as the replacement, applied in
    /// list order, so a later pair can rewrite the output of an earlier one.
    /// </summary>
    public static string SubAndChangeText(string t, List<ArrayList> p)
    {
        t = Sub(t);
        foreach (var b in p)
        {
            t = ChangeText(t, b[0].ToString(), b[1].ToString());
        }
        return t;
    }

    public static void SubAll(GameObject gameObject)
    {
        var text = gameObject.GetComponent<TextMeshProUGUI>();
        if (text)
        {
            string name = gameObject.name;
            // Example: the name "title_sub_2" gives index 5 and the key "title"; only the first
            // "_sub" counts.
            int index = name.IndexOf("_sub", StringComparison.Ordinal);
            if (index != -1)
            {
                string key = name.Substring(0, index);
                text.text = Sub(key);
            }
        }

        // Children are visited whether or not this object had a text component.
        foreach (Transform child in gameObject.transform)
        {
            SubAll(child.gameObject);
        }
    }
}
