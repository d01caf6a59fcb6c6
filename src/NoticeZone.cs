using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Banner naming the map and zone, shown when the player lands after entering a map. It drops in
/// from the top, stays a moment and slides back out.
/// </summary>
public class NoticeZone : MonoBehaviour
{
    public static NoticeZone Instance;

    [SerializeField] private TextMeshProUGUI nameMap;
    [SerializeField] private TextMeshProUGUI nameZone;
    [SerializeField] private RectTransform rectTransform;

    private const float PosShow = -40f;
    private const float PosHide = 40f;

    /// <summary>
    /// Empty values are taken from the local player's position, so CallUpdate("", "") names the
    /// map and zone just entered.
    /// </summary>
    public void CallUpdate(string map, string zone)
    {
        if (Cache.My == null)
        {
            return;
        }

        if (map == "")
        {
            var find = Cache.Map.Find(e => e.id == Cache.My.My.pos.map);
            map = find != null ? Msg.Sub(find.name) : "";
        }

        if (zone == "")
        {
            zone = Cache.My.My.pos.zone;
        }

        nameMap.text = map;
        nameZone.text = Msg.Sub("zone") + " " + zone;
        RunAnimation();
    }

    private void RunAnimation()
    {
        gameObject.SetActive(true);
        rectTransform.DOKill();
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, PosHide);
        // In 0.5 s, stays 2 s, out 0.5 s; a new call restarts from the top.
        DOTween.Sequence()
            .Append(rectTransform.DOAnchorPosY(PosShow, 0.5f).SetEase(Ease.OutBack))
            .AppendInterval(2f)
            .Append(rectTransform.DOAnchorPosY(PosHide, 0.5f).SetEase(Ease.Linear))
            .AppendCallback(() => { gameObject.SetActive(false); })
            .SetId(rectTransform);
    }
}
