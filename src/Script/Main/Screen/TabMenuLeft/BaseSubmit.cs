/*
 * Base for menu actions; Click does nothing until a subclass overrides it.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Script.Main.Screen.TabMenuLeft
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class BaseSubmit : MonoBehaviour
    {
        public virtual void Click()
        {
        }
    }
}
