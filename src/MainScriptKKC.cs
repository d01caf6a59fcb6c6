/*
 * Plays a spinning sword attack. It adds kk3_duoichan, runs the a1, a4 and a7 poses, adds
 * kk3_kiemxoay, then spawns one or two whirlwind effects 0.2 s apart. Both held effects are
 * deleted together at the end, before the owner is reset.
 */
using UnityEngine;

public class MainScriptKKC : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {
        CamDiChuyen();

        var locxoay = Add("", "kk3_duoichan", "kiemsi");

        SetAction("a1");
        await Sleep(.4f);
        SetAction("a4");
        await Sleep(.2f);
        SetAction("a7");
        var giuongxoay = Add("", "kk3_kiemxoay", "kiemsi");
        // At Level 10 and up, the spinning effect's animator gets level 10 and two kk3_locxoay10
        // effects spawn; below that a single kk3_locxoay spawns.
        if (Level >= 10)
        {
            giuongxoay.State.SetInteger("level", 10);
        }

        sbyte n = 1;
        if (Level >= 10)
        {
            n = 2;
        }

        for (sbyte i = 0; i < n; ++i)
        {
            Add("", Level >= 10 ? "kk3_locxoay10" : "kk3_locxoay", "kiemsi");
            await Sleep(.2f);
        }

        // An extra 0.2 s keeps the held effects alive after the last spawn.
        await Sleep(.2f);
        locxoay.DeleteNow();
        giuongxoay.DeleteNow();
        SetAction("dungyen");
        DeleteNow();
        DuocDiChuyen();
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
