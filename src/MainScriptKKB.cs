/*
 * Plays a dash attack as a coroutine. After an a1 wind-up it spawns level-dependent effects and
 * tweens the owner 7 units forward at speedz, flipping between a2 and a3 while moving. Either the
 * tween's completion callback or a CheckMapX hit sets _done. The coroutine polls _done each frame,
 * then spawns a closing kk_bumm, removes its effects and deletes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class MainScriptKKB : SkillParent
{
    /// <summary>
    /// Both the tween callbacks and the coroutine use this flag. Nothing resets it, so it serves a
    /// single dash per instance.
    /// </summary>
    private bool _done = false;
    [SerializeField] private float speedz = 100f;
    protected override void Run()
    {
        Play();
    }

    private IEnumerator StartLevel1()
    {
        CamDiChuyen();
        SetAction("a1");
        yield return new WaitForSeconds(0.3f);
        Add("", "kk_bumm", "kiemsi");
        // eff2 exists only below Level 10 and eff3 only from Level 5, so each can stay null and is
        // null-checked before deletion. For example, Level 7 gets kk2_chankhoi5 and kk2_vetchem.
        SkillParent eff2 = null;
        if (Level < 5)
        {
            eff2 = Add("", "kk2_chankhoi", "kiemsi");
        }
        else if (Level < 10)
        {
            eff2 = Add("", "kk2_chankhoi5", "kiemsi");
        }

        SkillParent eff3 = null;
        if (Level >= 5)
        {
            if (Level >= 10)
            {
                eff3 = Add("", "kk2_vetchem10", "kiemsi");
            }
            else
            {
                eff3 = Add("", "kk2_vetchem", "kiemsi");
            }
        }

        bool animDone = false;
        float timeU = 0f;
        var addAttack = Add("", "kk_2_lv1_attack", "kiemsi");
        Move.XBySpeed(From.gameObject, From.transform.position.x + CongThemX(7), speedz, DG.Tweening.Ease.Linear,
            () => { _done = true; }, () =>
            {
                timeU += Time.deltaTime;
                // Swaps the pose once at least 0.01 s has built up, so a2 and a3 alternate at
                // about the update rate.
                if (timeU >= 0.01f)
                {
                    SetAction(animDone ? "a2" : "a3");
                    animDone = !animDone;
                    timeU = 0;
                }

                // When CheckMapX is true, killing the owner's tweens ends the dash early, and
                // _done releases the wait loop below.
                if (CheckMapX())
                {
                    From.transform.DOKill();
                    _done = true;
                }
            });


        while (!_done)
        {
            yield return null;
        }

        Add("", "kk_bumm", "kiemsi");
        SetAction("dungyen");
        // The attack effect goes as soon as movement ends, while eff2 and eff3 stay another 0.2 s.
        addAttack.DeleteNow();
        yield return new WaitForSeconds(.2f);
        if (eff2 != null)
        {
            eff2.DeleteNow();
        }

        if (eff3 != null)
        {
            eff3.DeleteNow();
        }

        DeleteNow();
        DuocDiChuyen();
    }

    private async void Level2()
    {

    }
    private async void Level3()
    {

    }

    private async void Play()
    {
        StartCoroutine(StartLevel1());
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
