/*
 * Calls CamDiChuyen, stays hidden through "a8" and "a9", moves to the "ao" Pos centre plus
 * CongThemX(0.1) and plays "s1db". Below level 10 it shows itself with VaCham(true) for 0.3 s;
 * from level 10 it adds two "daubep" effects instead and never shows. Both paths end with Hide,
 * "dungyen", Des and DuocDiChuyen.
 */
using UnityEngine;

public class Db0x1E3F : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        CamDiChuyen();
        Hide();
        SetAction("a8");

        await Sleep(0.2f);
        SetAction("a9");

        var pos = LayViTriTrangBi("ao");
        pos.x += pos.width / 2;
        pos.x += CongThemX(0.1f);

        CapNhatViTriKiNangTheoTrangBi(pos);

        PlaySoundThis("s1db", "sounds1");

        if (Level >= 10)
        {
            Add("", "db2_lv10_e", "daubep");
            Add("", "db_1_lv10", "daubep");
            await Sleep(0.2f);
            SetAction("a2");
            await Sleep(0.1f);
        }
        else
        {
            Show();
            if (Level >= 5)
            {
                State.SetInteger("level", 5);
            }

            VaCham(true);

            await Sleep(0.2f);
            SetAction("a2");
            await Sleep(0.1f);
            VaCham(false);
        }

        Hide();
        SetAction("dungyen");
        Des();
        DuocDiChuyen();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Runs every physics step, so LatX(-1) is reapplied whenever the character faces right,
        // even if it turns mid-skill.
        if (NhanVatDangQuayPhai())
        {
            LatX(-1);
        }
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            // GetName(c) feeds Allowed and the "bumdb" target, while VangMau and IO get the raw
            // object name.
            var nameObject = GetName(c);
            if (Allowed(nameObject))
            {
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
                Add(nameObject, "bumdb", "daubep");
            }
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
