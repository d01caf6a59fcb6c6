/*
 * A coroutine flips the skill when the character faces left and places it at the "ao" Pos centre
 * plus CongThemX(0.4) with VaCham(true). It then tweens 10 further along CongThemX at speed 8 and
 * calls Des on arrival. An allowed Player hit stops the tween, calls VaCham(false), Des, IO and
 * VangMau, and adds "bumdb" on the target.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class t30eof21srte : SkillParent
{
    protected override void Run()
    {
        DoRun();
    }

    void DoRun()
    {
        StartCoroutine(ProgramData());
    }

    IEnumerator ProgramData()
    {
        if (NhanVatDangQuayTrai())
        {
            FlipX();
        }

        var pos = LayViTriTrangBi("ao");
        pos.x += pos.width / 2;
        pos.x += CongThemX(0.4f);
        CapNhatViTriKiNangTheoTrangBi(pos);
        VaCham(true);
        pos.x += CongThemX(10);
        Move.XBySpeed(gameObject, pos.x, 8, Ease.Linear, () =>
        {
            // Skips Des if the object was destroyed before the tween finished.
            if (gameObject != null)
            {
                Des();
            }
        });
        // All the work happens before this first yield; the tween then runs without the coroutine.
        yield return 0;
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
