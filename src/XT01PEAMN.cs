/*
 * Fires a projectile from in front of the owner's "ao" slot that travels 20 units forward at speed
 * 30. A hit on an Allowed Player-tagged object calls StopTween, VaCham(false), VangMau and IO,
 * then Des, and spawns xtbum at the target.
 */
using UnityEngine;
using Script.Evtavel;

public class XT01PEAMN : SkillParent
{
    protected override void Run()
    {
        Play();
    }


    private async void Play()
    {
        var vitriao = LayViTriTrangBi("ao");
        vitriao.x += vitriao.width / 2;
        vitriao.x += CongThemX(0.3f);
        CapNhatViTriKiNangTheoTrangBi(vitriao);
        PlaySoundThis("s1xt");
        VaCham(true);
        // Because the move is awaited, Des runs only after the tween completes.
        await Move.AwaitXBySpeed(gameObject, vitriao.x + CongThemX(20), 30, DG.Tweening.Ease.Linear);
        Des();
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            var name = GetName(c);
            if (Allowed(name))
            {
                StopTween();
                VaCham(false);
                VangMau(name);
                IO(name);
                Des();
                Add(name, "xtbum", "xathu");
                PlaySoundThis("s2xt");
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
