/*
 * Places the skill at the From character's loaiTrangBi equipment slot, shifted by XCongThem
 * through CongThemX and by yCongThem on y, and reports the names of colliding objects to Collider.
 */
using Script.Evtavel;
using UnityEngine;


public class SkillExtendsCenter : SkillParent
{
    [SerializeField] private string loaiTrangBi = "";
    [SerializeField] private float yCongThem;
    [SerializeField] private float XCongThem;


    protected override void Run()
    {
        DefaultPosition();
    }


    private async void DefaultPosition()
    {
        // With no slot name, the skill keeps the position Play gave it.
        if (loaiTrangBi == "")
        {
            return;
        }

        var pos = LayViTriTrangBi(loaiTrangBi);
        pos.x += CongThemX(XCongThem);
        pos.y += yCongThem;
        CapNhatViTriKiNangTheoTrangBi(pos);
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }

    void OnCollisionExit2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }

    void OnCollisionStay2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }
}
