/*
 * Runs three poses 0.1 seconds apart and then waits. Call, whatever its argument, spawns
 * "khoi_2a", and 0.1 seconds later sets DungYen, calls DuocDiChuyen and deletes the skill.
 */
using System;
using UnityEngine;

public class dffkretsmoke2 : SkillParent
{
    protected override void Run()
    {
        Setup();
    }

    private async void Setup()
    {
        CamDiChuyen();
        Pos p1 = LayViTriTrangBi(Type.Ao);
        CapNhatViTriKiNangTheoTrangBi(p1);
        SetAction(Action.ChuanBi);
        await Sleep(0.1f);
        SetAction(Action.TanCong4);
        await Sleep(0.1f);
        SetAction(Action.TanCong5);
        await Sleep(0.1f);
    }

    public override void Call(int p)
    {
        Rungg();
    }

    private async void Rungg()
    {
        SetAction(Action.ChuanBi);
        Add(GetID(), "khoi_2a", Type.TaQ);
        await Sleep(0.1f);
        SetAction(Action.DungYen);
        DuocDiChuyen();
        DeleteNow();
    }
}
