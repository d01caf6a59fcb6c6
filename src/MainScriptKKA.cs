/*
 * Plays a slash attack chosen by Level: PlayLevel1 below 5 and PlayLevel5 from 5 up; Play never
 * calls PlayLevel10. Each variant alternates the a2 and a3 poses around an effect spawn, then sets
 * "dungyen", calls DuocDiChuyen and deletes itself.
 */
using UnityEngine;

public class MainScriptKKA : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void PlayLevel1()
    {

        // v1 fixes the first pose, and the opposite pose follows. v1 = 30 gives a2 then a3, and v1
        // = 70 gives a3 then a2. v1 = 50 gives a3 twice, because neither test holds.
        sbyte v1 = (sbyte)Rand(1, 100);
        CamDiChuyen();

        SetAction(v1 < 50 ? "a2" : "a3");

        // About 30 percent of casts use skill_lv1_a and the rest use skill_lv1_b.
        Add("", Rand(1, 100) < 30 ? "skill_lv1_a" : "skill_lv1_b", "kiemsi");

        await Sleep(.1f);

        SetAction(v1 > 50 ? "a2" : "a3");

        await Sleep(.1f);

        SetAction("dungyen");

        DuocDiChuyen();

        DeleteNow();
    }

    private async void PlayLevel5()
    {
        sbyte v1 = (sbyte)Rand(1, 100);
        CamDiChuyen();

        SetAction(v1 < 50 ? "a2" : "a3");

        Add("", "kk_skilllv5", "kiemsi");

        // Four 0.05 s steps alternate a2, a3, a2, a3, so the swing lasts about 0.2 s after
        // kk_skilllv5 is added.
        for (sbyte i = 0; i < 4; ++i)
        {
            SetAction(i % 2 == 0 ? "a2" : "a3");
            await Sleep(.05f);
        }

        SetAction("dungyen");

        DuocDiChuyen();

        DeleteNow();

    }
    private async void PlayLevel10()
    {
        DeleteNow();
    }

    private async void Play()
    {
        if (Level < 5)
        {
            PlayLevel1();
        }
        else if (Level < 10)
        {
            PlayLevel5();
        }
        else
        {
            PlayLevel5();
        }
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
