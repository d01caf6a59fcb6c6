/*
 * When the parent menu accepts a click, closes that menu first, then runs the BaseSubmit action
 * found on this same object.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Script.Main.Screen.TabMenuLeft
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class ButtonMenu : MonoBehaviour
    {
        [SerializeField] private ParentMenu ParentMenu;

        public void Click()
        {
            if (!ParentMenu.CheckClick())
            {
                return;
            }
            
            ParentMenu.Close();
            gameObject.GetComponent<BaseSubmit>().Click();
        }
    }
}
