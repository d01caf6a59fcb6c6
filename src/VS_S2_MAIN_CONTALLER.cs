/*
 * A dash and shot. The player is placed CongThemX(8) behind its current x and moved back over 0.35
 * s. A bullet child keyed on GetID is then added according to the Level tier, after which movement
 * is released and this object is deleted.
 */
using DG.Tweening;
using UnityEngine;
using DG.Tweening;


public class VS_S2_MAIN_CONTALLER : SkillParent
{
    protected override void Run()
    {
        
       INNR();
       
    }
    async void INNR()
    {
        CamDiChuyen();
       SetAction("a1");
       await Delay(0.2f);
       SetAction("a6");
       Vector2 vc2= LayViTriNhanVat();
        // Moving back to vc2.x is awaited, so a7 and the bullet start only on arrival.
        CapNhatViTriNhanVat(new Vector2(vc2.x-CongThemX(8),vc2.y));
        await Move.AwaitX(From.gameObject,vc2.x,0.35f,Ease.OutFlash);
        
       SetAction("a7");
       // Tiers: below 5 adds vs_2_bullet, 5 to 9 adds vs_2_bullet_5, each with a 0.2 s wait. 10 or
       // more adds vs_2_lv10, flips it with LatX(-1) when not facing right and waits 0.4 s.
       if(Level<5)
       {
         Add(GetID(),"vs_2_bullet","newvs1");
        await Delay(0.2f);
       }else if(Level<10)
       {
         Add(GetID(),"vs_2_bullet_5","newvs1");
        await Delay(0.2f);
       }else
       {
       SkillParent spr=Add(GetID(),"vs_2_lv10","newvs1");
        if(!NhanVatDangQuayPhai())
        {
           spr.LatX(-1); 
        }
       await Delay(0.4f);
       }
       
      
       SetAction("dungyen");
       DuocDiChuyen();
       // Runs after DuocDiChuyen, so the release happens before this object is deleted.
       DeleteNow();
    }

  

    void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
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
