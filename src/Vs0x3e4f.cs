/*
 * Plays one of two random swing pairs while hidden with collision off. The skill is then shown
 * beside the "ao" point with collision on, and at Level 10 or more a routeVong child is added.
 * Movement is locked for the 0.3 s wind-up plus 0.2 s. Every allowed Player contact gets VangMau
 * and IO, with no Collider call and no per-name list.
 */
using DG.Tweening;
using UnityEngine;
using DG.Tweening;


public class Vs0x3e4f : SkillParent
{
    protected override void Run()
    {
        
       Kn1a();
       
    }
    async void Kn1a()
    {
        Hide();
         // Flips with LatX(0) when NhanVatDangQuayPhai is true.
         if (NhanVatDangQuayPhai())
       {
            LatX(0);  
       }
        // Collision is off during the wind-up, so nothing is hit before the skill is placed.
        VaCham(false);
        
        CamDiChuyen();
        // Rolls below 50 play a13 then a11; all other rolls play a2 then a3.
        if (Rand(1,100)<50)
        {
            SetAction("a13");
            await Sleep(0.3f);
            SetAction("a11");
        }else
        {
              SetAction("a2");
            await Sleep(0.3f);
            SetAction("a3");
        }State.SetBool("play",true);
        Show();
       Pos t = LayViTriTrangBi("ao");
       t.x += t.width / 2;
        t.x += CongThemX(0.5f);
        if (Level >= 10)
        {
           Add("","routeVong","newvs1");
            
        }
        CapNhatViTriKiNangTheoTrangBi(t);
        PlaySoundThis("s1vs");
        // Collision is turned on only after the position is updated.
        VaCham(true);
        
        await Sleep(0.2f); 
        SetAction("dungyen");
        DuocDiChuyen();
        
       
    }

    void OnCollisionEnter2D(Collision2D c)
    {
      
      
      
        if (c.gameObject.CompareTag("Player"))
        {
           
            string name = c.gameObject.name;
            if(Allowed(name))
            {
               
               
               VangMau(c.gameObject.name);
               IO(c.gameObject.name);
               
               
             
            
            }
        }
    }
    void OnCollisionExit2D(Collision2D c)
    {
       
       
    }
    void OnCollisionStay2D(Collision2D c)
    {
     
    }
}
