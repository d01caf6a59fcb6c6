/*
 * Runs a three-shot sequence: the skill stays hidden during a1, then is placed off the "ao" point
 * and shown. Each of three passes steps through a11, a12 and a13 and launches an "ht03_1" child
 * from the "lung" point toward one fixed target, destroying it on arrival. After the loop it adds
 * "ht03set". CamDiChuyen at the start is paired with DuocDiChuyen at the end.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class HT3AAAAAAAAAA : SkillParent
{
    protected override void Run()
    {
        runkn_a();
    }
    async void runkn_a()
    {
        Hide();
        CamDiChuyen();
        SetAction("a1");
        await Sleep(0.3f);
        Pos ppp = LayViTriTrangBi("ao");
        // Raised 2 units and pushed CongThemX(3) forward; the projectile target below is derived
        // from this shifted ppp.
        ppp.y += 2f;
        ppp.x+=CongThemX(3);
        CapNhatViTriKiNangTheoTrangBi(ppp);
        Show();
        PlaySoundThis("s4ht");
        // Each pass waits 0.1 + 0.1 + 0.3 = 0.5 s, so the loop takes about 1.5 s after the 0.3 s
        // opening wait.
        for (int i = 0; i < 3; i++) {
            SetAction("a11");
            await Sleep(0.1f); 
            SetAction("a12");
            await Sleep(0.1f); 
            SetAction("a13");
            // Every pass aims at the same point: ppp.x plus CongThemX(0.5), at ppp.y.
            Vector2 vec=new();
            vec.x=0;
            vec.x+=CongThemX(0.5f) + ppp.x;
                
            vec.y = ppp.y;
            
            // The start is the centre of the "lung" box plus CongThemX(1), read anew on each pass.
            Pos p=LayViTriTrangBi("lung");
            p.x+=p.width/2;
            p.y+=p.height/2;
            p.x+=CongThemX(1);
            SkillParent sp = Add("", "ht03_1", "hoatieu");
            sp.CapNhatViTriKiNangTheoTrangBi(p);
            
            // The projectile is removed with Des(-1) only in the move's completion callback.
            Move.PositionBySpeed(sp.gameObject, vec,5,Ease.Linear,()=>
            {
                sp.Des(-1);
            });
            await Sleep(0.3f); 
        }
        Add("", "ht03set", "hoatieu");
        SetAction("dungyen");
        DuocDiChuyen();
    }
    void OnCollisionEnter2D(Collision2D c) { 
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player")) { }
    }
    void OnCollisionExit2D(Collision2D c) {
        if (c.gameObject.CompareTag("Player")) { }
    }
    void OnCollisionStay2D(Collision2D c) {
        if (c.gameObject.CompareTag("Player")) { }
    }
}
