/*
 * Caches its SpriteRenderer on Awake; Call, whatever its argument, awaits a linear fade of that
 * renderer and then calls Des.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ThuyenDataMoveSea : SkillParent
{
    private SpriteRenderer _t;

    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
       
    }

    public override void Call(int p)
    {
        Del();
    }

    private void Awake()
    {
        _t = GetComponent<SpriteRenderer>();
    }

    private async void Del()
    {
        await Move.AwaitFade(_t, 0, 1, DG.Tweening.Ease.Linear);
        Des();
    }
}
