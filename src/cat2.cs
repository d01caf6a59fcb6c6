/*
 * Hides itself and repositions to one side of the character's Ao, then flips to the other side. It
 * spawns a row of five "baocat2_a" skills ahead of that second position and ends after 0.2
 * seconds.
 */
using UnityEngine;

public class cat2 : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
        if (!NhanVatDangQuayPhai())
        {
            LatX();
        }

        CamDiChuyen();
        Hide();
        SetAction(Action.ChuanBi);
        await Sleep(0.3f);
        SetAction(Action.TanCong4);
        Show();
        Pos p1 = LayViTriTrangBi(Type.Ao);
        p1.x -= p1.width / 2;
        p1.y += p1.height / 2;
        p1.y -= 0.2f;
        p1.x -= CongThemX(0.5f);
        CapNhatViTriKiNangTheoTrangBi(p1);
        await Sleep(0.2f);
        SetAction(Action.TanCong2);
        LatX();
        State.SetInteger(Animator.StringToHash("run"), 1);
        p1 = LayViTriTrangBi(Type.Ao);
        p1.x += p1.width / 2;
        p1.y += p1.height / 2;
        p1.y -= 0.3f;
        p1.x += CongThemX(0.7f);
        CapNhatViTriKiNangTheoTrangBi(p1);
        Pos p2 = LayViTriTrangBi(Type.Quan);
        p2.y -= p2.height / 2;
        for (byte i = 0; i < 5; i++)
        {
            SkillParent skill = Add(GetID(), "baocat2_a", Type.TaQ);
            Pos p3 = new Pos();
            // Pieces are spread from CongThemX(1) through CongThemX(5) off the second position's
            // x. Their y is 1.4 above p2.y, which was lowered by half the Quan's height, so y 2
            // with height 1 gives 2.9.
            p3.x = p1.x + CongThemX(i * 1f + 1f);
            p3.y = p2.y + 1.4f;
            skill.CapNhatViTriKiNangTheoTrangBi(p3);
            // DongDat runs once per piece, five times in the same frame.
            DongDat(0.1f, 0.1f);
        }

        await Sleep(0.2f);
        SetAction(Action.DungYen);
        DeleteNow();
        DuocDiChuyen();
    }
}
