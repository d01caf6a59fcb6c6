/*
 * Runs a timed skill from the "ao" point: after two Sleep waits the object is placed
 * CongThemX(0.5f) along x, shown, flipped when NhanVatDangQuayPhai() is true, and tweened at speed
 * 20 to CongThemX(10f) further until completion or an allowed Player collision calls Done.
 */
using System;
using UnityEngine;
public class _0xAA12B23 : SkillParent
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
        SetAction("a2");

        await Sleep(0.2f);
        var viTri = LayViTriTrangBi("ao");
        viTri.x += CongThemX(0.5f);
        CapNhatViTriKiNangTheoTrangBi(viTri);

        Show();
        viTri.x += CongThemX(10f);
        VaCham(true);

        if (NhanVatDangQuayPhai())
        {
            LatX();
        }

        Move.XBySpeed(gameObject, viTri.x, 20f, DG.Tweening.Ease.Linear, () => Done());

        // Set right after the tween starts; the next action change comes only after Sleep(0.2f).
        SetAction("a3");

        await Sleep(0.2f);
        DuocDiChuyen();
        SetAction("dungyen");
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        // Collider runs for every contact, before the tag and Allowed checks.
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
