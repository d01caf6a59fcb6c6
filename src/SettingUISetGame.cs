/*
 * Connects three sliders to stored settings. Open loads the two speed values and the percent
 * format string, and each change handler saves one slider's position back.
 */
using Script.Main.Message;
using Script.Main.SettingUI;
using UnityEngine;
using UnityEngine.UI;

public class SettingUISetGame : SettingBase
{
    [SerializeField]
    private Slider percent;

    [SerializeField]
    private Slider notice;
    [SerializeField]
    private Slider chat;

    public override void Open()
    {
        base.Open();
        UpdateTitle("setgame");
        UpdatePercent();
        UpdateSpeedNotice();
        UpdateSpeedChat();
    }

    private void UpdateSpeedNotice()
    {
        notice.value = Setting.Int("speedNotice");
    }

    private void UpdateSpeedChat()
    {
        chat.value = Setting.Int("speedChat");
    }

    /// <summary>
    /// Maps the stored format string to a slider position. "0.0" gives 1, "0.00" gives 2, and any
    /// other string gives 3, which ChangePercent saves back as "0.000".
    /// </summary>
    private void UpdatePercent()
    {
        var val = Setting.String("percent");
        switch (val)
        {
            case "0.0":
                percent.value = 1;
                break;
            case "0.00":
                percent.value = 2;
                break;
            default:
                percent.value = 3;
                break;
        }
    }

    /// <summary>
    /// The slider value is truncated to int, so only positions 1 and 2 have their own case and
    /// every other value falls to "0.000".
    /// </summary>
    public void ChangePercent()
    {
        var val = percent.value;
        switch ((int)val)
        {
            case 1:
                Setting.String("percent", "0.0");
                break;
            case 2:
                Setting.String("percent", "0.00");
                break;
            default:
                Setting.String("percent", "0.000");
                break;
        }
    }

    public void ChangeNotice()
    {
        var vol = notice.value;
        Setting.Int("speedNotice", (int)vol);
    }

    public void ChangeChat()
    {
        var vol = chat.value;
        Setting.Int("speedChat", (int)vol);
    }
}
