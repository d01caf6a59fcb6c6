/*
 * Plays a1, a6 and a7 at 0.3 s steps, then adds five vs3_a1 children in a row ahead of the ao
 * centre, 0.01 s apart. It destroys itself one second later. Its own collision only reports names
 * to Collider.
 */
using DG.Tweening;
using UnityEngine;

public class Vs3AttackDameInToMap : SkillParent
{
    protected override void Run()
    {
        kn1();
    }
    async void kn1()
    {
        SetAction("a1");
        await Sleep(0.3f);
        SetAction("a6");
        await Sleep(0.3f);
        SetAction("a7");
        for(int i = 0; i < 5; i++)
        {
            SkillParent skl = Add("","vs3_a1", "vosi", null, true);
            Pos pb = LayViTriTrangBi("ao");
            pb.x += pb.width / 2;
            // i from 0 to 4 gives offsets CongThemX(0.8) up to CongThemX(4.0), each 0.1 above the
            // ao y.
            pb.x += CongThemX(0.8f * (i + 1));
            pb.y += 0.1f;
            skl.CapNhatViTriKiNangTheoTrangBi(pb);
            await Sleep(0.01f);
        }
        await Sleep(1);

        Des();
   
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
