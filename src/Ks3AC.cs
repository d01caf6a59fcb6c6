/*
 * Lifts the target and strikes it. If Status fails, Parent is destroyed and nothing else runs.
 * Otherwise both GetID and GetIDTo get CamDiChuyen, and the target rises 2 units over 0.2 s. The
 * caster is then set 0.8 beside the raised point, an "ebum1" effect is added, and a2 then a3 play
 * with collision on. After 0.4 s Parent is destroyed, and both ids get RoiTuDo and DuocDiChuyen.
 * Allowed Player contacts also play zrchem.
 */
using DG.Tweening;
using UnityEngine;

public class Ks3AC : SkillParent
{
    protected override void Run()
    {
        Ks3aSot();
    }

    async void Ks3aSot()
    {
        // On failure Parent is destroyed if present, and neither id gets CamDiChuyen.
        if (!Status())
        {
            if (Parent)
            {
                Parent.Des();
            }
            return;
        }

        Hide();
        CamDiChuyen(GetID());
        CamDiChuyen(GetIDTo());



        Vector2 vecto = LayViTriNhanVat(GetIDTo());
        // AwaitY is not awaited; vecto is raised separately so the caster is moved to the target's
        // destination height, not its current one.
        Move.AwaitY(Player(GetIDTo()).gameObject, vecto.y + 2, 0.2f, Ease.Linear);
        vecto.y += 2;



        // Facing right puts the caster 0.8 to the left of the raised point, otherwise 0.8 to the
        // right.
        if (NhanVatDangQuayPhai())
        {
            vecto.x -= 0.8f;
        }
        else
        {
            vecto.x += 0.8f;
        }

        // The effect uses the ao position read before the caster is moved.
        SkillParent eff = Add("", "ebum1", "eff");
        Pos po = LayViTriTrangBi("ao");
        eff.CapNhatViTriKiNangTheoTrangBi(po);

        CapNhatViTriNhanVat(vecto);







        // ao is read again after CapNhatViTriNhanVat, so the hit area is placed at the caster's
        // new spot.
        Pos pz = LayViTriTrangBi("ao");

        pz.x += pz.width / 2;
        pz.x += CongThemX(0.8f);
        CapNhatViTriKiNangTheoTrangBi(pz);





        Show();

        VaCham(true);
        SetAction("a2");

        await Sleep(0.1f);
        SetAction("a3");

        await Sleep(0.3f);
        Parent.Des();
        // Both ids get RoiTuDo and DuocDiChuyen, target first, matching the two CamDiChuyen calls
        // at the start.
        RoiTuDo(GetIDTo());
        RoiTuDo(GetID());
        DuocDiChuyen(GetIDTo());
        DuocDiChuyen(GetID());
        


    }





    void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {

            string name = GetName(c);

            if (Allowed(name))
            {
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
                PlaySoundThis("zrchem");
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
