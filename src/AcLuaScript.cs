/*
 * Sets ChuanBi, waits 0.5 seconds, switches to TanCong2 and spawns "taq_lua_1"; the skill then
 * stays alive until Call runs.
 */
using UnityEngine;

public class AcLuaScript : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
        CamDiChuyen();
        SetAction(Action.ChuanBi);
        Pos p1 = LayViTriTrangBi(Type.Ao);
        CapNhatViTriKiNangTheoTrangBi(p1);
        await Sleep(0.5f);
        SetAction(Action.TanCong2);
        DongDat(0.2f, 0.2f);
        Add(GetID(), "taq_lua_1", Type.TaQ, null, true);
    }

    public override void Call(int p)
    {
        // A value of 1 only sets DungYen; any other value calls DuocDiChuyen and deletes the
        // skill.
        if (p == 1)
        {
            SetAction(Action.DungYen);
        }
        else
        {
            DuocDiChuyen();
            DeleteNow();
        }
    }
}
