/*
 * Plays a shooting attack in two forms chosen by Level. Below 5, an async sequence spawns
 * xt_2_lv1. From 5, a coroutine shows xt_2_lv5_lua for 0.3 s and then spawns xt_2_lv5_bullet. Both
 * use the a1, a13 and a14 poses and end by setting "dungyen", calling DuocDiChuyen and deleting
 * this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Script.Evtavel;

public class MainXaThuLevel3 : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void PlayLevel1()
    {
        CamDiChuyen();
        SetAction("a1");
        await Sleep(.3f);
        SetAction("a13");
        await Sleep(.2f);
        SetAction("a14");
        Add("", "xt_2_lv1", "xathu");
        await Sleep(.2f);
        SetAction("dungyen");
        DuocDiChuyen();
        DeleteNow();
    }

    private IEnumerator PlayLevel5()
    {
        // Waits one frame before any pose or effect work starts.
        yield return null;
        CamDiChuyen();
        SetAction("a1");
        yield return new WaitForSeconds(.3f);
        SetAction("a13");
        var hutNao = Add("", "xt_2_lv5_lua", "xathu");
        yield return new WaitForSeconds(.3f);
        hutNao.DeleteNow();
        SetAction("a14");
        var bullet = Add("", "xt_2_lv5_bullet", "xathu");
        // From Level 10 the bullet's animator is given level 10; Levels 5 to 9 keep its default.
        if (Level >= 10)
        {
            bullet.State.SetInteger("level", 10);
        }
        yield return new WaitForSeconds(.2f);
        SetAction("dungyen");
        DuocDiChuyen();
        DeleteNow();
    }

    private async void Play()
    {
        // The two tests are complementary, so exactly one variant runs for any Level.
        if (Level < 5)
        {
            PlayLevel1();
        }

        if (Level >= 5)
        {
            StartCoroutine(PlayLevel5());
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
