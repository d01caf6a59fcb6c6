/*
 * A projectile scaled to 1.5 that starts beside the "ao" point with a random y jitter, slides 2 to
 * 3 units forward over 0.2 s, then destroys itself. On contact, CheckHasListAndAdd limits each
 * Player name to one hit. That player gets CamDiChuyen, VangMau and IO, and the projectile turns
 * collision off and destroys itself. OnCollisionExit2D calls DuocDiChuyen for allowed names.
 */
using DG.Tweening;
using UnityEngine;
using DG.Tweening;


public class Vs0x0102Bu333 : SkillParent
{
    protected override void Run()
    {
        CapNhatScale(1.5f,1.5f);
       Kn1a();
       
    }
    async void Kn1a()
    {
        
      // Flips with LatX(0) when NhanVatDangQuayPhai is false.
      if (!NhanVatDangQuayPhai())
       {
            LatX(0);  
       }
       
       Pos t = LayViTriTrangBi("ao");
       Pos p = LayViTriVaKichThuocKyNang();

        t.x += t.width / 2;
        t.x += CongThemX(0.5f);
        // Random vertical jitter between -0.5 and 0.5.
        t.y+=Rand(-0.5f,0.5f);
       

        CapNhatViTriKiNangTheoTrangBi(t);
        VaCham(true);
         // e.g. yz 0.4 gives t.x + 2.4 facing right or t.x - 2.4 facing left.
         float yz= Rand(0f,1f);
       await Move.AwaitX(gameObject,t.x + (2f+yz)* (NhanVatDangQuayPhai()?1:-1),0.2f,Ease.OutSine);
       
       Des();
       
    }

    void OnCollisionEnter2D(Collision2D c)
    {
      
      
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
           
            string name = c.gameObject.name;
            // Allowed is checked first, so names that fail it are never added to the list.
            if(Allowed(name)&&CheckHasListAndAdd(name))
            {
               
               CamDiChuyen(name);
               VangMau(c.gameObject.name);
               IO(c.gameObject.name);
               
                VaCham(false);
               
                Des();
            
            }
        }
    }
    void OnCollisionExit2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
            string name = c.gameObject.name;
            if(Allowed(name))
            {
      DuocDiChuyen(name);
            }
                
        }
       
    }
    void OnCollisionStay2D(Collision2D c)
    {
     
    }
}
