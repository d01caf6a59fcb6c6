/*
 * Keeps collisions on until Call. Contacts with players that pass Allowed get VangMau, IO and a
 * "bang_2_a" on that player, while Call spawns two follow-up skills and deletes this one.
 */
using UnityEngine;

public class cold2 : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
        VaCham(true);
    }

    public override void Call(int p)
    {
        // R runs until its first await, so VaCham is already off when "bang_2_b" spawns.
        // "bang_2_d" follows 0.3 seconds later, and only then is this skill deleted.
        R();
        var skillParent = Add(GetID(), "bang_2_b", Type.TaQ);
        var p1 = LayViTriVaKichThuocKyNang();
        // "bang_2_b" goes 0.3 above the bottom of this skill's bounds.
        p1.y -= p1.height / 2f;
        p1.y += 0.3f;
        skillParent.CapNhatViTriKiNangTheoTrangBi(p1);
    }

    private async void R()
    {
        VaCham(false);
        DongDat(0.5f, 0.1f);
        await Sleep(0.3f);
        var skillParent = Add(GetID(), "bang_2_d", Type.TaQ);
        var p1 = LayViTriVaKichThuocKyNang();
        skillParent.CapNhatViTriKiNangTheoTrangBi(p1);
        DeleteNow();
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        // Collider is reported for every contact, whatever the tag.
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag(Type.Player))
        {
            var r = c.gameObject.name;
            if (Allowed(r))
            {
                VangMau(c.gameObject.name);

                IO(c.gameObject.name);
                // This skill is added under the hit player's name instead of GetID.
                Add(c.gameObject.name, "bang_2_a", Type.TaQ);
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
