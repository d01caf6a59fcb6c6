/*
 * Fires bursts of cloned projectiles. Run sets the direction and scale, and MainRun plays the
 * wind-up that ends by setting the "play" state flag. Each CreateBu call spawns three clones of
 * _demo, which fly sideways and, on arrival, play a sound and may add mau_ban2. CreateBullet calls
 * CreateBu six times, 0.1 s apart.
 */
using DG.Tweening;
using Script.Evtavel;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill
{
    public class VoSiAttack31 : SkillBase
    {
        [SerializeField] private GameObject _demo;
        private float _scaleX = 0.8f;
        private float _scaleY = 0.8f;
        /// <summary>
        /// Direction multiplier set once in Run: 1 when FromRight() is true, -1 otherwise.
        /// </summary>
        private float _nhan = 1;

        protected override void Run()
        {
            if (FromRight() == false)
            {
                _nhan = -1;
            }

            base.Run();

            _scaleX = FromRight() ? _scaleX : -_scaleX;

            AddSkill("vosi_1", "vosi2", add: true);

            SetScale(_scaleX, _scaleY);

            CamDiChuyen();

            MainRun();
        }

        private void CreateBu()
        {
            // Alternates From between the a2 and a3 actions on each call.
            if (From.My.action.action == "a2")
            {
                Action("a3");
            }
            else
            {
                Action("a2");
            }

            bool _mau = false;
            for (var i = 0; i < 3; i++)
            {
                // Spawn points lie 0 to 1 unit to the right of the effect, on either side, and up
                // to 1 unit above or below it.
                var x1 = Evtavel.Function.RandomFloat(-0, 1) + gameObject.transform.position.x;
                var Y = Evtavel.Function.RandomFloat(-1f, 1) + gameObject.transform.position.y;

                GameObject newObj = Clone(_demo,x1,Y);


                // The x scale comes out as 0.8 on both sides: 1×0.8 from the right and −1×−0.8
                // otherwise.
                newObj.transform.localScale = new Vector3(_nhan* _scaleX, _scaleY, 1f);

                // Each clone travels 1 to 3 units in the _nhan direction. Starting at x 2, it ends
                // between 3 and 5 from the right, or between -1 and 1 otherwise.
                float q = Evtavel.Function.RandomFloat(1f, 3f) * _nhan + x1;
                Move.X(newObj, q, 0.3f, Ease.Linear, () =>
                {
                    newObj.GetComponent<Animator>().SetBool("bum", true);
                    if (Rand(1,100) < 50)
                    {
                        PlaySound("dam1",LayViTri(false));
                    }
                    else
                    {
                        PlaySound("dam2",LayViTri(false));
                    }

                    // The three closures of one call share _mau, so only the first clone to arrive
                    // adds mau_ban2.
                    if (!_mau)
                    {
                        _mau = true;
                        AddSkill("mau_ban2","vangmau",ToID());
                    }
                    
                });
            }
        }

        private async void CreateBullet()
        {
            Action("a7");
            DeleteSkill("vosi_1");
            CreateBu();
            float delay = 0.1f;
            await Delay(delay);

            CreateBu();
            await Delay(delay);

            CreateBu();
            // Over the six bursts Token is called three times, and 18 clones spawn in about 0.5 s.
            Token();
            await Delay(delay);

            CreateBu();
            Token();
            await Delay(delay);

            CreateBu();
            await Delay(delay);

            Token();
            CreateBu();
            DuocDiChuyen();
            Action("dungyen");
        }


        private void HoanTatSkill()
        {
            Finish();
         
        }

        private void ShowSprite()
        {
            From.Show();
        }

        private async void MainRun()
        {
            Pos _pos = PosFrom("ao"); 
            SetX(_pos.x);
            SetY(_pos.y);
            PlaySound("hetluffy", LayViTri());
            Action("a1");
            await Delay(0.6f);

            Action("a6");
            await Delay(0.1f);
            State.SetBool("play", true);
        }
    }
}
