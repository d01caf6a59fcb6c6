using UnityEngine;

namespace Script.Main.InputUI
{
    /// <summary>
    /// Opens one child of inputList by name ("password", "chatWorld", "napthe", "pvp", "kigui") and
    /// hides the others; the child's InputUIBase gets the data passed in.
    /// </summary>
    public class InputUIController : MonoBehaviour
    {
        [SerializeField] private GameObject inputList;

        void CloseAll()
        {
            foreach (Transform va in inputList.transform)
            {
                va.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// All inputs are hidden first, so at most one is open; an unknown name leaves all of them
        /// hidden. The child is shown before its Open runs, since InputUIBase does not show itself.
        /// </summary>
        private InputUIBase OpenChild(string nameInput)
        {
            CloseAll();
            CallUI.UI("inputUI", true);
            gameObject.SetActive(true);
            Transform t = inputList.transform.Find(nameInput);
            if (!t)
            {
                return null;
            }

            t.gameObject.SetActive(true);
            return t.gameObject.GetComponent<InputUIBase>();
        }

        public void Open(string nameInput)
        {
            InputUIBase input = OpenChild(nameInput);
            if (input)
            {
                input.Open();
            }
        }

        /// <summary>
        /// Same as Open(string), but passes data to the input.
        /// </summary>
        public void Open(string nameInput, object data)
        {
            InputUIBase input = OpenChild(nameInput);
            if (input)
            {
                input.Open(data);
            }
        }

        public void Close()
        {
            CloseAll();
            CallUI.UI("inputUI", false);
            gameObject.SetActive(false);
        }
    }
}
