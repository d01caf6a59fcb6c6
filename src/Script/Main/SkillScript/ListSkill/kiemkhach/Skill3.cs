/*
 * Three-throw skill. start winds up for 0.5 seconds, then every 0.4 seconds spawns a loc bullet at
 * the caller's quan position, nudged 1 toward the target. Each bullet slides at speed 10 to 0.5
 * past the target, and its run state switches when it arrives. Each message received calls Token,
 * plays a sound and spawns a blood effect, and the message "2" also finishes the skill.
 */
using DG.Tweening;
using Script.Main.SkillScript;
using UnityEngine;


namespace Script.Main.SkillScript.ListSkill.kiemkhach
{
    public class Skill3 : SkillBase
    {
        protected override void Run()
        {
            base.Run();
            start();
        }
        protected override void NhanData(string tj)
        {
            Token();

            PlaySound("zorolocxoay", LayViTri(false));
            AddSkill("mau_ban", "vangmau", ToID(), null);
            // Bullets carry Data 0, 1 and 2, so "2" matches the last bullet.
            if (tj == "2")
            {
                Finish();
            }
        }

        async void start()
        {
            CamDiChuyen();
            CamDiChuyenTo();
            PlaySound("hetzoro", LayViTri());
            Action("a1");
            await Sleep(.5f);


            float sleep = .2f;
            Pos goc = LayViTriTrangBi("quan");

            Vector2 vitri = LayViTri();
            Vector2 vitri2 = LayViTri(false);

            if (vitri.x < vitri2.x)
            {
                goc.x += 1;
            }
            else
            {
                goc.x -= 1; 
            }

            for (int i = 0; i < 3; i++)
            {
                PlaySound("zoro2", LayViTri());
                Action("a5");
                await Sleep(sleep);
                Action("a2");

                PlaySound("tiengnemgay", LayViTri());
                SkillBase bullet = AddSkill("loc", "kk3");
                Pos bulletPos = bullet.LayVitriGameObject();
                bullet.SetX(goc.x);
                // Aligns the bullet's bottom with the bottom of the quan box, then lowers it by
                // 0.3.
                bullet.SetY(goc.y - goc.height / 2 + bulletPos.height / 2 - .3f);
                bullet.Data = i.ToString();
                Move.XBySpeed(bullet.gameObject, vitri2.x + (vitri.x < vitri2.x ? .5f : -.5f), 10, Ease.Linear, () =>
                {
                    bullet.State.SetBool("run", true);
                });
                // After the third bullet the controls are released at once, with no trailing wait.
                if (i == 2)
                {
                    Action("dungyen");
                    DuocDiChuyen();
                    DuocDiChuyenTo();
                }
                else
                {
                    await Sleep(sleep);
                }
            }
        }
    }
}
