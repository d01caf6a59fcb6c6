/*
 * Places a sword hit area beside the "ao" point, turns collision on and plays a2, a3, a2 after
 * CamDiChuyen. UpdateFrameSprite is public and is not called in this file: its first call sets
 * _change and flips with LatX(0), and its second restores dungyen, calls DuocDiChuyen and Done.
 * Each allowed Player contact gets VangMau, IO and a "kpchem" effect at that player's own "ao"
 * point.
 */
using DG.Tweening;
using UnityEngine;

public class Ks01xSp : SkillParent
{
    protected override void Run()
    {
        kn1();
    }

    /// <summary>
    /// False until the first UpdateFrameSprite call, so the skill ends only on the second call.
    /// </summary>
    bool _change = false;
    public void UpdateFrameSprite()
    {
        if (_change)
        {
            SetAction("dungyen");
            DuocDiChuyen();
            Done();
        }
        else
        {
            _change = true;
            LatX(0);
        }
    }

    async void kn1()
    {
        Pos t = LayViTriTrangBi("ao");
        Pos p = LayViTriVaKichThuocKyNang();

        // Centre of the ao box, then moved forward by CongThemX(0.8).
        t.x += t.width / 2;
        t.x += CongThemX(0.8f);


        CapNhatViTriKiNangTheoTrangBi(t);
        VaCham(true);
        PlaySound("b_sword2",gameObject);
        
        CamDiChuyen();

        SetAction("a2");
        await Sleep(0.1f);
        SetAction("a3");
        await Sleep(0.1f);
        SetAction("a2");
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {

            string name = c.gameObject.name;
            if (Allowed(name))
            {
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
                SkillParent skilldame = Add(name, "kpchem", "kiemsi");
                // Rolls above 70 set chem2, rolls above 40 up to 70 set chem3, and lower rolls set
                // neither; e.g. 55 gives chem3.
                int rdr = Rand(1, 100);
                if (rdr > 70)
                {
                    skilldame.State.SetBool("chem2", true);
                }
                else if (rdr > 40)
                {
                    skilldame.State.SetBool("chem3", true);
                }
              
                
                // The effect goes to the hit player's ao position, looked up by name.
                skilldame.CapNhatViTriKiNangTheoTrangBi(LayViTriTrangBi("ao",name));
                
            }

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
