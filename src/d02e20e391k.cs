/*
 * Starts at the "ao" Pos centre plus CongThemX(0.5) with VaCham(true), then tweens 10 units in the
 * facing direction at speed 25 and calls Des on arrival. The first allowed Player hit stops the
 * tween, calls VaCham(false), Des, IO and VangMau, adds "bumdb" on the target and plays "s1db".
 */
using DG.Tweening;
using UnityEngine;

public class D02e20e391k : SkillParent
{
    protected override void Run()
    {
        // Calls this class's own parameterless async Sleep, not the timed Sleep(seconds) used
        // elsewhere.
        Sleep();
    }

    private async void Sleep()
    {
        var pos = LayViTriTrangBi("ao");
        pos.x = pos.x + pos.width / 2 + CongThemX(0.5f);
        CapNhatViTriKiNangTheoTrangBi(pos);
        VaCham(true);
        
        if (Level >= 6)
        {
            State.SetInteger("level", 5);
        }
        var xto = pos.x;
        if (NhanVatDangQuayPhai())
        {
            xto += 10;
            LatX(0);
        }
        else
        {
            xto -= 10;
        }

        // The tween is not awaited, so "dungyen" and DuocDiChuyen run as soon as it starts.
        Move.XBySpeed(gameObject, xto, 25, Ease.Linear, () =>
        {
            Des();
        });

        SetAction("dungyen");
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
                StopTween();
                VaCham(false);
                Des();
                IO(nameObject);
                VangMau(nameObject);
                Add(nameObject, "bumdb", "daubep");
                PlaySoundThis("s1db", "sounds1");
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
