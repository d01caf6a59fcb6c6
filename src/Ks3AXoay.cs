/*
 * Sounds zrhet from From and plays a hidden wind-up of a1, a4 and a5 at 0.2 s steps after
 * CamDiChuyen. It then shows a7 at the "ao" point and adds two children: "ks_khoi_boc" at the
 * "quan" point, flipped when facing right, and "kslocxoay". Its collision handler only reports
 * names to Collider.
 */
using UnityEngine;
using DG.Tweening;

public class Ks3AXoay : SkillParent
{
    protected override void Run()
    {
        kn1();
    }

    async void kn1()
    {
        CamDiChuyen();
        Hide();

        PlaySound("zrhet",From.gameObject);
        SetAction("a1");
        await Sleep(0.2f); 
        SetAction("a4");
        await Sleep(0.2f); 
        SetAction("a5");
        await Sleep(0.2f); 
        Show();
        SetAction("a7");

        Pos t = LayViTriTrangBi("ao");

        t.x += CongThemX(0.8f);
        t.x += t.width / 2;
        CapNhatViTriKiNangTheoTrangBi(t);




        // Subtracts CongThemX(2.5) from the quan centre, while the ao point above adds
        // CongThemX(0.8).
        Pos p = LayViTriTrangBi("quan");
        p.x += p.width / 2;
        
        p.x -= CongThemX(2.5f);

        SkillParent sp = Add("", "ks_khoi_boc", "kiemsi", null, true);
        sp.CapNhatViTriKiNangTheoTrangBi(p);
        // FlipX is called only when NhanVatDangQuayPhai is true.
        if (NhanVatDangQuayPhai())
        {
            sp.FlipX();
        }
        Add("", "kslocxoay", "kiemsi");
        
       
    }
    void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {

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
