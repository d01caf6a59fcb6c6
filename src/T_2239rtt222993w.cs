/*
 * Calls VaCham(true), then stays at the "ao" Pos's horizontal centre plus CongThemX(0.3), calling
 * LatX(0) when the character faces right. Each contact with a Player whose name passes Allowed
 * calls VangMau and IO with that name.
 */
using UnityEngine;

public class T_2239rtt222993w : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        VaCham(true);
        Pos pos = LayViTriTrangBi("ao");
        pos.x += pos.width /2;
        pos.x += CongThemX(0.3f);
        CapNhatViTriKiNangTheoTrangBi(pos);
        // Only the right-facing case calls LatX; a left-facing character leaves the orientation
        // untouched.
        if (NhanVatDangQuayPhai())
        {
            LatX(0);
        }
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
