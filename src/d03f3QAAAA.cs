/*
 * Plays "a1" hidden for 0.3 s, then shows, calls CamDiChuyen, plays "s2db" and starts Call. Call
 * adds ten "dfire" children 0.05 s apart and passes each its index, 0 to 9. Alongside, five 0.1 s
 * steps change the action and re-place the skill at the "ao" Pos. Level 10 and up sets "level" 10,
 * uses the raw Pos and hides From until the end. Levels 5 to 9 set "level" 5 and offset to the
 * centre plus CongThemX(0.5).
 */
using UnityEngine;

public class D03F3QAAAA : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        Hide();
        SetAction("a1");
        await Sleep(0.3f);
        Show();

        if (Level >= 10)
        {
            State.SetInteger("level", 10);
            var pos = LayViTriTrangBi("ao");
            CapNhatViTriKiNangTheoTrangBi(pos);
            From.Hide();
        }
        else if (Level >= 5)
        {
            State.SetInteger("level", 5);
            var pos = LayViTriTrangBi("ao");
            pos.x += pos.width / 2;
            pos.x += CongThemX(0.5f);
            CapNhatViTriKiNangTheoTrangBi(pos);
        }

        var a = "a1";
        CamDiChuyen();
        if (NhanVatDangQuayPhai())
            FlipX();
        PlaySoundThis("s2db", "sounds1");

        Call();
        for (var i = 0; i < 5; i++)
        {
            // a starts as "a1", which falls to the else branch, so the five steps are a8, a9, a10,
            // a8, a9.
            if (a == "a8")
            {
                a = "a9";
            }
            else if (a == "a9")
            {
                a = "a10";
            }
            else
            {
                a = "a8";
            }

            SetAction(a);
            var pos = LayViTriTrangBi("ao");
            if (Level >= 5 && Level < 10)
            {
                pos.x += pos.width / 2;
                pos.x += CongThemX(0.5f);
            }
            CapNhatViTriKiNangTheoTrangBi(pos);
            await Sleep(0.1f);
        }

        if (Level >= 10)
        {
            From.Show();
        }

        DuocDiChuyen();
        SetAction("dungyen");
        Des();
    }

    async void Call()
    {
        var i = 0;
        while (i < 10)
        {
            Add("", "dfire", "daubep").Call(i);
            await Sleep(0.05f);
            i++;
        }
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
