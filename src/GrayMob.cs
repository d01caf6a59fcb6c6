/*
 * Moves to the "ao" Pos's horizontal centre, then three times, 0.2 s apart, adds "tenlua2" from
 * "mob" and calls DongDat(0.1, 0.1), and finally deletes itself.
 */
using DG.Tweening;
using UnityEngine;

public class GrayMob : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        var pos = LayViTriTrangBi("ao");
        pos.x+=pos.width /2;
        CapNhatViTriKiNangTheoTrangBi(pos);
        for(var i =0;i<3;i++)
        {
            Add(GetID(), "tenlua2", "mob");
            DongDat(0.1f, 0.1f);
            await Sleep(0.2f);
        }

        DeleteNow();
    }
  
}
