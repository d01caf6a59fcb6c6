/*
 * Builds the list of combine recipes from Cache.Ghep, one row per recipe, cloned from the hidden
 * template contentDemo into the scroll view. Each row gets its position in Cache.Ghep and reads
 * its own recipe data from there. The list can be filtered by name: the typed text is matched
 * against item names to find one id, and only recipes whose product has that id stay. Every
 * rebuild first destroys the rows tracked in _list, so rows from earlier searches do not pile up.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.NangCap.GhepVatPhamSpace
{
    public class InfoGhepVatPhamControllers : MonoBehaviour
    {
        [SerializeField] private TMP_InputField inputSearch;

        [SerializeField] private ScrollRect scrollRect;

        [SerializeField] private InfoVatPhamChildControllers contentDemo;

        /// <summary>
        /// Rows created by FindItem; ResetChild destroys them before each rebuild.
        /// </summary>
        private readonly List<InfoVatPhamChildControllers> _list = new();

        private void Start()
        {
            // The template stays hidden; only its clones are shown.
            contentDemo.gameObject.SetActive(false);
        }

        /// <summary>
        /// KHI ấn vào tìm kiếm
        /// </summary>
        public void Search()
        {
            // The box is cleared after the search runs, so the next search starts from empty text.
            FindItem(inputSearch.text);
            inputSearch.text = "";
        }

        /// <summary>
        /// Nếu mở giao diện ghép vật phẩm lên sẽ update lại
        /// </summary>
        public void ClickFromGhep()
        {
            // With no text, the filter is off and every recipe gets a row.
            FindItem();
        }

        /// <summary>
        /// Hiển thị thông tin
        /// </summary>
        private void FindItem(string t = "")
        {
            ResetChild();
            string id = "";
            t = t.ToLower();
            // Empty text skips the name lookup, and the loop below then accepts every recipe.
            if (t.Length >= 1)
            {
                id = FindIdByName(t);
            }

            // Counts every recipe, shown or not, so each row's index is its position in
            // Cache.Ghep.
            int index = 0;
            foreach (var ghep in Cache.Ghep)
            {
                // The product id is the first element of the recipe's first entry.
                string item = ghep[0].ToObject<JArray>()[0].ToObject<string>();
                if (t == "" || id == item)
                {
                    var o = Instantiate(contentDemo, scrollRect.content);
                    o.UpdateIndex(index);
                    o.gameObject.SetActive(true);
                    _list.Add(o);
                }

                index++;
            }
        }

        private int LevenshteinDistance(string s, string t)
        {
            var n = s.Length;
            var m = t.Length;
            var d = new int[n + 1, m + 1];

            if (n == 0)
                return m;

            if (m == 0)
                return n;

            for (var i = 0; i <= n; d[i, 0] = i++)
            {
            }

            for (var j = 0; j <= m; d[0, j] = j++)
            {
            }

            for (var i = 1; i <= n; i++)
            {
                for (var j = 1; j <= m; j++)
                {
                    var cost = t[j - 1] == s[i - 1] ? 0 : 1;

                    d[i, j] = Mathf.Min(
                        Mathf.Min(d[i - 1, j] + 1, d[i, j - 1] + 1),
                        d[i - 1, j - 1] + cost);
                }
            }

            return d[n, m];
        }

        /// <summary>
        /// Returns the id of the first item whose localized name, lowercased, equals the text
        /// exactly. Entries missing id or name are skipped, and no match gives "".
        /// </summary>
        private string FindIdByName(string t)
        {
            t = t.ToLower();
            foreach (var o in Cache.Item)
            {
                if (o["id"] != null && o["name"] != null)
                {
                    string id = o["id"].ToObject<string>();
                    if (Msg.Sub(o["name"].ToObject<string>()).ToLower() != t) continue;
                    return id;
                }
            }

            return "";
        }

        private void ResetChild()
        {
            foreach (var o in _list)
            {
                Destroy(o.gameObject);
            }

            _list.Clear();
        }
    }
}
