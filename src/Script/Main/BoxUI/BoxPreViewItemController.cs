/*
 * Hides every child except the one named "background", then hides the preview object itself, marks
 * the "preview" UI closed through CallUI and plays the close sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI
{
    public class BoxPreViewItemController : MonoBehaviour
    {
        public void Close() {
            foreach (Transform child in this.gameObject.transform) {
                if (child.name != "background") {
                    child.gameObject.SetActive(false);
                }
            }

            this.gameObject.SetActive(false);
            CallUI.UI("preview", false);
            Sound.PlayClose();
        }
    }
}
