using System.Collections.Generic;
using Script.Evtavel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Download panel for images fetched over the image link: one line per image in flight with its
/// progress, and the "in flight/waiting" count. SocketImages reports into it.
/// </summary>
public class PanelLoadImages : MonoBehaviour
{
    public static PanelLoadImages Static;

    [SerializeField] private TextMeshProUGUI demo;
    [SerializeField] private ScrollRect content;
    [SerializeField] private TextMeshProUGUI textHave;

    private readonly Dictionary<string, TextMeshProUGUI> _list = new Dictionary<string, TextMeshProUGUI>();

    /// <summary>
    /// Image count to store in "assets2" once the queue given to StartAssets has emptied; -1 when
    /// nothing is waiting to be stored.
    /// </summary>
    private int _countSave = -1;

    private void Awake()
    {
        demo.gameObject.SetActive(false);
    }

    public void OpenMenu()
    {
        gameObject.SetActive(true);
    }

    public void CloseMenu()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Queues the missing images of the shared game data. count is the number of distinct images
    /// the data names; it is stored in "assets2" only after the queue empties, so an interrupted
    /// download is checked again on the next start.
    /// </summary>
    public void StartAssets(List<string> need, int count)
    {
        if (need.Count <= 0)
        {
            Setting.Int("assets2", count);
            return;
        }

        // Without an image server there is no link to download through.
        if (string.IsNullOrEmpty(Cache.WebsocketUrlImages))
        {
            return;
        }

        foreach (string name in need)
        {
            if (!SocketImages.ImagesNeed.Contains(name) && !SocketImages.ImagesBytes.ContainsKey(name))
            {
                SocketImages.ImagesNeed.Add(name);
            }
        }

        _countSave = count;
        OpenMenu();
    }

    public void CreateName(string name)
    {
        if (_list.ContainsKey(name))
        {
            return;
        }

        TextMeshProUGUI clone = Instantiate(demo, content.content);
        clone.gameObject.SetActive(true);
        clone.text = name + ": 0%";
        _list[name] = clone;
    }

    /// <summary>
    /// An empty name clears every line, as when the link reopens and all images start again.
    /// </summary>
    public void DeleteName(string name)
    {
        if (name == "")
        {
            foreach (var item in _list)
            {
                Destroy(item.Value.gameObject);
            }

            _list.Clear();
            return;
        }

        if (_list.TryGetValue(name, out TextMeshProUGUI text))
        {
            Destroy(text.gameObject);
            _list.Remove(name);
        }
    }

    /// <summary>
    /// Shows received and total size, e.g. 51200 of 204800 bytes gives "name: 50.00 KB/200.00 KB
    /// (25%)".
    /// </summary>
    public void UpdateState(string name, long progress, long total)
    {
        if (!_list.TryGetValue(name, out TextMeshProUGUI text))
        {
            return;
        }

        int percent = total > 0 ? (int)(progress * 100 / total) : 0;
        text.text = name + ": " + Cover.CoverToMb(progress) + "/" + Cover.CoverToMb(total) + " (" + percent + "%)";
    }

    public void SetHaveDownload(string t)
    {
        textHave.text = t;
    }

    /// <summary>
    /// Keeps the image link fed while open and closes once nothing waits or is in flight.
    /// </summary>
    private void Update()
    {
        if (SocketImages.ImagesNeed.Count >= 1)
        {
            SocketImages.LoadListImages();
            return;
        }

        if (SocketImages.ImagesBytes.Count >= 1)
        {
            return;
        }

        if (_countSave != -1)
        {
            Setting.Int("assets2", _countSave);
            _countSave = -1;
        }

        DeleteName("");
        CloseMenu();
    }
}
