/*
 * One preview button that shows a Msg.Sub label, stores an action, and on click runs that action
 * and then closes the preview through CallUI.ClosePreView.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.Preview
{
    public class ItemButtonClickController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI textShow;
        [SerializeField] private GameObject active;

        private Action _act;
        
        public void Active(bool status = true)
        {
            active.SetActive(status);
        }

        public void ClickBtn()
        {
            // With no action set, a click only closes the preview.
            _act?.Invoke();
            CallUI.ClosePreView();
        }

        public void SetText(string text)
        {
            textShow.text = Msg.Sub(text);
        }

        public void SetAction(Action action)
        {
            _act = () => { action.Invoke();};
        }
        
    }
}
