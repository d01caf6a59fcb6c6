/*
 * Plays a lightning attack. It adds ht_3_duoichan at Level 5 and up, and also ht3_vongset at Level
 * 10 and up. It then runs the a1, a16 and a14 poses, spawns ht_3_tia_xet during the a12 pose, and
 * resets the owner before deleting itself. Player-tagged collisions pass Allowed before VangMau
 * and IO.
 */
using UnityEngine;
using Script.Evtavel;

public class HoaTieuControllers3 : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {
        CamDiChuyen();
        SetAction("a1");

        if (Level >= 5)
        {
            Add("", "ht_3_duoichan", "hoatieu");
        }

        if (Level>=10)
        {
            Add("", "ht3_vongset", "hoatieu");
        }


        // n is fixed at 1, so the loop spawns exactly one ht_3_tia_xet, with 0.1 s before and
        // after it.
        sbyte n = 1;
        await Sleep(.3f);
        SetAction("a16");
        await Sleep(.2f);
        SetAction("a14");
        await Sleep(.2f);

        for (sbyte i = 0; i < n; ++i)
        {
            SetAction("a12");
            await Sleep(.1f);
            Add("", "ht_3_tia_xet", "hoatieu");
            await Sleep(.1f);
        }

        SetAction("dungyen");
        DuocDiChuyen();
        DeleteNow();


    }

  

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            var name = c.gameObject.name;
            if (Allowed(name))
            {
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
            }
        }
    }

    private void OnCollisionExit2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {

        }
    }

    private void OnCollisionStay2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }
}
