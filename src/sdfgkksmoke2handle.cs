/*
 * Starts 15 above and CongThemX(10) back from a point CongThemX(2) ahead of the Ao, then flies
 * there at speed 40. On arrival it adds DongDat and sets the Animator bool "run", and contacts
 * with players that pass Allowed get VangMau and IO.
 */
using DG.Tweening;
using UnityEngine;
using Ease = DG.Tweening.Ease;

public class sdfgkksmoke2handle : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
        Pos p1 = LayViTriTrangBi(Type.Ao);
        p1.x += CongThemX(2f);
        Vector2 p = new Vector2(p1.x, p1.y);
        // For a target y of 1, the start y is 16.
        p.y += 15;
        p.x -= CongThemX(10);
        CapNhatViTriKiNangTheoVector2(p);
        VaCham(true);
        if (NhanVatDangQuayPhai())
        {
            LatX();
        }

        Move.PositionBySpeed(this.gameObject, new Vector2(p1.x, p1.y), 40, Ease.Linear, () =>
        {
            DongDat(0.3f, 0.2f);
            // The check skips the Animator when the object was destroyed during the flight.
            if (gameObject)
            {
                State.SetBool(Animator.StringToHash("run"), true);
            }
        });
    }

    void OnCollisionEnter2D(Collision2D c)
    {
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
