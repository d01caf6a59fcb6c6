/*
 * Runs a timed skill from the "tay" point: after two Sleep waits the object is placed
 * CongThemX(1f) along x, shown, flipped when NhanVatDangQuayTrai(true) is true, and tweened at
 * speed 50 to CongThemX(10f) further until completion or an allowed Player collision calls Done.
 */
using System;
using UnityEngine;
public class TeBe1e03eA3 : SkillParent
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
        var viTri = LayViTriTrangBi("tay");
        viTri.x += CongThemX(1f);
        CapNhatViTriKiNangTheoTrangBi(viTri);

        Show();
        viTri.x += CongThemX(10f);
        VaCham(true);

        if (NhanVatDangQuayTrai(true))
        {
            LatX();
        }

        Move.XBySpeed(gameObject, viTri.x, 50f, DG.Tweening.Ease.Linear, () => Done());

        // A Rand(1, 100) result below 50 selects "a12", otherwise "a13".
        SetAction(Rand(1, 100) < 50 ? "a12" : "a13");

        await Sleep(0.2f);
        DuocDiChuyen();
        SetAction("dungyen");
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            // Allowed receives the contact's name; when it returns false nothing here stops the
            // tween, so it keeps running.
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
