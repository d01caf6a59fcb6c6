using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Main.InputUI;
using TMPro;
using UnityEngine;

/// <summary>
/// Challenge input (opened with the target's name) and holder of the PK state: whether the current
/// map allows PK, the countdown of a running fight, and the answer to a received challenge.
/// </summary>
public class PvpInputUI : InputUIBase
{
    public static PvpInputUI Static;

    [SerializeField] private TextMeshProUGUI textName;
    [SerializeField] private TMP_InputField inputBeri;
    /// <summary>
    /// Screen parts outside the input, either of which a scene may leave out: the PK mark and the
    /// fight countdown.
    /// </summary>
    [SerializeField] private GameObject iconPk;
    [SerializeField] private TextMeshProUGUI textTime;

    private bool _pk;
    private string _name = "";
    private float _time;
    private Tween _tween;

    public bool IsPk()
    {
        return _pk;
    }

    /// <summary>
    /// Set from the map's pvp flag on every map load; with no argument, as on leaving the game, PK
    /// is off and any countdown stops.
    /// </summary>
    public void TatBatPk(bool t = false)
    {
        _pk = t;
        if (iconPk)
        {
            iconPk.SetActive(t);
        }

        if (!t)
        {
            StopTime();
        }
    }

    private void StopTime()
    {
        _tween?.Kill();
        _tween = null;
        if (textTime)
        {
            textTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Payload [seconds left] of a fight. The countdown is a tween, so it keeps running while this
    /// input is hidden; 0 or less ends it.
    /// </summary>
    public void UpdateCallEvent3(JArray t)
    {
        StopTime();
        float seconds = Cover.Float(t[0]);
        if (seconds <= 0 || !textTime)
        {
            return;
        }

        _time = seconds;
        textTime.gameObject.SetActive(true);
        textTime.text = Mathf.CeilToInt(_time).ToString();
        _tween = DOTween.To(() => _time, x => _time = x, 0f, seconds).SetEase(Ease.Linear).OnUpdate(() =>
        {
            textTime.text = Mathf.CeilToInt(_time).ToString();
        }).OnComplete(() =>
        {
            _tween = null;
            textTime.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Payload [challenger name, key code, beri staked]. The key code goes back with the answer,
    /// 1 to accept and 2 to refuse.
    /// </summary>
    public void CallEvent2(JArray t)
    {
        string name = Cover.String(t[0]);
        string keyCode = Cover.String(t[1]);
        long beri = t.Count > 2 ? Cover.Long(t[2]) : 0;
        string msg = Msg.Sub("pvp_moi").Replace("{0}", name).Replace("{1}", Cover.NumberFormat(beri));
        CallUI.Notice(msg, () => { Answer(keyCode, true); }, Msg.Sub("yes"), () => { Answer(keyCode, false); },
            Msg.Sub("button_no"));
    }

    private void Answer(string keyCode, bool agree)
    {
        Socket.Send("-1", new JArray { 42, keyCode, agree ? 1 : 2 });
    }

    public override void Open(object t)
    {
        _name = t as string ?? "";
        textName.text = Msg.Sub("pvp_thachdau") + " " + _name;
        inputBeri.text = "0";
    }

    private void Notice(string k)
    {
        CallUI.Notice(Msg.Sub(k), true);
    }

    /// <summary>
    /// Payload [41, target name, beri staked]. The stake must be a whole number the player can
    /// cover; 0 fights for nothing.
    /// </summary>
    public void Submit()
    {
        if (Cache.My == null || _name == "")
        {
            return;
        }

        if (_name == Cache.My.My.name)
        {
            Notice("pvp_me");
            return;
        }

        if (!long.TryParse(inputBeri.text, out long beri) || beri < 0)
        {
            Notice("pvp_beri_err");
            return;
        }

        if (beri > Cache.My.My.tien.beri)
        {
            Notice("item_buy_noberi");
            return;
        }

        Socket.Send("-1", new JArray { 41, _name, beri });
        CallUI.CloseInput();
    }
}
