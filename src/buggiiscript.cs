/*
 * Run calls CamDiChuyen, sets "dungyen" and places a "b_che" child at the "quan" Pos. Call(1)
 * places a "b_phao" child and keeps it in _phao. Call(2) tweens a "bbullet" 10 along CongThemX,
 * sets its "bum" bool, deletes _phao, calls DuocDiChuyen and deletes this skill 0.8 s later.
 * Call(2) therefore needs Call(1) first.
 */
using DG.Tweening;
using UnityEngine;

public class buggiiscript : SkillParent
{
    private SkillParent _phao;

    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        print("build test cc");
        CamDiChuyen("");
        SetA("dungyen");
        var phao = Add(GetID(), "b_che", "mob", null, true);
        var pos = LayViTriTrangBi("quan");
        // Example: a Pos height of 1 gives -0.5 then +0.5, leaving y unchanged; "b_phao" and the
        // bullet add 0.6 instead.
        pos.y -= pos.height / 2;
        pos.y += 0.5f;
        phao.CapNhatViTriKiNangTheoTrangBi(pos);
        if (NhanVatDangQuayPhai())
        {
            phao.LatX(0);
        }
    }

    public override void Call(int p)
    {
        if (p == 1)
        {
            HienThiPhao();
        }

        if (p == 2)
        {
            Step2();
        }
    }

    private void HienThiPhao()
    {
        var phao = Add(GetID(), "b_phao", "mob", null, true);
        var pos = LayViTriTrangBi("quan");
        pos.y -= pos.height / 2;
        pos.y += 0.6f;
        phao.CapNhatViTriKiNangTheoTrangBi(pos);
        if (NhanVatDangQuayPhai())
        {
            phao.LatX(0);
        }

        _phao = phao;
    }

    private async void Step2()
    {
        var ff = Add(GetID(), "bbullet", "mob", null, true);
        var pos = LayViTriTrangBi("quan");
        pos.y -= pos.height / 2;
        pos.y += 0.6f;
        pos.x += CongThemX(0.8f);
        ff.CapNhatViTriKiNangTheoTrangBi(pos);
        if (NhanVatDangQuayPhai())
        {
            ff.LatX(0);
        }

        // Awaited, so "bum", the _phao deletion and DuocDiChuyen wait until the bullet reaches its
        // x.
        await Move.AwaitXBySpeed(ff.gameObject, pos.x + CongThemX(10), 20, Ease.OutQuad);
        ff.State.SetBool("bum", true);
        _phao.DeleteNow();
        DuocDiChuyen("");
        await Sleep(0.8f);
        DeleteNow();
    }
}
