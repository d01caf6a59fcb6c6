/*
 * Runs ChuanBi, TanCong4 and TanCong5 with 0.3 and 0.2 second gaps, then spawns "baocat1_a" with
 * DongDat. It holds TanCong2 for 0.2 seconds before setting DungYen and deleting itself.
 */
using UnityEngine;

public class cat1 : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
        Pos p1 = LayViTriTrangBi(Type.Ao);
        CapNhatViTriKiNangTheoTrangBi(p1);
        CamDiChuyen();
        SetAction(Action.ChuanBi);
        await Sleep(0.3f);
        SetAction(Action.TanCong4);
        await Sleep(0.2f);
        SetAction(Action.TanCong5);
        await Sleep(0.2f);
        Add(GetID(), "baocat1_a", Type.TaQ);
        DongDat(0.4f, 0.1f);
        SetAction(Action.TanCong2);
        await Sleep(0.2f);
        SetAction(Action.DungYen);
        DuocDiChuyen();
        DeleteNow();
    }
}
