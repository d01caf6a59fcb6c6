/*
 * Three times, 0.2 s apart, adds "tenlua" from "mob" under a new GetID() and calls DongDat(0.1,
 * 0.1), then deletes itself.
 */
using DG.Tweening;
using UnityEngine;

public class BearlyMob : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        for(var i =0;i<3;i++)
        {
            Add(GetID(), "tenlua", "mob");
            DongDat(0.1f, 0.1f);
            await Sleep(0.2f);
        }

        DeleteNow();
    }
  
}
