/*
 * Runs a hidden a1 wind-up, then shows the effect in front of the owner's "tay" slot for 0.5 s
 * with a sound. It then hides the effect, spawns xt02b during the a14 pose, resets the owner and
 * calls Des.
 */
using UnityEngine;
using Script.Evtavel;

public class XaThuAo01 : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {
        CamDiChuyen();
        Hide();
        SetAction("a1");
        await Sleep(.4f);
        SetAction("a13");
        var vitrivut = LayViTriTrangBi("tay");
        vitrivut.x += vitrivut.width / 2;
        vitrivut.x += CongThemX(0.5f);
        CapNhatViTriKiNangTheoTrangBi(vitrivut);
        PlaySoundThis("s4xt");
        Show();
        await Sleep(.5f);
        Hide();
        Add("", "xt02b", "xathu");
        SetAction("a14");
        await Sleep(.2f);
        SetAction("dungyen");
        DuocDiChuyen();
        Des();
    }
}
