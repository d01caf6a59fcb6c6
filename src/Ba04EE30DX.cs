/*
 * Plays a timed skill: after two Sleep waits it places the object at the "ao" point with offsets,
 * shows it, optionally flips it, and tweens it along x until the tween completes or an allowed
 * Player collision calls Done.
 */
using System;
using UnityEngine;
public class Ba04EE30DX : SkillParent
{
    protected override void Run()
    {
        CanNgangSkill();
    }
    /// <summary>
    /// Run does not await this async void method, so exceptions thrown here never reach Run.
    /// </summary>
    async void CanNgangSkill()
    {
        CamDiChuyen();
        Hide();
        SetAction("a1");
        await Sleep(0.3f);
        SetAction("a4");

        await Sleep(0.2f);
        var viTri = LayViTriTrangBi("ao");
        viTri.x += CongThemX(0.5f);
        viTri.y -= 0.5f;
        CapNhatViTriKiNangTheoTrangBi(viTri);

        Show();
        // The tween's end x lies CongThemX(10f) beyond the placed x, reusing the same local.
        viTri.x += CongThemX(10f);
        VaCham(true);

        if (NhanVatDangQuayPhai())
        {
            LatX();
        }

        Move.XBySpeed(gameObject, viTri.x, 30f, DG.Tweening.Ease.Linear, () => Done());

        SetAction(Rand(1, 100) < 50 ? "a2" : "a3");

        await Sleep(0.2f);
        DuocDiChuyen();
        SetAction("dungyen");
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        // Collider receives every contact; only Player-tagged objects passing Allowed stop the
        // tween and end the skill.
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
