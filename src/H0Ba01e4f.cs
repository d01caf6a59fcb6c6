/*
 * Runs a timed skill from the "lung" point: the object is placed CongThemX(1f) along x with no y
 * shift, shown, flipped when NhanVatDangQuayPhai() is true, and tweened along x at speed 11; Done
 * runs on tween completion or on an allowed Player collision.
 */
using System;
using UnityEngine;
public class H0Ba01e4f : SkillParent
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
        SetAction("a11");

        await Sleep(0.2f);
        var viTri = LayViTriTrangBi("lung");
        viTri.x += CongThemX(1f);
        CapNhatViTriKiNangTheoTrangBi(viTri);

        Show();
        viTri.x += CongThemX(10f);
        VaCham(true);

        if (NhanVatDangQuayPhai())
        {
            LatX();
        }

        Move.XBySpeed(gameObject, viTri.x, 11f, DG.Tweening.Ease.Linear, () => Done());

        SetAction(Rand(1, 100) < 50 ? "a12" : "a13");

        // DuocDiChuyen and "dungyen" follow Sleep(0.2f) after the tween starts, whether or not the
        // tween has finished or Done has already run.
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
