/*
 * Fills one row of the personal bet history from a TaiXiuHistoryDefine and shows it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TaiXiuHistory : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI thoigian;
    [SerializeField] private TextMeshProUGUI phien;
    [SerializeField] private TextMeshProUGUI cuoc;
    [SerializeField] private TextMeshProUGUI beri;
    [SerializeField] private TextMeshProUGUI thang;
    [SerializeField] private TextMeshProUGUI trangthai;

    public void UpdateData(TaiXiuHistoryDefine t)
    {
        thoigian.text = Cover.FormatTime(t.time);
        phien.text = "#." + t.id.ToString();
        // Labels come from Msg.Sub keys: the side picks one of two keys, and the status is
        // appended to a key prefix.
        cuoc.text = t.tai ? Msg.Sub("tx_tai") : Msg.Sub("tx_xiu");
        this.gameObject.SetActive(true);
        beri.text = Cover.NumberFormat(t.bet);
        thang.text = Cover.NumberFormat(t.betwin);
        trangthai.text = Msg.Sub("tx_status_" + t.status);
        // Statuses 0, 1 and 2 each get their own color; any other value keeps the current color.
        if (t.status == 0)
        {
            trangthai.color = Cover.Color("#ff8000");
        }
        if (t.status == 1)
        {
            trangthai.color = Cover.Color("#00ff00");
        }
        if (t.status == 2)
        {
            trangthai.color = Cover.Color("#ff0000");
        }
    }
}
