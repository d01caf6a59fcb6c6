using UnityEngine;

namespace Script.Main.BoxUI
{
    /// <summary>
    /// Base for panels opened inside the box menu; subclasses override the Open overloads they
    /// need.
    /// </summary>
    public abstract class BoxBase : MonoBehaviour
    {
        /// <summary>
        /// Tab du lieu
        /// </summary>
        [SerializeField] protected GameObject tab;

        public virtual void Open() {
        }
        public virtual void Open(string parma)
        {
            Debug.Log("Open base parma");
        }
        public virtual void OpenClick() {
            
        }

        /// <summary>
        /// Active sub tab
        /// </summary>
        /// <param name="index"> So thu tu trong tab(vi du: dang + thuoc + cong cu)</param>
        /// <param name="status">Bat tat tab do</param>
        protected void ActiveTab(int index,bool status = true)
        {
            if (this.tab == null)
            {
                return;
            }

            // Turns the first child of the index-th tab on or off; this child is the tab's
            // highlight.
            GameObject getTab = Find.ByIndex(this.tab, index);
            if (getTab)
            {
                GameObject active = Find.ByIndex(getTab,0);
                if (active)
                {
                    active.SetActive(status);       
                }
            }

        }
        
        /// <summary>
        /// Lay so luong tab trong xe
        /// </summary>
        /// <returns>So luong tab</returns>
        protected int GetNumberTab()
        {
            // Counts the children of tab.
            return Find.GetCount(tab);
        }
    }
}
