/*
 * Places the effect at the bottom edge of the owner's "ao" slot and plays soundjump on this
 * object.
 */
using UnityEngine;

public class MoonWalkEffect : SkillParent
{

    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {
        var vitriQuan = LayViTriTrangBi("ao");
        vitriQuan.y -= vitriQuan.height / 2;
        CapNhatViTriKiNangTheoTrangBi(vitriQuan);
        PlaySound("soundjump",gameObject);
    }

}
