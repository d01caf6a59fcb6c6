/*
 * Locks movement and fires up to five bursts of eight children keyed on GetID, each b1 or b2 at
 * random, alternating the a3 and a2 poses. Firing stops once ConSong fails. It then releases
 * movement and calls Des(-1). The private Des() pairs Des(-1) with DuocDiChuyen.
 */
using DG.Tweening;
using UnityEngine;

public class Vs3x01col333 : SkillParent
{
    protected override void Run()
    {

        Kn1a();

    }
    void Des()
    {
        Des(-1);
        DuocDiChuyen();
    }
    async void Kn1a()
    {
        CamDiChuyen();

        SetAction("a1");
        PlaySound("s2vs",LayViTriNhanVat());
        await Sleep(0.3f);

        string xctrz = "a2";
        // xctrz flips before each SetAction, so the first burst uses a3.
        for (int i = 0; i < 5; i++)
        {
            if(!ConSong())
            {
                break;
            }
            if (xctrz == "a2")
            {
                xctrz = "a3";
            }
            else
            {
                xctrz = "a2";
            }
            SetAction(xctrz);
            // a runs from 1 to 8, so each burst adds eight children 0.01 s apart.
            for (int a = 1; a < 9; a++)
            {


                if (!ConSong())
                {
                    // This break leaves only the inner loop; the outer ConSong check then ends the
                    // remaining bursts.
                    break;
                }
                Add(GetID(), Rand(1, 100) < 50 ? "b1" : "b2", "newvs1");
                

                await Sleep(0.01f);
                
            }
            await Sleep(0.1f);
        }
       


        SetAction("dungyen");
        DuocDiChuyen();

        Des(-1);
    }
    void OnCollisionEnter2D(Collision2D c)
    {
       
    }
    void OnCollisionExit2D(Collision2D c)
    {
        
    }
    void OnCollisionStay2D(Collision2D c)
    {
       
    }
}
