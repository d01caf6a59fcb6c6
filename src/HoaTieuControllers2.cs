/*
 * Plays a multi-shot attack whose bullet name, shot count and per-shot ring effect all scale with
 * Level. Play runs the a1 and a14 wind-up, then loops n shots. Each shot is an a12 pose, a bullet
 * spawn and a random a11 or a13 pose. It then sets "dungyen", calls DuocDiChuyen and deletes
 * itself. PlaySingleShot is a one-bullet variant that Run does not call. Player-tagged collisions
 * pass Allowed before VangMau and IO.
 */
using UnityEngine;
using Script.Evtavel;

public class HoaTieuControllers2 : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void PlaySingleShot()
    {
        CamDiChuyen();
        SetAction("a1");
        await Sleep(.3f);
        SetAction("a14");
        await Sleep(.2f);


        SetAction("a12");
        await Sleep(.1f);
        Add("", "mht2_lv5", "hoatieu");

        SetAction(Rand(1, 100) < 50 ? "a11" : "a13");
        await Sleep(.2f);
        SetAction("dungyen");
        DuocDiChuyen();
        DeleteNow();


    }

    private async void Play()
    {
        CamDiChuyen();


        SetAction("a1");
        // The ht_2_hetlen effect is added only for Level 5 to 9.
        if (Level >= 5 && Level < 10)
        {
            Add("", "ht_2_hetlen", "hoatieu");
        }
        await Sleep(.3f);
        SetAction("a14");
        await Sleep(.2f);

        var bullet2 = new[] { "mht2_lv1", "mht2_lv5", "mht2_lv10" };
        sbyte k = 0;

        if (Level >= 10)
        {
            k = 2;
        }
        else if (Level >= 5)
        {
            k = 1;
        }

        // Level 10 and up fires 3 shots, 5 to 9 fires 2 and lower fires 1. Combined with k, Level
        // 12 fires three mht2_lv10 bullets, each preceded by an m_ht_2_vong10 effect.
        sbyte n = 1;
        if (Level >= 10)
        {
            n = 3;
        }
        else if (Level >= 5)
        {
            n = 2;

        }

        for (var i = 0; i < n; i++)
        {
            if (Level >= 10)
            {
                Add("", "m_ht_2_vong10", "hoatieu");
            }
            else if (Level >= 5)
            {
                Add("", "ht_2_vong", "hoatieu");
            }
            SetAction("a12");
            await Sleep(.1f);
            Add("", bullet2[k], "hoatieu");

            SetAction(Rand(1, 100) < 50 ? "a11" : "a13");
            await Sleep(.2f);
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
