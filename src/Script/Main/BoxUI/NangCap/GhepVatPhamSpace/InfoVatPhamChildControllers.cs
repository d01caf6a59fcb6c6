/*
 * Shows one combine recipe and checks whether the player can make it. UpdateIndex must run first:
 * it stores the recipe's position in Cache.Ghep, shows the product, and adds one cell per
 * ingredient plus the beri and ruby costs. The recipe is an array of three entries: [productId,
 * amount], [beri, ruby], and a list of [ingredientId, amount]. ClickBtn uses the stored index to
 * match each ingredient to the player's largest bag stack. It passes those stack ids on only when
 * every ingredient is covered.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI.hanhtrang.BagItem;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.NangCap.GhepVatPhamSpace
{
    public class InfoVatPhamChildControllers : MonoBehaviour
    {
        [SerializeField] private BoxItemShow item;
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private BoxItemShow contentDemo;
        /// <summary>
        /// Position of this row's recipe in Cache.Ghep; it stays -1 until UpdateIndex is called.
        /// </summary>
        private int _index = -1;
        private string _nameObb = "";

        private void Start()
        {
            contentDemo.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ki khi click vào thì sẽ truyền data xuống để ghép vật phẩm
        /// </summary>
        public void ClickBtn()
        {
            var items = new List<string>();
            // Only the ingredient list is checked here; the beri and ruby costs in entry 1 are
            // not.
            var itemNeeds = Cache.Ghep[_index][2].ToObject<List<JArray>>();

            foreach (var objItem in itemNeeds)
            {
                var item = objItem[0].ToObject<string>();
                int value = objItem[1].ToObject<int>();
                // Uses the single largest bag stack per ingredient; smaller stacks are not added
                // together. Example: for an ingredient needing 3 with stacks of 2 and 5, the stack
                // of 5 is picked and passes.
                var o = Cache.My.GetItem(LaySoLuong(item));
                if (o != null && Cover.Int(o["soluong"]) >= value) items.Add(Cover.String(o["id"]));
            }

            // Succeeds only if every ingredient added a stack id; a single shortfall shows the
            // error notice instead.
            if (items.Count == itemNeeds.Count)
            {
                CacheGameObject.GhepVatPham.UpdateListVp(items);
            }
            else
            {
                CallUI.Notice(Msg.Sub("ghep_notice_err"));
            }
        }

        /// <summary>
        /// Lấy id của vật phẩm dựa vào indexItem
        /// </summary>
        private string LaySoLuong(string idItem)
        {
            // Returns the id of the bag stack holding the most of this item. Only entries whose
            // active field is "hanhtrang" count, and "" is returned when there is none.
            if (!Cache.My) return "";
            int soluong = 0;
            string id = "";
            foreach (var o in CallUI.GetMy().My.ruong.data.FindAll(delegate(JObject o) { return Cover.String(o["active"]) == "hanhtrang"; }))
            {
                // The comparison is strict and starts from 0, so ties keep the first stack and
                // stacks with quantity 0 are never chosen.
                if (Cover.String(o["item"]) == idItem && Cover.Int(o["soluong"], 0) > soluong)
                {
                    soluong = Cover.Int(o["soluong"], 0);
                    id = Cover.String(o["id"]);
                }
            }

            return id;
        }

        public void UpdateIndex(int index)
        {
            _index = index;
            JArray arg = Cache.Ghep[index];

            var itemNhan = arg[0].ToObject<JArray>();

            string id = itemNhan[0].ToObject<string>();
            var itemAdd = itemNhan[1].ToObject<int>();
            UpdateItemNhan(id, itemAdd);
            // Each ingredient adds one cell to the scroll content, in recipe order.
            var itemNeeds = arg[2].ToObject<List<JArray>>();

            foreach (var itemNeed in itemNeeds)
            {
                id = itemNeed[0].ToObject<string>();
                var soluong = itemNeed[1].ToObject<int>();
                CreateItemNeed(id, soluong);
            }

            // Beri and ruby are shown as extra ingredient cells, only when their cost is at least
            // 1.
            var beriJson = arg[1].ToObject<JArray>();
            var berii = beriJson[0].ToObject<int>();
            var ruby = beriJson[1].ToObject<int>();

            if (berii >= 1)
            {
                CreateItemNeed("beri", berii);
            }

            if (ruby >= 1)
            {
                CreateItemNeed("ruby", ruby);
            }
        }

        /// <summary>
        /// Shows a required item with the recipe's amount. It draws on a copy of the item
        /// definition, so the shared cache entry is not changed.
        /// </summary>
        private void CreateItemNeed(string id, int soluong)
        {
            var item = Cache.GetItem(id);
            if (item == null)
            {
                // An id unknown to the item cache hides this whole recipe row.
                gameObject.SetActive(false);
                return;
            }

            var item2 = Cover.Clone(item);
            item2["item"] = id;
            item2["soluong"] = soluong;
            var o = Instantiate(contentDemo, scrollRect.content);
            o.View(item2, "");
            o.gameObject.SetActive(true);
        }

        private void UpdateItemNhan(string id, int soluong)
        {
            var item = Cache.GetItem(id);
            if (item == null)
            {
                gameObject.SetActive(false);
                return;
            }

            var item2 = Cover.Clone(item);
            item2["item"] = id;
            // The product cell also has its id set to the item id, which the ingredient cells do
            // not.
            item2["id"] = id;
            item2["soluong"] = soluong;
            this.item.View(item2, "");
        }
    }
}
