/*
 * Chained dash skill driven by messages through NhanData. start records both positions, calls
 * CamDiChuyen and CamDiChuyenTo, winds up for 0.3 seconds and runs step "0" itself. Steps "0" to
 * "3" each lift the caller by 1, bring the target to the same height, put the caller 1 unit beside
 * the target, right and left in turn, and spawn a vetchem whose Data names the next step. Any
 * other message runs the finishing strike, which lowers the target back to its starting height and
 * ends the skill.
 */
using DG.Tweening;
using Script.Main.SkillScript;
using UnityEngine;
using Cinemachine;
using Script.Main.MapGame;
using Script.Main.Player;
using Script.Main.Screen;

namespace Script.Main.SkillScript.ListSkill.kiemkhach
{
    public class Skill2 : SkillBase
    {
        /// <summary>
        /// _vecTo holds the target's starting position; the finishing strike uses it to undo the
        /// lifts.
        /// </summary>
        private Vector3 _vecFrom;
        private Vector3 _vecTo;

        protected override void Run()
        {
            base.Run();
            start();
        }


        protected override void NhanData(string tj)
        {
            p2(tj);
        }

        async void p2(string tj)
        {
            if (tj == "0")
            {
                AddSkill("dctt", "kk1").FlipX(true);
                // The lifts add up: after four steps the caller is 4 higher than at start, and the
                // target is pulled up with it each time.
                From.AddY(1);
                To.SetY(From.transform.position.y);
                //xac dinh bên để va vào mục tiêu
                From.SetX(To.transform.position.x + 1);
                From.UpdateMove("left");
                // Data "1" is the message the next branch handles; step 3 tags "4", which no
                // branch names, so it reaches the final else.
                AddSkill("vetchem", "kk1", ToID(), FromID()).Data = "1";
                Action("a2");
                PlaySound("tiengchem", LayViTri());
                //gay dam
                AddSkill("mau_chem2", "vangmau", ToID(), null);
                Token();
            }

            else if (tj == "1")
            {
                AddSkill("dctt", "kk1");
                From.AddY(1);
                To.SetY(From.transform.position.y);
                //xac dinh bên để va vào mục tiêu 
                From.SetX(To.transform.position.x - 1);
                From.UpdateMove("right");
                SkillBase ot = AddSkill("vetchem", "kk1", ToID(), FromID());
                ot.Data = "2";
                ot.FlipX(true);
                PlaySound("tiengchem", LayViTri());
                Action("a3");
                // gay dam
                AddSkill("mau_ban2", "vangmau", ToID(), null);
                Token();
            }

            else if (tj == "2")
            {
                AddSkill("dctt", "kk1").FlipX(true);
                From.AddY(1);

                To.SetY(From.transform.position.y);
                //xac dinh bên để va vào mục tiêu 
                From.SetX(To.transform.position.x + 1);
                From.UpdateMove("left");
                AddSkill("vetchem", "kk1", ToID(), FromID()).Data = "3";
                PlaySound("tiengchem", LayViTri());
                Action("a2");
                // gay dam
                AddSkill("mau_ban2", "vangmau", ToID(), null);
                Token();
            }
            else if (tj == "3")

            {
                AddSkill("dctt", "kk1");
                From.AddY(1);

                To.SetY(From.transform.position.y);
                //xac dinh bên để va vào mục tiêu 
                From.SetX(To.transform.position.x - 1);
                From.UpdateMove("right");
                PlaySound("tiengchem", LayViTri());
                SkillBase ot = AddSkill("vetchem", "kk1", ToID(), FromID());
                ot.Data = "4";
                ot.FlipX(true);
                Action("a3");
                Token();
            }
            else
            {
                //xac dinh bên để va vào mục tiêu 
                From.SetX(To.transform.position.x - (Rand(1, 100) < 50 ? 1 : -1));
                // Restores the target height recorded in start.
                To.SetY(_vecTo.y);


                //dinh huong nhan vat
                Vector3 luu = From.transform.position;
                Vector3 luu2 = To.transform.position;

                From.QuayGoc(45);
                DuocDiChuyenTo();

                if (luu.x > luu2.x)
                {
                    From.UpdateMove("left");
                }
                else
                {
                    From.UpdateMove("right");
                }


                // The loop runs once.
                for (int i = 0; i < 1; i++)
                {
                    PlaySound("zoro2", LayViTri());
                    Action("a5");
                    await Sleep(.2f);
                    Action("a2");
                    PlaySound("zorolocxoay", LayViTri());
                    SkillBase ot = AddSkill("chemxuong", "kk1", FromID(), ToID(), true);
                    //xac dinh huong
                    if (luu.x < luu2.x)
                    {
                        ot.QuayGoc(-225);
                    }
                    else
                    {
                        ot.QuayGoc(45);
                    }

                    Vector3 va = To.transform.position; //get vi tri muc tieu
                    // The strike's effects come only after the 0.2 second tween reaches the target
                    // position read just before the move.
                    await Move.AwaitPosition(ot.gameObject, va, .2f);
                    AddSkill("mau_ban2", "vangmau", ToID(), null);
                    Token();
                    ot.Finish();
                }

                // Cleanup order: movement released, fall animation and RoiTuDo, tilt reset, then
                // Finish.
                DuocDiChuyen();
                A("roi");
                RoiTuDo();
                From.QuayGoc(0);
                Finish();
            }
        }


        async void start()
        {
            _vecFrom = From.transform.position;
            _vecTo = To.transform.position;

            CamDiChuyen();
            CamDiChuyenTo();

            PlaySound("hetzoro", LayViTri());
            Action("a1");
            await Sleep(.3f);
            NhanData("0");
        }
    }
}
