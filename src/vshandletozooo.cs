/*
 * Run starts Kn1a, which does no work. The only behaviour is in OnCollisionEnter2D, which passes
 * each touching object's name to Collider, whatever its tag.
 */
using DG.Tweening;
using UnityEngine;
using DG.Tweening;


public class vshandletozooo : SkillParent
{
    protected override void Run()
    {
        
       Kn1a();
       
    }
    async void Kn1a()
    {
       

      
        


         
      
       
    }
    void OnCollisionEnter2D(Collision2D c)
    {
        // Called before the tag check, so every contact is reported, not only Player contacts.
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
