/*
 * Adds 20 vs_level10_up children at the ao point and moves each over 0.35 s to a point on a circle
 * around it of radius innarReg + add, which is 2 for both axes. Each child is inactive until the
 * second callback passed to Move.Position activates it. DongDat runs once per child. This object
 * is deleted from the completion callback of the last index.
 */
using DG.Tweening;
using UnityEngine;


public class Vs_quay_vong_defaulkt : SkillParent
{
    protected override void Run()
    {
        
       Kn1a();
       
    }
    async void Kn1a()
    {

        
        Pos p = LayViTriTrangBi("ao");
        sbyte numSkill=20;
        float innarReg = 1,
        outsRep=1,
        add = 1;
        p.x += p.width / 2;
        p.x+=CongThemX(1);
        
       

                for(sbyte i=0;i<numSkill;i++)
                {
                    SkillParent skl =Add("","vs_level10_up","newvs1",null,true);
                    skl.CapNhatViTriKiNangTheoTrangBi(p);
                    // Dividing by numSkill - 1 puts i = 0 and i = 19 at 0 and 2π, the same point;
                    // e.g. i = 5 gives 5/19 × 2π ≈ 1.65 rad.
                    double angle= (i/(numSkill-1f))*System.Math.PI*2d;
                   // C# for-loop variables are shared by every closure, so a keeps this
                   // iteration's index for the callback.
                   sbyte a=i;
                 
                        skl.gameObject.SetActive(false);
                         DongDat(time: 0.5f, value: 0.2f);
                        Move.Position(skl.gameObject,new Vector2(p.x+(innarReg+add)*Mathf.Cos((float)angle), p.y+(outsRep+add)*Mathf.Sin((float)angle)),0.35f,Ease.InBounce,async ()=>{
                      
                 
                // Only index 19 calls DeleteNow.
                if(a==numSkill-1)
                {
                   
                    DeleteNow();
                }

            },()=>{
                   
                  skl.gameObject.SetActive(true);
            });
                }
       
       
        
       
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
