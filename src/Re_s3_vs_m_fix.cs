/*
 * A hit area that turns collision on when it starts. On the first allowed Player contact it
 * applies VangMau and IO, adds the skill named by the serialized script and bundles near itself,
 * and then calls DeleteNow.
 */
using DG.Tweening;
using UnityEngine;
using DG.Tweening;


public class Re_s3_vs_m_fix : SkillParent
{
   /// <summary>
   /// Set in the inspector; both must be non-null for the follow-up skill to be added.
   /// </summary>
   [SerializeField]
   private string script,bundles;
    protected override void Run()
    {
        
       Kn1a();
       
    }
    async void Kn1a()
    {
       
        VaCham(true);
      
       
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
               if(script != null && bundles != null)
               {
                 SkillParent skill =  Add("",script, bundles,null,false);
                 // x is offset by Rand(-1,3) and y by Rand(-2f,2f) from this object's position.
                 skill.CapNhatViTriKiNangTheoVector2(new Vector2(transform.position.x+Rand(-1,3),transform.position.y+Rand(-2f,2f)));
               }
               // Runs after the spawn, so the spawn's position is read before this object goes.
               DeleteNow();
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
