/*
 * Run calls Des(-1) at once; AnKiNang awaits nothing, so it runs synchronously.
 */
using UnityEngine;

public class SkillDefautSpace : SkillParent
{
    protected override void Run()
    {
        AnKiNang();
    }

    async void AnKiNang()
    { 
        Des(-1);
    }
}
