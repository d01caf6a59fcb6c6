/*
 * Binds the auto-play settings panel to stored settings. Open reads each stored value into the
 * toggles and the two number fields, and each public handler writes one control's current state
 * back under the same key. Toggles are saved as 1 for on and 0 for off, and the HP and MP fields
 * are saved as whole numbers held between 0 and 100.
 */
using Script.Main.Message;
using Script.Main.SettingUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingAutoScript : SettingBase
{
    [SerializeField] private Toggle _autoMove;
    [SerializeField] private Toggle autoPick;
    [SerializeField] private TMP_InputField inHp;
    [SerializeField] private TMP_InputField inMp;


    [SerializeField] private Toggle pickTrang;
    [SerializeField] private Toggle pickXanh;
    [SerializeField] private Toggle pickTim;
    [SerializeField] private Toggle pickCam;

    /// <summary>
    /// Any stored flag value other than 1 shows its toggle off.
    /// </summary>
    public override void Open()
    {
        base.Open();
        UpdateTitle("setting_auto");
        inHp.text = Setting.Int("autoHp").ToString();
        inMp.text = Setting.Int("autoMp").ToString();
        _autoMove.isOn = Setting.Int("autoMove") == 1;
        autoPick.isOn = Setting.Int("autoPick") == 1;
        pickTrang.isOn = Setting.Int("pickTrang") == 1;
        pickXanh.isOn = Setting.Int("pickXanh") == 1;
        pickTim.isOn = Setting.Int("pickTim") == 1;
        pickCam.isOn = Setting.Int("pickCam") == 1;
    }

    public void PickTrang()
    {
        Setting.Int("pickTrang", pickTrang.isOn ? 1 : 0);
    }

    public void PickXanh()
    {
        Setting.Int("pickXanh", pickXanh.isOn ? 1 : 0);
    }

    public void PickTim()
    {
        Setting.Int("pickTim", pickTim.isOn ? 1 : 0);
    }

    public void PickCam()
    {
        Setting.Int("pickCam", pickCam.isOn ? 1 : 0);
    }

    /// <summary>
    /// Reads the field itself rather than the argument, clamps it to 0–100 and writes the clamped
    /// text back. Typing 150 leaves "100" in the field and stores 100, and -5 becomes 0.
    /// </summary>
    public void UpdateMp(string t)
    {
        t = inMp.text;
        var val = int.Parse(t);
        if (val < 0)
        {
            val = 0;
        }

        if (val > 100)
        {
            val = 100;
        }

        inMp.text = val.ToString();

        Setting.Int("autoMp", val);
    }

    /// <summary>
    /// Same clamping as UpdateMp, for the HP field; the corrected text is shown before it is
    /// stored.
    /// </summary>
    public void UpdateHp(string t)
    {
        t = inHp.text;
        var val = int.Parse(t);
        if (val < 0)
        {
            val = 0;
        }

        if (val > 100)
        {
            val = 100;
        }

        inHp.text = val.ToString();
        Setting.Int("autoHp", val);
    }

    public void UpdateAutoPick()
    {
        var val = autoPick.isOn;
        Setting.Int("autoPick", val ? 1 : 0);
    }

    public void UpdateAutoMove(bool t)
    {
        t = _autoMove.isOn;
        Setting.Int("autoMove", t ? 1 : 0);
    }
}
