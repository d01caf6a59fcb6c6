/*
 * Calls CamDiChuyen and plays "a12" hidden for 0.3 s. It then shows with "a11" at the "lung" Pos,
 * at the horizontal centre plus CongThemX(0.9) and 0.6 higher. VaCham(true) holds for 0.5 s before
 * "dungyen", Des and DuocDiChuyen.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class HT0E1F2A3B : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        CamDiChuyen();
        Hide();
        SetAction("a12");
        await Sleep(0.3f);
        SetAction("a11");
        Show();
        var pos = LayViTriTrangBi("lung");
        pos.x += pos.width / 2;
        pos.x += CongThemX(0.9f);
        pos.y += 0.6f;

        CapNhatViTriKiNangTheoTrangBi(pos);
        PlaySound("s1ht", LayViTriNhanVat(), "sound1");

        VaCham(true);
        await Sleep(0.5f);
        SetAction("dungyen");
        Des();
        DuocDiChuyen();
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            var nameObject = GetName(c);
            if (Allowed(nameObject))
            {
                // Here IO runs before VangMau, and both receive GetName(c) rather than the raw
                // object name.
                IO(nameObject);
                VangMau(nameObject);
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
