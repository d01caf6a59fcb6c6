/*
 * Runs a timed sequence: CamDiChuyen, hidden "a8" then "a9", placement at the "ao" Pos, 0.3 s
 * shown through "a9" and "a2", and finally Hide, Des and an Add of "dphicuoc" from "daubep".
 */
using UnityEngine;

public class D02x3e4f931 : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        CamDiChuyen();
        if (NhanVatDangQuayPhai())
        {
            LatX(0);
        }

        // Level 10 and up first plays "a1", adds "db2_lv10_e" and waits 0.2 s more, all before the
        // sound.
        if (Level >= 10)
        {
            SetAction("a1");
            Add("", "db2_lv10_e", "daubep");
            await Sleep(0.2f);
        }

        PlaySound("s2db", LayViTriNhanVat(), "sounds1");

        Hide();
        SetAction("a8");

        await Sleep(0.2f);
        SetAction("a9");

        var pos = LayViTriTrangBi("ao");
        // Moves x to the Pos's horizontal centre, then adds CongThemX(0.1).
        pos.x += pos.width / 2;
        pos.x += CongThemX(0.1f);

        CapNhatViTriKiNangTheoTrangBi(pos);
        Show();
        if (Level >= 5)
        {
            State.SetInteger("level", 5);
        }

        VaCham(false);

        await Sleep(0.2f);
        SetAction("a2");
        await Sleep(0.1f);
        VaCham(false);
        Hide();
        Des();
        Add("", "dphicuoc", "daubep");
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }

    private void OnCollisionExit2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }

    void OnCollisionStay2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }
}
