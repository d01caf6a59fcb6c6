/*
 * Plays a quick shot from in front of the owner's "tay" slot, spawning xts1a between the a13 and
 * a14 poses.
 */
using UnityEngine;
public class Xt01E3F2A : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {
        if (NhanVatDangQuayPhai())
        {
            LatX(0);
        }
        // Sets animator level 10 only above Level 10. Level 10 exactly falls to the second test
        // and gets 5, and below 5 nothing is set.
        if (Level > 10)
        {
            State.SetInteger("level", 10);
        }
        else if (Level >= 5)
        {
            State.SetInteger("level", 5);
        }
        CamDiChuyen();
        var a1 = new[] { "a11", "a13" };
        var a2 = new[] { "a12", "a14" };
        // i is fixed at 1, so the poses are always a13 then a14.
        var i = 1;
        SetAction(a1[i]);
        var vitrivut = LayViTriTrangBi("tay");
        vitrivut.x += vitrivut.width / 2;
        vitrivut.x += CongThemX(0.3f);
        CapNhatViTriKiNangTheoTrangBi(vitrivut);
        Add("", "xts1a", "xathu");
        await Sleep(.2f);
        SetAction(a2[i]);
        await Sleep(.1f);
        DuocDiChuyen();
        SetAction("dungyen");
        Des();
    }
}
