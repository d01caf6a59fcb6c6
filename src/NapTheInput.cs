using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.BoxUI;
using Script.Main.InputUI;
using TMPro;
using UnityEngine;

/// <summary>
/// Top-up input: card type and value are picked from the list the shared data sends ("napthe":
/// card type to its accepted values), then serial and code are sent. MoMo payments show the QR
/// image the server returns in the momo box.
/// </summary>
public class NapTheInput : InputUIBase
{
    public static NapTheInput Instance;

    [SerializeField] private TextMeshProUGUI textType;
    [SerializeField] private TextMeshProUGUI textValue;
    [SerializeField] private TMP_InputField inputSeri;
    [SerializeField] private TMP_InputField inputCode;
    [SerializeField] private BoxPayMoMo momo;

    private Dictionary<string, int[]> _listType = new Dictionary<string, int[]>();
    private string _type = "";
    private int _value;

    public BoxPayMoMo GetMomo()
    {
        momo.gameObject.SetActive(true);
        return momo;
    }

    /// <summary>
    /// The chosen type and value are kept when the new list still offers them; otherwise the first
    /// type and its first value are picked.
    /// </summary>
    public void UpdateListType(Dictionary<string, int[]> t)
    {
        _listType = t ?? new Dictionary<string, int[]>();
        if (!_listType.ContainsKey(_type))
        {
            _type = "";
            foreach (var item in _listType)
            {
                _type = item.Key;
                break;
            }
        }

        CheckValue();
        // The shared data arrives while the input is usually closed; Open shows the choice.
        if (gameObject.activeInHierarchy)
        {
            UpdateText();
        }
    }

    private void CheckValue()
    {
        if (_type == "" || !_listType.ContainsKey(_type) || _listType[_type].Length <= 0)
        {
            _value = 0;
            return;
        }

        if (System.Array.IndexOf(_listType[_type], _value) == -1)
        {
            _value = _listType[_type][0];
        }
    }

    private void UpdateText()
    {
        textType.text = _type == "" ? "" : Msg.Sub(_type);
        textValue.text = _value <= 0 ? "" : Cover.NumberFormat(_value);
    }

    public override void Open()
    {
        inputSeri.text = "";
        inputCode.text = "";
        momo.gameObject.SetActive(false);
        CheckValue();
        UpdateText();
    }

    private void Notice(string k)
    {
        CallUI.Notice(Msg.Sub(k), true);
    }

    public void ButtonType()
    {
        List<ArrayList> list = new List<ArrayList>();
        foreach (var item in _listType)
        {
            string type = item.Key;
            list.Add(new ArrayList
            {
                Msg.Sub(type), new System.Action(() =>
                {
                    _type = type;
                    CheckValue();
                    UpdateText();
                })
            });
        }

        CallUI.OpenMenu(Msg.Sub("pay_data_oke"), list);
    }

    public void ButtonValue()
    {
        if (!_listType.ContainsKey(_type))
        {
            return;
        }

        List<ArrayList> list = new List<ArrayList>();
        foreach (int item in _listType[_type])
        {
            int value = item;
            list.Add(new ArrayList
            {
                Cover.NumberFormat(value), new System.Action(() =>
                {
                    _value = value;
                    UpdateText();
                })
            });
        }

        CallUI.OpenMenu(Msg.Sub(_type), list);
    }

    /// <summary>
    /// Payload [39, type, value, serial, code]. The serial and code are checked for length only;
    /// the result comes back as a notice.
    /// </summary>
    public void Submit()
    {
        if (_type == "" || _value <= 0)
        {
            Notice("napthe_type_err");
            return;
        }

        string seri = inputSeri.text.Trim();
        string code = inputCode.text.Trim();
        if (seri.Length <= 0 || code.Length <= 0)
        {
            Notice("napthe_empty");
            return;
        }

        CallUI.Wait();
        Socket.Send("-1", new JArray { 39, _type, _value, seri, code });
        inputSeri.text = "";
        inputCode.text = "";
    }

    /// <summary>
    /// Payload [40, value]; the answer "baseMoMo" fills the momo box through GetMomo.
    /// </summary>
    public void SubmitMoMo()
    {
        if (_value <= 0)
        {
            Notice("napthe_type_err");
            return;
        }

        Socket.Send("-1", new JArray { 40, _value });
    }
}
