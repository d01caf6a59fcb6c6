/*
 * Runs a timed skill: the object waits through two Sleep calls, is placed at the "ao" point
 * shifted by CongThemX(0.5f) in x and down 0.5 in y, then shown and tweened along x at speed 30
 * until the tween completes or an allowed Player collision calls Done.
 */
using System;
using UnityEngine;
public class Da39e1efb : SkillParent
{
    protected override void Run()
    {
        CanNgangSkill();
    }
    async void CanNgangSkill()
    {
        CamDiChuyen();
        Hide();
        SetAction("a1");
        await Sleep(0.3f);
        SetAction("a8");

        await Sleep(0.2f);
        var viTri = LayViTriTrangBi("ao");
        viTri.x += CongThemX(0.5f);
        viTri.y -= 0.5f;
        // Show follows this placement, so the object appears only once it is at the new position.
        CapNhatViTriKiNangTheoTrangBi(viTri);

        Show();
        viTri.x += CongThemX(10f);
        VaCham(true);

        if (NhanVatDangQuayPhai())
        {
            LatX();
        }

        Move.XBySpeed(gameObject, viTri.x, 30f, DG.Tweening.Ease.Linear, () => Done());

        // "a9" when Rand(1, 100) returns below 50, otherwise "a10".
        SetAction(Rand(1, 100) < 50 ? "a9" : "a10");

        await Sleep(0.2f);
        DuocDiChuyen();
        SetAction("dungyen");
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            var name = c.gameObject.name;
            var allowed = Allowed(name);
            if (allowed)
            {
                StopTween();
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
                Done();
            }


        }
    }

    private void OnCollisionExit2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }

    private void OnCollisionStay2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }
}
