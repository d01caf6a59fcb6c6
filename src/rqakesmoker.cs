/*
 * Sits at the character's Quan until Call moves it to the Ao and spawns "taq_khoi1". After 0.3
 * seconds it sets DungYen and deletes itself, and contacts with players that pass Allowed get
 * VangMau and IO.
 */
using UnityEngine;

public class rqakesmoker : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
        CamDiChuyen();
        SetAction(Action.ChuanBi);
        Pos p1 = LayViTriTrangBi(Type.Quan);
        // Moves down half the height, then 0.5 up, so y 2 with height 1 places the skill at 2.
        p1.y -= p1.height / 2;
        p1.y += 0.5f;
        CapNhatViTriKiNangTheoTrangBi(p1);
    }

    public override void Call(int p)
    {
        Pos p1 = LayViTriTrangBi(Type.Ao);
        p1.y -= p1.height / 2;
        p1.y += 0.6f;
        CapNhatViTriKiNangTheoTrangBi(p1);
        NayNay();
    }

    private async void NayNay()
    {
        SetAction(Action.TanCong2);
        Add(GetID(), "taq_khoi1", Type.TaQ);
        await Sleep(0.3f);
        SetAction(Action.DungYen);
        DuocDiChuyen();
        DeleteNow();
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        // Collider runs for every contact, whatever its tag.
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
