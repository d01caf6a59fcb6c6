/*
 * Effect placed at the loaiTrangBi equipment position given by LayViTriTrangBi with from, offset
 * by multiples of its own sprite size.
 */
using Script.Main.SkillScript;
using UnityEngine;

namespace Script.Main.SkillScript.defaultSkill{
public class HieuUngTheoViTri : SkillBase
{
    [SerializeField] public float y;
    [SerializeField] public float x;
    [SerializeField] public string loaiTrangBi = "ao";
    [SerializeField] public bool from = true;

    protected override void Run()
    {
        Vector3 sizeObject = GetComponent<SpriteRenderer>().bounds.size;

        Pos p = LayViTriTrangBi(loaiTrangBi, from);
        // x is scaled by the sprite's bounds height and y by its width: with a sprite 2 wide and 4
        // tall and x 0.5, p.x grows by 2.
        p.x += sizeObject.y * x;
        p.y += sizeObject.x * y;
        CapNhatViTriKiNangTheoTrangBi(p);
    }
}
}
