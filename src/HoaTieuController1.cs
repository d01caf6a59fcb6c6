/*
 * Plays one attack. It picks a bullet effect by Level and spawns it after a short a12 pose, then
 * sets "dungyen", calls DuocDiChuyen and deletes itself. Player-tagged collisions call VangMau and
 * IO only for names that Allowed accepts.
 */
using UnityEngine;
using Script.Evtavel;

public class HoaTieuController1 : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {
        CamDiChuyen();

        var bullet = new[] { "ht1c_bullet_lv1", "ht1c_bullet_lv5", "ht1c_bullet_lv10" };
        sbyte k = 0;

        // Level picks the index. Level 10 and up uses k = 2 and adds an extra htprv_lv10 effect; 5
        // to 9 uses k = 1; lower keeps k = 0. For example, Level 7 spawns "ht1c_bullet_lv5".
        if (Level >= 10)
        {
            k = 2;
            Add("", "htprv_lv10", "hoatieu");
        }
        else if (Level >= 5)
        {
            k = 1;
        }

        SetAction("a12");
        await Sleep(.1f);
        Add("", bullet[k], "hoatieu");

        // Rand(1, 100) below 50 picks a11 and anything else picks a13, so the follow-through pose
        // is random.
        SetAction(Rand(1, 100) < 50 ? "a11" : "a13");
        await Sleep(.2f);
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
