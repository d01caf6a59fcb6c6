/*
 * Runs the client side of a three-dice round game. DataSocket takes server JSON and dispatches by
 * key: bet lists, session id, personal history, result log and round status. A result status
 * stores the dice and starts DiceAnimation, whose end calls LacKetQua to reveal them, either at
 * once or through draDia when nan is on. Requests go out as Socket.Send("game", {1, {code, ...}})
 * with different codes for joining, leaving, betting and asking for history.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Script.Main.MiniGame.TaiXiu.DRAG;
using DG.Tweening;

public class TaiXiuGameControllers : MiniGameDefine
{
    public static TaiXiuGameControllers Static;

    [SerializeField] private DiceAnimation diceAnimation;
    [SerializeField] private DraDia draDia;

    /// <summary>
    /// A die value v shows dice[v - 1], so values must lie between 1 and 6.
    /// </summary>
    [SerializeField] private Sprite[] dice = new Sprite[6];
    [SerializeField] private Image dice1;
    [SerializeField] private Image dice2;
    [SerializeField] private Image dice3;

    [SerializeField] private GameObject gameObNan;
    [SerializeField] private GameObject nutTai;
    [SerializeField] private GameObject nutXiu;
    [SerializeField] private TxLightWin taiWin;
    [SerializeField] private TxLightWin xiuWin;
    /// <summary>
    /// Last dice received. A sum below 11 selects the xiu side (xiuWin, nutXiu), and 11 or more the
    /// tai side.
    /// </summary>
    private byte _x1 = 1;
    private byte _x2 = 3;
    private byte _x3 = 5;
    private List<GameObject> _listLichSu = new List<GameObject>();

    /// <summary>
    /// When true, LacKetQua leaves the reveal to draDia.
    /// </summary>
    private bool _isNan = false;
    [SerializeField] TextMeshProUGUI _timeText;
    /// <summary>
    /// Server seconds, counted down locally by Update; _timeUpdate accumulates frame time toward
    /// the next tick.
    /// </summary>
    private int _time = 0;
    private float _timeUpdate = 0;

    //CuOC
    [SerializeField] TextMeshProUGUI myCuocXiu;
    [SerializeField] TextMeshProUGUI myCuocTai;
    [SerializeField] TextMeshProUGUI CuocXiu;
    [SerializeField] TextMeshProUGUI CuocTai;
    [SerializeField] TextMeshProUGUI UCuocXiu;
    [SerializeField] TextMeshProUGUI UCuocTai;

    [SerializeField] GameObject btnCuocTai;
    [SerializeField] GameObject btnCuocXiu;
    [SerializeField] GameObject modalButtonCuoc;
    [SerializeField] TMPro.TMP_InputField inputCuocXiu;
    [SerializeField] TMPro.TMP_InputField inPutCuocTai;
    private bool _cuocTai = false;

    [SerializeField] TextMeshProUGUI idPhien;
    [SerializeField] TaiXiuHistory taiXiuHistory;
    private List<TaiXiuHistory> listTaiXiuHistory = new List<TaiXiuHistory>();
    [SerializeField] GameObject menuLichsu;

    /// <summary>
    /// Adds one history marker and keeps at most 15, dropping the oldest first. Sums below 11 clone
    /// nutXiu, others clone nutTai.
    /// </summary>
    private void SetResult(int result)
    {
        if (_listLichSu.Count >= 15)
        {
            Destroy(_listLichSu[0]);
            _listLichSu.RemoveAt(0);
        }
        if (result < 11)
        {
            GameObject a = Instantiate(nutXiu, nutXiu.transform.parent);
            a.SetActive(true);
            _listLichSu.Add(a);
        }
        else
        {
            GameObject a = Instantiate(nutTai, nutTai.transform.parent);
            a.SetActive(true);
            _listLichSu.Add(a);
        }
        // Every marker is reset to full scale and its tween killed, so only the newest one pulses.
        foreach (var t in _listLichSu)
        {
            Transform ab = t.transform.GetChild(0);
            ab.localScale = Vector3.one * 1f;
            ab.DOKill();
        }
        // A lone marker stays still. From two markers on, the newest loops between scale 1 and 0.8
        // every 0.3 s.
        if (_listLichSu.Count <= 1) return;
        _listLichSu[_listLichSu.Count - 1].transform.GetChild(0)
            .transform.DOScale(Vector3.one * 0.8f, 0.3f)
            .SetLoops(-1, LoopType.Yoyo);
    }

    public override void OpenGame()
    {
        // Clears the bet labels and the modal before showing, then asks the server to join.
        ResetCuoc();
        CLoseModalCuoc();
        base.OpenGame();
        menuLichsu.SetActive(false);
        Socket.Send("game", new JArray { 1, new JArray { 1 } });
    }
    public override void CloseGame()
    {
        diceAnimation.gameObject.SetActive(false);
        base.CloseGame();
        Socket.Send("game", new JArray { 1, new JArray { 2 } });
    }

    public void GetHuongDan()
    {
        MenuBoxChooseGame.Static.ButtonHuongDan("tx_huongdan");
    }
    public void SetDice()
    {
        dice1.gameObject.SetActive(true);
        dice2.gameObject.SetActive(true);
        dice3.gameObject.SetActive(true);
        dice1.sprite = dice[_x1 - 1];
        dice2.sprite = dice[_x2 - 1];
        dice3.sprite = dice[_x3 - 1];
        // The countdown is hidden while the dice show; HideAllKetQua reverses both.
        _timeText.gameObject.SetActive(false);
    }

    public void ShowKetQua()
    {
        // Both lights are closed first, so only the winning side blinks. Example: 1 + 3 + 5 = 9 is
        // below 11, so xiuWin starts.
        xiuWin.CloseWin();
        taiWin.CloseWin();
        SetDice();
        if ((sbyte)(_x1 + _x2 + _x3) < 11)
        {
            xiuWin.StartWin();
        }
        else
        {
            taiWin.StartWin();
        }
        diceAnimation.gameObject.SetActive(false);
    }
    public void Insert()
    {
        sbyte result = (sbyte)(_x1 + _x2 + _x3);
        SetResult(result);
    }

    public void HideAllKetQua()
    {
        dice1.gameObject.SetActive(false);
        dice2.gameObject.SetActive(false);
        dice3.gameObject.SetActive(false);
        _timeText.text = _time.ToString();
        _timeText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Called when DiceAnimation stops. With nan on, only draDia opens and no marker is added;
    /// otherwise the dice are revealed and a marker is appended.
    /// </summary>
    public void LacKetQua()
    {
        if (_isNan)
        {
            draDia.OpenDia(0);
            return;
        }
        ShowKetQua();
        Insert();
    }
    public void ClickNan()
    {
        if (_isNan)
            gameObNan.SetActive(false);
        else
            gameObNan.SetActive(true);
        // gameObNan is visible exactly while _isNan is true.
        _isNan = !_isNan;
    }
    private void NewGame()
    {
        draDia.CloseDia();
        taiWin.CloseWin();
        xiuWin.CloseWin();
        // The tick restarts from zero, so the first decrement comes a full second after the reset.
        _timeUpdate = 0f;
        HideAllKetQua();
        ResetCuoc();
    }
    private void Update()
    {
        // Example: frames of 0.4, 0.4 and 0.3 s reach 1.1 s, so _time drops by one and the extra
        // 0.1 s is dropped.
        _timeUpdate += Time.deltaTime;
        if (_timeUpdate >= 1f)
        {
            _timeUpdate = 0f;
            _time--;
            _timeText.text = _time.ToString();
        }
    }

    /// <summary>
    /// Rebuilds all bet labels from the full list: the total per side, the local player's own total
    /// per side (matched on Cache.Id) and the number of distinct uids per side. Null entries are
    /// skipped.
    /// </summary>
    private void UpdateLogBet(List<DefineTaiXiuCuoc> t)
    {
        long cuocTai = 0;
        long cuocXiu = 0;
        long myCuocTai = 0;
        long myCuocXiu = 0;
        List<string> listUTai = new List<string>();
        List<string> listUXiu = new List<string>();
        foreach (DefineTaiXiuCuoc a in t)
        {
            if (a == null) continue;
            if (a.tai)
            {
                cuocTai += a.bet;
                if (a.uid == Cache.Id)
                {
                    myCuocTai += a.bet;
                }
                // A uid betting twice on one side counts once there, and once on each side if it
                // bet on both.
                if (!listUTai.Contains(a.uid))
                {
                    listUTai.Add(a.uid);
                }
            }
            else
            {
                cuocXiu += a.bet;
                if (a.uid == Cache.Id)
                {
                    myCuocXiu += a.bet;
                }
                if (!listUXiu.Contains(a.uid))
                {
                    listUXiu.Add(a.uid);
                }
            }
        }

        UCuocXiu.text = listUXiu.Count.ToString();
        UCuocTai.text = listUTai.Count.ToString();
        // A zero total blanks the label. A label is rewritten and popped from scale 1.5 back to 1
        // only when its formatted text changes, so a repeated list causes no animation.
        if (cuocTai <= 0)
        {
            CuocTai.text = "";
        }
        else if (Cover.NumberFormat(cuocTai) != CuocTai.text)
        {
            CuocTai.text = Cover.NumberFormat(cuocTai);
            CuocTai.transform.DOKill();
            CuocTai.transform.localScale = Vector3.one * 1.5f;
            CuocTai.transform.DOScale(Vector3.one, 0.3f);
        }


        if (cuocXiu <= 0)
        {
            CuocXiu.text = "";
        }
        else if (Cover.NumberFormat(cuocXiu) != CuocXiu.text)
        {
            CuocXiu.text = Cover.NumberFormat(cuocXiu);
            CuocXiu.transform.DOKill();
            CuocXiu.transform.localScale = Vector3.one * 1.5f;
            CuocXiu.transform.DOScale(Vector3.one, 0.3f);
        }


        if (myCuocTai <= 0)
        {
            this.myCuocTai.text = "";
        }
        else if (Cover.NumberFormat(myCuocTai) != this.myCuocTai.text)
        {
            this.myCuocTai.text = Cover.NumberFormat(myCuocTai);
            this.myCuocTai.transform.DOKill();
            this.myCuocTai.transform.localScale = Vector3.one * 1.5f;
            this.myCuocTai.transform.DOScale(Vector3.one, 0.3f);
        }
        if (myCuocXiu <= 0)
        {
            this.myCuocXiu.text = "";
        }
        else if (Cover.NumberFormat(myCuocXiu) != this.myCuocXiu.text)
        {
            this.myCuocXiu.text = Cover.NumberFormat(myCuocXiu);
            this.myCuocXiu.transform.DOKill();
            this.myCuocXiu.transform.localScale = Vector3.one * 1.5f;
            this.myCuocXiu.transform.DOScale(Vector3.one, 0.3f);
        }
    }

    private void ResetCuoc()
    {
        // Matches what UpdateLogBet writes for an empty list.
        UCuocXiu.text = "0";
        UCuocTai.text = "0";
        myCuocXiu.text = "";
        myCuocTai.text = "";
        CuocXiu.text = "";
        CuocTai.text = "";
    }
    private void UpdatePhienLog(List<bool> t)
    {
        // Replaces all markers with the server log. True adds a tai marker and false a xiu marker,
        // with 12 and 3 used as sums on either side of 11. SetResult still keeps only the last 15.
        foreach (var i in _listLichSu)
        {
            Destroy(i.gameObject);
        }
        _listLichSu.Clear();
        foreach (bool i in t)
        {
            if (i) SetResult(12);
            else SetResult(3);
        }
    }
    public void FormatData()
    {

    }
    /// <summary>
    /// Commas are stripped before parsing. A normal value adds value × 1000: text 2,000 with value
    /// 5 gives 7000. The value 276 instead sets the amount to the player's beri, or 0 when there is
    /// no player. Negative results become 0.
    /// </summary>
    public void SetCuocButton(int value)
    {
        TMP_InputField g = _cuocTai ? inPutCuocTai : inputCuocXiu;
        g.text = g.text.Replace(",", "");
        long a = long.Parse(g.text);
        if (value == 276)
        {
            value = 0;
            if (Cache.My != null)
                value = (int)Cache.My.My.tien.beri;
            a = value;
        }
        else
        {
            a = a + (value * 1000);
        }
        if (a < 0) a = 0;
        g.text = a.ToString();
    }
    private void CLoseModalCuoc()
    {
        modalButtonCuoc.SetActive(false);
        // Resets both inputs to "0", a parseable start for SetCuocButton and DatCuocNgay.
        inputCuocXiu.text = "0";
        inPutCuocTai.text = "0";
        inputCuocXiu.gameObject.SetActive(false);
        inPutCuocTai.gameObject.SetActive(false);
        btnCuocTai.SetActive(true);
        btnCuocXiu.SetActive(true);
    }
    public void ClickCuocCaiGi(bool t)
    {
        // Both sides are reset first, so switching sides discards the other side's amount.
        CLoseModalCuoc();
        _cuocTai = t;
        if (t)
        {
            btnCuocTai.SetActive(false);
            inPutCuocTai.gameObject.SetActive(true);
            inPutCuocTai.text = "0";
            modalButtonCuoc.SetActive(true);
            return;
        }
        btnCuocXiu.SetActive(false);
        inputCuocXiu.gameObject.SetActive(true);
        inputCuocXiu.text = "0";
        modalButtonCuoc.SetActive(true);
    }
    public void DatCuocNgay()
    {
        // The amount is read before CLoseModalCuoc resets the inputs.
        long soTien = long.Parse(_cuocTai ? inPutCuocTai.text : inputCuocXiu.text);
        CLoseModalCuoc();
        if (Cache.My == null) return;
        // Checks run in this order: player data, a positive amount, the beri balance, then the
        // range 1000 to 1000000000. Any failure returns without sending; for example 500 with
        // enough beri fails the range check.
        if (soTien <= 0) return;
        if (soTien > Cache.My.My.tien.beri)
        {
            CallUI.Notice(Msg.Sub("taixiu_dat_tien"), true);
            return;
        }
        if (soTien > 1000000000 || soTien < 1000)
        {
            CallUI.Notice(Msg.Sub("taixiu_tienMax"), true);
            return;
        }
        Socket.Send("game", new JArray { 1, new JArray { 3, soTien, _cuocTai } });
    }

    public void DataSocket(JArray t)
    {
        // Only the first element is read. Keys are handled independently in a fixed order, so one
        // message can update several parts.
        JObject json = t[0].ToObject<JObject>();
        if (json["list"] != null)
        {
            UpdateLogBet(json["list"].ToObject<List<DefineTaiXiuCuoc>>());
        }
        if (json["id"] != null)
        {
            idPhien.text = "#." + json["id"];
        }
        if (json["history"] != null)
        {
            XuLyEventLichSu(json["history"].ToObject<List<TaiXiuHistoryDefine>>());
        }
        if (json["log"] != null)
        {
            UpdatePhienLog(json["log"].ToObject<List<bool>>());
        }
        if (json["status"] != null)
        {
            string status = json["status"].ToString();
            if (status == "newGame")
            {
                _time = int.Parse(json["time"].ToString());
                NewGame();
            }
            if (status == "result")
            {
                _time = int.Parse(json["time"].ToString());
                // Stores the dice without showing them; DiceAnimation's end calls LacKetQua to
                // reveal them.
                draDia.UpdateTimeDia(_time);
                _x1 = byte.Parse(json["x1"].ToString());
                _x2 = byte.Parse(json["x2"].ToString());
                _x3 = byte.Parse(json["x3"].ToString());
                diceAnimation.StartAnimation();
                _timeText.gameObject.SetActive(false);
            }
            if (status == "wait" || status == "run")
            {
                // Shows the dice at once, with no animation and no history marker.
                if (status == "wait")
                {
                    _x1 = byte.Parse(json["x1"].ToString());
                    _x2 = byte.Parse(json["x2"].ToString());
                    _x3 = byte.Parse(json["x3"].ToString());
                    _timeText.gameObject.SetActive(false);
                    ShowKetQua();
                }
                if (status == "run")
                {
                    NewGame();
                    _time = int.Parse(json["time"].ToString());
                }
            }
        }
    }
    public void CloseMenuLichSu()
    {
        // Only the clones are destroyed; the template row stays for later requests.
        menuLichsu.SetActive(false);
        foreach (var i in listTaiXiuHistory)
        {
            Destroy(i.gameObject);
        }
        listTaiXiuHistory.Clear();
    }
    public void GetLichSu()
    {
        menuLichsu.SetActive(true);
        foreach (var i in listTaiXiuHistory)
        {
            Destroy(i.gameObject);
        }
        listTaiXiuHistory.Clear();
        // The reply's history key appends fresh clones through XuLyEventLichSu.
        Socket.Send("game", new JArray { 1, new JArray { 4 } });
    }
    private void XuLyEventLichSu(List<TaiXiuHistoryDefine> t)
    {
        foreach (TaiXiuHistoryDefine i in t)
        {
            // UpdateData activates each clone.
            TaiXiuHistory a = Instantiate(taiXiuHistory, taiXiuHistory.transform.parent);
            a.UpdateData(i);
            listTaiXiuHistory.Add(a);
        }
    }
}
