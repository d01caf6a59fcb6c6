/*
 * Fires a half-scale projectile from in front of the owner's "tay" slot, 10 units forward at speed
 * 15. On arrival it sets the animator's play flag rather than calling Des. Each Allowed
 * Player-tagged collision calls IO and VangMau and spawns xtbum2 at the target; the handler
 * neither stops nor removes the projectile.
 */
using UnityEngine;
using Script.Evtavel;

public class XaThuAo02 : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {

        float value = 0.5f;

        CapNhatScale(value, value);
        // Flipped with LatX(0) when NhanVatDangQuayTrai is true.
        if (NhanVatDangQuayTrai())
        {
            LatX(0);
        }
        var vitriao = LayViTriTrangBi("tay");
        vitriao.x += vitriao.width / 2;
        vitriao.x += CongThemX(0.8f);
        CapNhatViTriKiNangTheoTrangBi(vitriao);
        PlaySoundThis("s3xt");
        VaCham(true);
        await Move.AwaitXBySpeed(gameObject, vitriao.x + CongThemX(10), 15, DG.Tweening.Ease.Linear);
        State.SetBool("play", true);
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            var name = GetName(c);
            if (Allowed(name))
            {
                IO(name);
                VangMau(name);
                Add(name, "xtbum2", "xathu");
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
