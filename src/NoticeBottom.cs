using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Bottom notice line for server announcements (boss spawns and kills, the login notices). Messages
/// queue up and each scrolls from the right edge out past the left at the "speedNotice" setting.
/// </summary>
public class NoticeBottom : MonoBehaviour
{
    public static NoticeBottom Instance;

    [SerializeField] protected TextMeshProUGUI text;
    [SerializeField] protected RectTransform rectTransform;

    private readonly List<string> _list = new List<string>();
    private bool _run;

    private void Awake()
    {
        // Hidden until the first message; Next turns it on before this can run for that message.
        if (!_run)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Empty messages are dropped, such as the one an empty login notice splits into.
    /// </summary>
    public void Add(string msg)
    {
        if (msg == null || msg.Trim().Length <= 0)
        {
            return;
        }

        _list.Add(msg);
        if (!_run)
        {
            Next();
        }
    }

    protected virtual string SpeedSetting => "speedNotice";

    private float GetWidth()
    {
        return gameObject.GetComponent<RectTransform>().sizeDelta.x;
    }

    private void Next()
    {
        if (_list.Count <= 0)
        {
            _run = false;
            text.text = "";
            gameObject.SetActive(false);
            return;
        }

        _run = true;
        text.text = _list[0];
        _list.RemoveAt(0);
        gameObject.SetActive(true);
        // Starts just outside the right edge.
        Vector2 position = rectTransform.anchoredPosition;
        position.x = GetWidth();
        rectTransform.anchoredPosition = position;
    }

    private void Update()
    {
        if (!_run)
        {
            return;
        }

        // Like the notice bar, it waits while the loading screen is up.
        if (CallUI.UI("LoadingUI"))
        {
            return;
        }

        // A speed stored as 0 or below would never move the text, so 10 is the least.
        float speed = Setting.Int(SpeedSetting);
        if (speed < 10)
        {
            speed = 10;
        }

        Vector2 position = rectTransform.anchoredPosition;
        position.x -= speed * Time.deltaTime;
        rectTransform.anchoredPosition = position;
        // The message is done once its right end has passed the left edge.
        if (position.x + text.preferredWidth < 0)
        {
            Next();
        }
    }
}
