/*
 * Opens the hanhtrang box on the tab named after the clicked button's GameObject, so button names
 * must match the tab keys.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace Script.Main.BoxUI.hanhtrang
{
    using Script.Main.Player;

    public class TabHanhTrangController : MonoBehaviour
    {
        public void ClickTab(GameObject btn)
        {
            var nameObj = btn.name;
            CallUI.OpenBox("hanhtrang", nameObj);
        }
    }
}
