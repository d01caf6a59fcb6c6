/*
 * Places the effect at the bottom-left corner of the owner's "quan" slot, 0.1 above its lower
 * edge. It is flipped with LatX(-1) when NhanVatDangQuayPhai is true.
 */
using UnityEngine;

public class MovePlayerOnLands : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {
        var vitriQuan = LayViTriTrangBi("quan");
        vitriQuan.y -= vitriQuan.height / 2;
        vitriQuan.x -= vitriQuan.width / 2;
        vitriQuan.y += 0.1f;

        if (NhanVatDangQuayPhai())
        {
            LatX(-1);
        }


        CapNhatViTriKiNangTheoTrangBi(vitriQuan);
    }
}
