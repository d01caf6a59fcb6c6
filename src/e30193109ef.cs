/*
 * Calls CamDiChuyen and sets the "hp" entry of From.My.info.chiso to 0. It shakes From by 0.3 on x
 * for 0.2 s, then calls DuocDiChuyen, deactivates From's game object and calls Des.
 */
using DG.Tweening;
using UnityEngine;

public class e30193109ef : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        CamDiChuyen();
        var inx = 0.2f;
        From.My.info.chiso["hp"] = 0;
        SetAction("dungyen");
        From.transform.DOShakePosition(inx, new Vector3(0.3f, 0, 0));
        await Sleep(inx);
        DuocDiChuyen();
        From.gameObject.SetActive(false);
        Des();
    }
}
