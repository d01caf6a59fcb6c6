/*
 * Places itself half the Ao's width plus CongThemX(2) along x, enables collisions, and flips when
 * NhanVatDangQuayTrai(true) is true.
 */
using UnityEngine;

public class sk4kslska_1 : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
        Pos p1 = LayViTriTrangBi(Type.Ao);
        p1.x += p1.width / 2;
        p1.x += CongThemX(2f);
        CapNhatViTriKiNangTheoTrangBi(p1);
        VaCham(true);
        if (NhanVatDangQuayTrai(true))
        {
            LatX();
        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        // Collider runs for every contact; only Player-tagged names that pass Allowed get VangMau
        // and IO.
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag(Type.Player))
        {
            var r = c.gameObject.name;
            if (Allowed(r))
            {
                VangMau(c.gameObject.name);

                IO(c.gameObject.name);
            }
        }
    }

    void OnCollisionExit2D(Collision2D c)
    {
        if (c.gameObject.CompareTag(Type.Player))
        {
        
        }
    }

    void OnCollisionStay2D(Collision2D c)
    {
        if (c.gameObject.CompareTag(Type.Player))
        {
        
        }
    }
}
