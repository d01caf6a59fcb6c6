/*
 * Drops three "bang_2_c" shards from 13 above the character to 1.5 above GetYDat and calls Call(1)
 * on each one as it lands. Afterwards it sets DungYen and deletes itself.
 */
using System;
using UnityEngine;

public class cold3 : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
        CamDiChuyen();
        SetAction(Action.ChuanBi);
        Add(GetID(), "bangpre", Type.TaQ, null, true);
        await Sleep(0.3f);
        SetAction(Action.TanCong5);
        Vector2 playr = LayViTriNhanVat();
        playr.y += 13;
        float getY = GetYDat() + 1.5f;
        for (byte i = 0; i < 3; i++)
        {
            var skill = Add(GetID(), "bang_2_c", Type.TaQ);
            var p = skill.gameObject.transform.position;
            p.x = playr.x;
            if (i == 2)
            {
                p.x += 0;
            }
            else if (i == 0)
            {
                // Shard 0 starts 3 units right of the character, shard 1 starts 3 units left, and
                // shard 2 starts directly above.
                p.x += 3;
            }
            else if (i == 1)
            {
                p.x -= 3;
            }

            p.y = playr.y;
            skill.gameObject.transform.position = p;
            if (i == 2)
            {
                // Only the middle shard waits 0.3 seconds, so it starts falling after the other
                // two and after the TanCong4 pose.
                await Sleep(0.3f);
                SetAction(Action.TanCong4);
            }

            Move.YBySpeed(skill.gameObject, getY, 10, DG.Tweening.Ease.InCubic, () =>
            {
                // The null check skips Call when the shard's object was destroyed before landing.
                if (skill.gameObject != null)
                {
                    skill.Call(1);
                }
            });
        }

        await Sleep(0.2f);
        SetAction(Action.DungYen);
        DuocDiChuyen();
        DeleteNow();
    }
}
