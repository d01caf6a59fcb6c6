using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Beginner tips shown after entering the game at a low level: a few pages shown one at a time,
/// whose texts come from their "_sub" object names like the other screens.
/// </summary>
public class Tipt : MonoBehaviour
{
    public static Tipt Static;

    [SerializeField] private List<GameObject> pages = new List<GameObject>();
    [SerializeField] private TextMeshProUGUI textPage;

    private int _index;

    /// <summary>
    /// The object starts active so this runs and publishes Static, then hides itself until a tip is
    /// asked for.
    /// </summary>
    private void Awake()
    {
        Static = this;
        gameObject.SetActive(false);
    }

    public void ShowTip()
    {
        if (pages.Count <= 0)
        {
            return;
        }

        gameObject.SetActive(true);
        // Texts are filled on every show, since the language may have changed since the last.
        Msg.SubAll(gameObject);
        ShowPage(0);
    }

    private void ShowPage(int index)
    {
        _index = index;
        for (int i = 0; i < pages.Count; i++)
        {
            pages[i].SetActive(i == _index);
        }

        textPage.text = (_index + 1) + "/" + pages.Count;
    }

    /// <summary>
    /// Past the last page the tips close.
    /// </summary>
    public void Next()
    {
        if (_index + 1 >= pages.Count)
        {
            Close();
            return;
        }

        ShowPage(_index + 1);
    }

    public void Pre()
    {
        if (_index <= 0)
        {
            return;
        }

        ShowPage(_index - 1);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
