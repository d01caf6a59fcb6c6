/*
 * Opens the "shop" box when a tab is clicked, passing the button's name as the tab and Data.
 */
using UnityEngine;

namespace Script.Main.BoxUI.Shop
{
	public class TabShopController : MonoBehaviour
    {
        [System.NonSerialized]
        public string Data = "";
        public void ClickTab(GameObject btn)
        {
            string tab = btn.name;
            CallUI.OpenBox("shop", tab,Data);
        }
    }
}
