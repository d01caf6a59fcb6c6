/*
 * Manages two groups of hide toggles. The Local ones are kept in stored settings and applied to
 * every player object on this client. The My ones are filled from the own character's hide info
 * and sent to the server in a 37 message. Open fills both groups before setting _realy, so the
 * change handlers ignore the assignments made while filling and react only to later changes.
 */
using Newtonsoft.Json.Linq;
using Script.Main.Message;
using Script.Main.Player;
using Script.Main.SettingUI;
using UnityEngine;
using UnityEngine.UI;

public class SettingHideObjectGraphics : SettingBase
{
    private bool _realy;

    [SerializeField]
    private Toggle nonMy;
    [SerializeField]
    private Toggle nonLocal;
    [SerializeField]
    private Toggle tocMy;
    [SerializeField]
    private Toggle tocLocal;
    [SerializeField]
    private Toggle vukhiMy;
    [SerializeField]
    private Toggle vukhiLocal;

    public override void Open()
    {
        _realy = false;
        UpdateWhenOpen();
        base.Open();
        UpdateTitle("setting_show_object");
    }

    private void UpdateWhenOpen()
    {
        vukhiLocal.isOn = Setting.Int("hideVukhi") == 1;
        tocLocal.isOn = Setting.Int("hideToc") == 1;
        nonLocal.isOn = Setting.Int("hideNon") == 1;

        // Without an own player object, the My toggles keep whatever state they last had.
        if (Cache.My)
        {
            nonMy.isOn = Cache.My.My.info.hide.non;
            tocMy.isOn = Cache.My.My.info.hide.toc;
            vukhiMy.isOn = Cache.My.My.info.hide.vukhi;
        }

        _realy = true;
    }

    private void UpdateToServer()
    {
        // Payload order is non, toc, vukhi, each sent as 1 or 0.
        Socket.Send("-1", new JArray {
            37,
            new JArray {
                nonMy.isOn ? 1 : 0,
                tocMy.isOn ? 1 : 0,
                vukhiMy.isOn ? 1 : 0
            }
        });
    }

    public void ChangeMy()
    {
        if (!_realy)
        {
            return;
        }

        UpdateToServer();
    }

    public void ChangeLocal()
    {
        if (!_realy)
        {
            return;
        }

        Setting.Bool("hideNon", nonLocal.isOn);
        Setting.Bool("hideToc", tocLocal.isOn);
        Setting.Bool("hideVukhi", vukhiLocal.isOn);

        // Entries whose player object is null are skipped; the own player is refreshed separately
        // below.
        foreach (var i in CacheGameObject.Players)
        {
            if (i.Value != null)
            {
                i.Value.UpdateHideObject();
            }
        }

        if (Cache.My)
        {
            Cache.My.UpdateHideObject();
        }
    }
}
