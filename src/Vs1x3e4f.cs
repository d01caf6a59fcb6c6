/*
 * A dash: From moves 5 units forward over 0.3 s, and OnUpdate keeps a squashed hit area in front
 * of it, switching at random between a2 and a3. If From.ColliderX is true during the dash, the
 * tween on From is killed, UpdateColliders runs and Act ends the skill. Otherwise Act runs when
 * the tween completes. Each Player name is hit once. The skill ends early with Done if ConSong
 * fails after the wind-up.
 */
using DG.Tweening;
using UnityEngine;

public class Vs1x3e4f : SkillParent
{
    protected override void Run()
    {

        Kn1a();

    }
    async void Kn1a()
    {
        Hide();
        // Squashed to 0.7 by 0.3.
        CapNhatScale(0.7f, 0.3f);
        if (!NhanVatDangQuayPhai())
        {
            LatX(0);
        }
       

        SetAction("a1");
        await Sleep(0.2f); 

        State.SetBool("play", true);
       

        SetAction("a2");
        
        // Checked after the 0.2 s wind-up; on failure Done runs and no dash starts.
        if(!ConSong())
        {
            
            Done();
            return;
        }
        
        Vector2 vectok = LayViTriNhanVat();
        
         

        // Target is the player's x plus 5 facing right or minus 5 facing left; OnUpdate is passed
        // as the tween's update callback.
        await Move.AwaitX(From.gameObject,vectok.x+ 5*(NhanVatDangQuayPhai() ? 1 : -1 ), 0.3f, Ease.Linear,()=>
        {
            Act();
        },OnUpdate);


    }

    /// <summary>
    /// Shared ending for both the collider stop and normal completion.
    /// </summary>
    void Act()
    {

       
       
        SetAction("dungyen");
        Done();

    }

    void OnUpdate()
    {
        
        
        // Killing the tween on From stops the dash, so Act runs here instead of from the
        // completion callback.
        if(From.ColliderX())
        {
            From.gameObject.transform.DOKill();
            UpdateColliders();
            Act();
            return;
        }

        SetXChoNhanVat(LayViTriNhanVat().x);
       
       
        Pos p = LayViTriTrangBi("ao");
        Pos t = LayViTriVaKichThuocKyNang();
        // x = ao x + half ao width + half skill width - 0.5 × scale x, plus 0.3 facing left; e.g.
        // 1 + 1 + 0.5 - 0.35 = 2.15 for ao x 1, width 2, skill width 1 and scale 0.7.
        p.x += p.width / 2;
        p.x += t.width / 2;
        p.x += LayScaleX() * 0.5f * -1;
        if (Rand(1, 100) < 50)
        {
            SetAction("a3");
        }
        else
        {
            SetAction("a2");
        }
        if (NhanVatDangQuayTrai())
        {
            p.x+=0.3f;
        }
        
        CapNhatViTriKiNangTheoTrangBi(p);
        VaCham(true);
       
        Show();


    }

    void OnCollisionEnter2D(Collision2D c)
    {



        if (c.gameObject.CompareTag("Player"))
        {

            string name = c.gameObject.name;
            if (Allowed(name))
            {
                // CheckHasListAndAdd lets each name be hit once per dash.
                if (CheckHasListAndAdd(name))
                {

                    VangMau(c.gameObject.name);
                    IO(c.gameObject.name);


                }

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
