/*
 * Places itself at the "quan" Pos and calls CamDiChuyen, then plays "a1" for 0.2 s and "a5" for
 * 0.1 s. It then plays "a13" with VaCham(true) for 0.1 s before "dungyen", DuocDiChuyen and
 * DeleteNow. Allowed Player contacts in that window call VangMau and IO with the object's name.
 */
using UnityEngine;

public class T3X93911FFK : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        Pos pos = LayViTriTrangBi("quan");
        CapNhatViTriKiNangTheoTrangBi(pos);
        CamDiChuyen();
        SetAction("a1");
        await Sleep(0.2f);
        SetAction("a5");
        await Sleep(0.1f);
        SetAction("a13");
        VaCham(true);
        await Sleep(0.1f);
        SetAction("dungyen");
        DuocDiChuyen();
        DeleteNow();
        
    }
    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            string nameObject = c.gameObject.name;
            if (Allowed(nameObject))
            {
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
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
