/*
 * Run only sets the animator's "level" to 5 at level 5 and up. Call(i) does the placement: the
 * "quan" Pos centre offset by CongThemX(0.7 * i), then VaCham(true). Allowed Player hits call IO
 * and VangMau and add "bumdb" on the target.
 */
using UnityEngine;

public class D03E3QEEEEE : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        if (Level >= 5)
        {
            State.SetInteger("level", 5);
            print("chuẩn");
        }
    }

    public override void Call(int i)
    {
        var pos = LayViTriTrangBi("quan");
        // 0.5i + 0.2i is 0.7i, so for i = 3 the argument is 2.1.
        pos.x = pos.x + pos.width / 2 + CongThemX(0.5f * i + 0.2f * i);
        CapNhatViTriKiNangTheoTrangBi(pos);
        VaCham(true);
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            var nameObject = GetName(c);
            if (Allowed(nameObject))
            {
                IO(nameObject);
                VangMau(nameObject);
                Add(nameObject, "bumdb", "daubep");
            }
        }
    }

    private void OnCollisionExit2D(Collision2D c)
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
