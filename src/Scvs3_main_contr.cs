/*
 * Fires five volleys of three bullets each from beside the "ao" point, alternating the a3 and a2
 * poses. Level chooses the variant through rds: below 5 uses index 0 of bundleS and scriptS. At 5
 * or more it uses index 1, adds "vs_3_khoi" and calls DongDat for each bullet. Each bullet slides
 * at speed 30 to CongThemX(8) past the start, then adds its scriptS impact near where it stopped
 * and deletes itself. Movement is released after the last volley.
 */
using DG.Tweening;
using UnityEngine;
using DG.Tweening;


public class Scvs3_main_contr : SkillParent
{
    protected override void Run()
    {
        
       Scvs3();
       
    }
    async void Scvs3()
    {
       // Parallel arrays indexed by the same rds, so a bullet and its impact always come from the
       // same tier.
       string[] bundleS=new string[]{"vs_3_bullets","vs_3_bullets_2"};
       string[]  scriptS=new string[]{"vs3mm_1","vs_3_e_lv5"};
       sbyte rds=0;
       if(Level>=5)
       {
        rds=1;
       }
        // Computed once, so every bullet starts from the cast-time position.
        Pos p=LayViTriTrangBi("ao");
        p.x+=p.width/2;
        p.x+=CongThemX(0.3f);
        SetAction("a1");
        CamDiChuyen();
        if(Level>=5)
        {
            
          Add("","vs_3_khoi","newvs1");  
            
        }
       await Delay(0.3f);
       // __l starts false, so the poses run a3, a2, a3, a2, a3.
       bool __l=false;
       for(int o=0;o<5;o++)
        {

           if(__l)
           {
             SetAction("a2"); 
             __l=false;
           }else
           {
             SetAction("a3");   
            __l=true;
           }
            
            // Nothing is awaited inside, so each volley's three bullets are added in the same
            // frame, 15 bullets in all.
            for(int i=0; i<3;i++)
            {
                if(Level>=5)
                {
                    DongDat(0.5f,0.2f);
                }
            Add("","vs_3_buffADd","newvs1");
             SkillParent s= Add("",bundleS[rds],"newvs1");
             s.CapNhatViTriKiNangTheoTrangBi(p);
             // s is declared inside the loop, so each callback reads and deletes its own bullet.
             Move.XBySpeed(s.gameObject,p.x+CongThemX(8),30,Ease.Linear,()=>{
                Add("",scriptS[rds],"newvs1",null,false).CapNhatViTriKiNangTheoVector2(new Vector2(s.gameObject.transform.position.x+Rand(-1,3),s.gameObject.transform.position.y+Rand(-2f,2f)));
              s.DeleteNow();
             });
             
            }
           // 0.1 s between volleys, about 0.8 s in total with the 0.3 s opening delay.
           await Delay(0.1f);
        }
     SetAction("dungyen");
     DuocDiChuyen();
       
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
