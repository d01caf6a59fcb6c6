using UnityEngine;
using Script.Evtavel;

/// <summary>
/// Fires a projectile that bursts into fireworks. Play runs a hidden a1 and a13 wind-up, then shows
/// the effect in front of the owner's "ao" slot. It starts a 10-unit move at speed 15 without
/// awaiting it, so the a14 pose and reset run while the projectile flies. On arrival the projectile
/// switches to half scale and sets play. A hit on an Allowed Player-tagged object calls
/// VaCham(false), StopTween, IO and VangMau and applies the same burst look. It then spawns phaohoa
/// effects whose count and spread grow with Level.
/// </summary>
public class Xt3x13WAE : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {
        PlaySound("s4xt", LayViTriNhanVat());
        CamDiChuyen();
        Hide();
        SetAction("a1");
        await Sleep(.3f);
        SetAction("a13");
        await Sleep(.2f);
        Show();

        if (NhanVatDangQuayTrai())
        {
            LatX(0);
        }

        var vitriao = LayViTriTrangBi("ao");
        // Adds the full slot width rather than half, then 0.3 more forward through CongThemX.
        vitriao.x += vitriao.width;
        vitriao.x += CongThemX(0.3f);
        CapNhatViTriKiNangTheoTrangBi(vitriao);
        PlaySound("s3xt", LayViTriNhanVat());
        VaCham(true);
        Move.AwaitXBySpeed(gameObject, vitriao.x + CongThemX(10), 15, DG.Tweening.Ease.Linear, () =>
        {
            CapNhatScale(0.5f, 0.5f);
            State.SetBool("play", true);
        });
        SetAction("a14");
        await Sleep(.2f);
        SetAction("dungyen");

        DuocDiChuyen();
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            var name = GetName(c);
            if (Allowed(name))
            {
                VaCham(false);
                StopTween();
                IO(name);
                VangMau(name);
                State.SetBool("play", true);
                CapNhatScale(0.5f, 0.5f);
                // Below Level 5, exactly three fireworks spawn within 2 units left or right and up
                // to 3 units above the effect.
                if (Level < 5)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        Pos p = LayViTriVaKichThuocKyNang();
                        p.y += Rand(0f, 3f);
                        p.x += Rand(-2f, 2f);

                        var bum = Add("", "phaohoa", "xathu");
                        bum.CapNhatViTriKiNangTheoTrangBi(p);

                        // An index of 1 keeps the default animation; 2 and up set a bool such as
                        // "phaohoa3".
                        var index = Rand(1, 5);
                        if (index>1)
                        {
                            string actionindex = "phaohoa" + index;
                            bum.State.SetBool(actionindex, true);
                        }
                    }
                }

                // From Level 10 this burst runs and so does the Level 5 burst below, because the
                // tests are not exclusive. For example, Level 12 spawns both sets.
                if (Level >= 10)
                {
                    // Rand(100, 150) is drawn again on every check of the condition, so the count
                    // is not fixed when the loop starts.
                    for (int i = 0; i < Rand(100, 150); i++)
                    {
                        Pos p = LayViTriVaKichThuocKyNang();
                        p.y += Rand(0f, 12f);
                        p.x += Rand(-8f, 8f);

                        var bum = Add("", "phaohoa", "xathu");
                        bum.CapNhatViTriKiNangTheoTrangBi(p);

                        var index = Rand(1, 5);
                        if (index > 1)
                        {
                            string actionindex = "phaohoa" + index;
                            bum.State.SetBool(actionindex, true);
                        }
                    }
                }

                if (Level >= 5)
                {
                    // Spawns a medium burst within 4 units sideways and up to 8 above. As in the
                    // loop above, the limit is redrawn on each check.
                    for (int i = 0; i < Rand(10, 15); i++)
                    {
                        Pos p = LayViTriVaKichThuocKyNang();
                        p.y += Rand(0f, 8f);
                        p.x += Rand(-4f, 4f);

                        var bum = Add("", "phaohoa", "xathu");
                        bum.CapNhatViTriKiNangTheoTrangBi(p);

                        var index = Rand(1, 5);
                        if (index > 1)
                        {
                            string actionindex = "phaohoa" + index;
                            bum.State.SetBool(actionindex, true);
                        }
                    }
                }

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
