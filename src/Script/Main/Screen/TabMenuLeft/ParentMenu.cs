/*
 * Runs a left-side menu of entries inside a ScrollRect and drives it from the keyboard through
 * Key.Down. Up and down move a selected index with wraparound and light that entry's "click"
 * child; enter invokes the entry's Button; left and right close the menu. Open and Close slide the
 * panel in from the left and back out with DOTween over 0.5 s. The _close flag is true only when
 * no slide is running, and Close and CheckClick both depend on it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Script.Main.Screen.TabMenuLeft;
namespace Script.Main.Screen.TabMenuLeft
{
    public class ParentMenu : MonoBehaviour
    {
        /// <summary>
        /// Each child of content is one entry. It may have a "click" child used as the highlight
        /// and a Button component.
        /// </summary>
        [SerializeField] ScrollRect Data;
        [SerializeField] GameObject buttonClose;
        /// <summary>
        /// Shows or hides the highlight of one entry. When showing it, the entry is also passed to
        /// View.Move together with the scroll view.
        /// </summary>
        private void ClickBtnImages(int index, bool status = true)
        {
            // Out-of-range indexes are ignored. This includes -1, which means nothing is selected
            // yet.
            if (index < 0) return;
            if (index >= Data.content.childCount) return;
            Transform images = Data.content.GetChild(index);
            if (images)
            {
                Transform clickObject = images.Find("click");
                if (clickObject != null)
                {
                    clickObject.gameObject.SetActive(status);
                    if (status == true)
                    {
                        View.Move(images.gameObject, Data);
                    }
                }
            }
        }
        private void SubmitButton(int index)
        {
            if (index < 0) return;
            if (index >= Data.content.childCount) return;
            Transform images = Data.content.GetChild(index);
            if (images)
            {
                Button button = images.GetComponent<Button>();
                if (button)
                {
                    button.onClick.Invoke();
                }
            }
        }
        /// <summary>
        /// Key presses are polled every frame while the menu object is active, so a closed menu,
        /// which is deactivated, reacts to no keys.
        /// </summary>
        void Update()
        {
            if (Key.Down("up") || Key.Down("down"))
            {
                // The old highlight is cleared before the index moves; otherwise two entries would
                // stay lit.
                ClickBtnImages(_index, false);
                if (Key.Down("up"))
                {
                    _index--;
                }
                if (Key.Down("down"))
                {
                    _index++;
                }
                // Wraparound example with 4 entries: pressing up from -1 or 0 gives 3, and
                // pressing down from 3 gives 4, which wraps to 0.
                if (_index < 0)
                {
                    _index = Data.content.childCount - 1;
                }
                if (_index >= Data.content.childCount)
                {
                    _index = 0;
                }
                // This can only be reached with no entries: up from -1 gives -1 again. The return
                // also skips the left/right and enter checks for this frame.
                if (_index < 0) return;
                ClickBtnImages(_index);
            }
            if (Key.Down("left") || Key.Down("right"))
            {
                Close();
            }
            if (Key.Down("enter"))
            {
                // With nothing selected (index -1), SubmitButton does nothing.
                SubmitButton(_index);
            }
        }
        /// <summary>
        /// Returns true only when no open or close slide is in progress.
        /// </summary>
        public bool CheckClick()
        {
            if (_close == false) return false;
            return true;
        }
        public void Close()
        {
            // Ignored while a slide runs, including the opening one, so close keys can't start
            // overlapping tweens.
            if (_close == false) return;
            buttonClose.SetActive(false);
            AnimationCloseMenu();
            CallUI.UI("tabMenu", false);
        }
        // Để biến _language kiểm tra mỗi lần mở menu xem có khác so với trong game không
        private string _language = "";
        // Biến để kiến người dùng chọn app tab nào trước
        private int _index = -1;
        /// <summary>
        /// False from the start of an open or close slide until its tween completes.
        /// </summary>
        private bool _close = true;
        private async void AnimationCloseMenu()
        {
            // Cleared first so Close and CheckClick see a slide in progress.
            _close = false;
            RectTransform rectTransform = Data.gameObject.GetComponent<RectTransform>();
            Vector2 rectTran = rectTransform.anchoredPosition;
            // Slides left by the panel's own width. On completion it deactivates the menu and puts
            // the saved position back, so the next Open slides in to the same resting place.
            rectTransform.DOAnchorPosX(-rectTransform.rect.width, 0.5f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                rectTransform.anchoredPosition = rectTran;
                _close = true;
            });
        }
        private async void AnimaTionMoMenu()
        {
            RectTransform rectTransform = Data.gameObject.GetComponent<RectTransform>();
            Vector2 rectTran = rectTransform.anchoredPosition;
            // Example: width 300 and resting x 0 puts the panel at -300, then it tweens back to 0.
            rectTransform.anchoredPosition = new Vector2(-rectTransform.rect.width, rectTran.y);
            rectTransform.DOAnchorPosX(rectTran.x, 0.5f).OnComplete(() =>
            {
                buttonClose.SetActive(true);
                _close = true;
            });
        }
        public void Open()
        {
            // The old highlight is cleared before _index is reset; after the reset, the highlight
            // could no longer be found.
            ClickBtnImages(_index, false);
            _index = -1;
            ChangeLanguage();
            // Set before the slide starts so Close stays ignored until AnimaTionMoMenu completes.
            _close = false;
            buttonClose.SetActive(false);
            gameObject.SetActive(true);
            AnimaTionMoMenu();
            // Each open starts with the list scrolled back through View.MoveTop.
            View.MoveTop(Data);
            CallUI.UI("tabMenu", true);
        }
        private void ChangeLanguage()
        {
            // Texts are refreshed on the first open, while _language is still empty, and after
            // that only when Cache.Language has changed.
            if (_language == "" || _language != Cache.Language)
            {
                _language = Cache.Language;
                Msg.SubAll(Data.content.gameObject);
            }
        }
    }
}
