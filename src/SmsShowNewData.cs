/*
 * Shows a short popup for a new message and slides it away again. UpdateContent fills the texts,
 * resets the timer and plays the slide-in. Update starts the hide once 2.5 seconds have passed,
 * and _run marks that the hide tween is running so it starts only once. Update runs only while the
 * object is active, and the hide's completion deactivates it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class SmsShowNewData : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI from;
    [SerializeField] private TextMeshProUGUI content;
    private string _id;
    public static SmsShowNewData Static;
    private float _time;
    private bool _run = false;
    [SerializeField] private RectTransform rectTransform;
    private void RunAnimationShow()
    {
        float amount = 29.4f;
        float set = -30.8f;
        // DOKill cancels a running hide, so its OnComplete will not deactivate the popup; the
        // panel then snaps to y 29.4 and eases to -30.8 over 0.5 s.
        rectTransform.DOKill();
        rectTransform.anchoredPosition = new Vector2(0, amount);
        rectTransform.DOAnchorPosY(set, 0.5f).SetEase(Ease.OutBack);
    }
    public void ClickMS()
    {
        CallUI.OpenBox("sms", "viewsms", _id);
        rectTransform.DOKill();
        // A time past 2.5 makes the next Update start the hide.
        _time = 999f;
    }
    private void RunAnimationHide()
    {
        float amount = 29.4f;
        rectTransform.DOKill();
        rectTransform.DOAnchorPosY(amount, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            gameObject.SetActive(false);
            _run = false;
        });
    }
    public void UpdateContent(string from, string content, string id)
    {
        if (id == "-276")
        {
            from = from + " - " + Msg.Sub("clan_chat_bang");
        }
        if (id == "-2760")
        {
            from = from + " - " + Msg.Sub("gr_chat");
        }
        if (!gameObject.activeSelf)
        {
            RunAnimationShow();
            gameObject.SetActive(true);
        }
        else if (_run)
        {
            // A new message arriving during the hide restarts the slide-in, and clearing _run lets
            // the timer trigger a fresh hide later.
            _run = false;
            RunAnimationShow();
        }
        _time = 0f;
        this.from.text = from;
        this.content.text = content;
        _id = id;
        gameObject.SetActive(true);
    }
    private void Update()
    {
        _time += Time.deltaTime;
        if (_time >= 2.5f && !_run)
        {
            _run = true;
            RunAnimationHide();
        }
    }
}
