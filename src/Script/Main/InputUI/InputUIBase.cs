/*
 * Base class for input panels: both Open overloads do nothing unless overridden, and Close routes
 * closing through CallUI.CloseInput.
 */
using TMPro;
using UnityEngine;

namespace Script.Main.InputUI {
    public abstract class InputUIBase : MonoBehaviour {
        public virtual void Open(object t)
        {
            
        }
        public virtual void Open()
        {
            
        }
        
        public virtual void Close()
        {
            CallUI.CloseInput();
        }
    }
}
