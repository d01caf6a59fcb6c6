/*
 * Plays a hidden wind-up of a1, a4 and a5 at 0.2 s steps, calling Die at each step. The skill is
 * then shown, flipped with LatX(0) when NhanVatDangQuayTrai is true, collision is turned on, and
 * it slides along x at speed 20 to CongThemX(10) past its start. Done runs when the slide ends.
 * Allowed Player contacts get VangMau, IO and a randomly flagged "kpchem" effect.
 */
using DG.Tweening;
using UnityEngine;

public class Ks02xSp : SkillParent
{
    protected override void Run()
    {
        kn1();
    }

    async void kn1()
    {
        // Stays hidden through the wind-up and is shown only after any flip and before collision
        // is turned on.
        Hide();
        Pos t = LayViTriTrangBi("ao");
        t.x += t.width / 2;
        t.x += CongThemX(0.8f);
        
        CapNhatViTriKiNangTheoTrangBi(t);

        CamDiChuyen();

        PlaySoundThis("zoro2");

        SetAction("a1");
        Die();
        await Sleep(0.2f);
        SetAction("a4");
        Die();
        await Sleep(0.2f);
        SetAction("a5");
        Die();
        await Sleep(0.2f);
        Die();
        if (NhanVatDangQuayTrai())
        {
            LatX(0);
        }
        Show();
        VaCham(true);
        SetAction("a2");
        PlaySoundThis("zreffect");
        // Target x is t.x plus CongThemX(10), and Done is called from the completion callback.
        Move.XBySpeed(gameObject, t.x + CongThemX(10), 20, Ease.Linear, () =>
        {
            Done();
        }); 
        
        // The slide is not awaited: after 0.2 s the pose resets and DuocDiChuyen runs wherever the
        // slide has reached.
        await Sleep(0.2f); 

        SetAction("dungyen");
        DuocDiChuyen();
        
        

    }

    void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {

            string name = c.gameObject.name;
            if (Allowed(name))
            {
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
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
                

                // The effect is placed at the hit player's ao position.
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
