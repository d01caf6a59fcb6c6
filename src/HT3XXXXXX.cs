/*
 * Places a hit area 1.9 units below the position Parent reports, turns collision on and plays
 * s5ht. An allowed Player contact gets IO and VangMau. MoreDes also calls Des on Parent.
 */
using UnityEngine;
using DG.Tweening;

public class HT3XXXXXX : SkillParent 
{
    protected override void Run()
    {
        runkn_a();
    }
    async void runkn_a()
    {
        Pos p = Parent.LayViTriVaKichThuocKyNang();
        // The two drops add up to 1.9 below Parent's reported y.
        p.y -= 0.4f;
        p.y -= 1.5f;
        CapNhatViTriKiNangTheoTrangBi(p);
        VaCham(true);
        PlaySoundThis("s5ht");
    }
    /// <summary>
    /// Destroying this object also calls Des on Parent.
    /// </summary>
    protected override void MoreDes()
    {
        Parent.Des();
    }
    void OnCollisionEnter2D(Collision2D c) {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            string name = GetName(c);
            // The name comes from GetName(c), not straight from the object, and only names passing
            // Allowed are hit.
            if (Allowed(name))
            {
                IO(name);
                VangMau(name);
                
            }
        }
    }
    void OnCollisionExit2D(Collision2D c) {
        if (c.gameObject.CompareTag("Player")) {}
    }
    void OnCollisionStay2D(Collision2D c) {
        if (c.gameObject.CompareTag("Player")) {}
    }
}
