/*
 * After a hidden "a1"/"a11" lead-in and a shown "a12" pose at the "lung" Pos, it switches to "a13"
 * and moves to the "ao" Pos's height. It then tweens 10 units in the facing direction at speed 20
 * with VaCham(true), and tweens back to the pose point. Each move is awaited, so "dungyen", Des
 * and DuocDiChuyen come only after the return.
 */
using DG.Tweening;
using UnityEngine;

public class HT1EFAAAT03 : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        CamDiChuyen();
        Hide();
        SetAction("a1");
        await Sleep(0.2f);
        SetAction("a11");
        await Sleep(0.2f);
        SetAction("a12");
        var k1 = LayViTriTrangBi("lung");
        var pos = k1;
        pos.x += pos.width / 2;
        pos.x += CongThemX(0.1f);
        pos.y += 0.6f;

        CapNhatViTriKiNangTheoTrangBi(pos);
        Show();
        PlaySoundThis("s2ht", "sounds1");
        await Sleep(0.5f);
        SetAction("a13");
        var posAo = LayViTriTrangBi("ao");
        // Takes the rest of the "ao" Pos but keeps x from the "lung" pose, so the dash starts
        // where the pose was.
        posAo.x = pos.x;
        CapNhatViTriKiNangTheoTrangBi(posAo);
        var sp = 20;
        // Facing right gives +10, otherwise -10; the direction is chosen directly rather than
        // through CongThemX.
        var xToTo = posAo.x + 10 * (NhanVatDangQuayPhai() ? 1 : -1);
        VaCham(true);
        await Move.AwaitXBySpeed(gameObject, xToTo, sp, Ease.Linear);
        var pos2 = LayViTriTrangBi("lung");
        pos2.x += pos2.width / 2;
        pos2.x += CongThemX(0.3f);
        pos2.y += 0.6f;
        PlaySoundThis("s3ht", "sounds1");
        await Move.AwaitPositionBySpeed(gameObject, new Vector2(pos.x, pos.y), sp, Ease.Linear);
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
