/*
 * Spawns "bangpre", then shows itself at three positions around the character's Ao. It switches
 * poses every 0.1 to 0.2 seconds and sets its Animator's "run" value to 2 and then 3. Call,
 * whatever its argument, adds DongDat and spawns "bang_1_1".
 */
using UnityEngine;

public class cold1 : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
        CamDiChuyen();
        Hide();
        SetAction(Action.ChuanBi);
        Add(GetID(), "bangpre", Type.TaQ, null, true);
        await Sleep(0.2f);
        SetAction(Action.TanCong5);
        var p1 = LayViTriTrangBi(Type.Ao);
        p1.x -= p1.width / 2;
        p1.x -= CongThemX(1f);
        p1.y -= 0.3f;
        CapNhatViTriKiNangTheoTrangBi(p1);
        // FlipX happens once, before the skill is shown.
        if (NhanVatDangQuayPhai())
        {
            FlipX();
        }

        Show();
        await Sleep(0.1f);
        SetAction(Action.TanCong4);
        State.SetInteger(Animator.StringToHash("run"), 2);
        p1 = LayViTriTrangBi(Type.Ao);
        p1.x -= p1.width / 2;
        p1.x -= CongThemX(0.8f);
        p1.y += 1;
        CapNhatViTriKiNangTheoTrangBi(p1);
        await Sleep(0.1f);
        SetAction(Action.TanCong2);
        // Rebind resets the Animator before "run" is set to 3.
        State.Rebind();
        State.SetInteger(Animator.StringToHash("run"), 3);

        p1 = LayViTriTrangBi(Type.Ao);
        p1.x += p1.width / 2;
        p1.x += CongThemX(1.3f);
        p1.y += 1;
        CapNhatViTriKiNangTheoTrangBi(p1);
        await Sleep(0.2f);
        SetAction(Action.DungYen);
        DuocDiChuyen();
    }

    public override void Call(int p)
    {
        DongDat(0.2f, 0.3f);
        Add(GetID(), "bang_1_1", Type.TaQ, null);
    }
}
