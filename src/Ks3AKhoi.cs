/*
 * Launches a hit area from the "quan" point and slides it 9 units toward the facing side at speed
 * 20. The first allowed Player contact is handled once: collision is turned off, the tween is
 * stopped, and "ksnhatchem" and randomly flagged "kpchem" effects are added for that player.
 * Parent is then destroyed. The slide's completion callback also destroys Parent, calls
 * DuocDiChuyen, resets to dungyen and destroys this object.
 */
using DG.Tweening;
using UnityEngine;

public class Ks3AKhoi : SkillParent
{
    protected override void Run()
    {
        Ks3aKhoi();
    }

    /// <summary>
    /// Set on the first hit so that later contacts during the same flight are ignored.
    /// </summary>
    bool __NO = false;
    async void Ks3aKhoi()
    {
        Pos t = LayViTriTrangBi("quan");
        t.x += t.width / 2;
        t.x += CongThemX(1.5f);

        // Net y is the quan y minus half its height plus 1.2; e.g. height 2 gives +0.2.
        t.y -= t.height / 2;
        t.y += 1.2f;
        CapNhatViTriKiNangTheoTrangBi(t);
        PlaySoundThis("zreffect");
        float add = 9;
        
        VaCham(true);
        // Facing right targets t.x + 9, otherwise t.x - 9.
        Move.XBySpeed(gameObject, t.x + (NhanVatDangQuayPhai() ? add : add * -1), 20, Ease.Linear, () =>
        {
            Parent.Des();
            DuocDiChuyen();
            SetAction("dungyen");
            Des();
        });


    }

    void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {

            string name = GetName(c);

            // __NO keeps hit handling to one player even if several touch at once.
            if (Allowed(name) && (__NO == false))
            {
                IO(name);
                VangMau(name);
                __NO = true;
                VaCham(false);
                StopTween();
                Add("", "ksnhatchem", "kiemsi",null, true,name);
                Parent.Des();
                SkillParent skilldame = Add(name, "kpchem", "kiemsi");
                // Rolls above 70 set chem2, rolls above 40 up to 70 set chem3, and lower rolls set
                // neither.
                int rdr = Rand(1, 100);
                if (rdr > 70)
                {
                    skilldame.State.SetBool("chem2", true);
                }
                else if (rdr > 40)
                {
                    skilldame.State.SetBool("chem3", true);
                }
               
                
                skilldame.CapNhatViTriKiNangTheoTrangBi(LayViTriTrangBi("ao",name));



            }

        }
    }
    void OnCollisionExit2D(Collision2D c)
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
