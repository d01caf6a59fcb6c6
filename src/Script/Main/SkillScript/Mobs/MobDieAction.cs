/*
 * Sets From.My.info.chiso["hp"] to 0 and shakes From sideways by up to 0.3 units for 0.2 s. It
 * then deactivates From's GameObject and finishes. Incoming messages are ignored.
 */
using System;
using DG.Tweening;
using Script.Evtavel;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace Script.Main.SkillScript.Mobs
{
    public class MobDieAction : SkillBase
    {
        protected override void Run()
        {
            IntZeroFour();
        }

        private async void HandleMessageFromChildSendToParent(string t)
        {
        }

        private async void IntZeroFour()
        {
            CamDiChuyen();
            var time_ = 0.2f;
            From.My.info.chiso["hp"] = 0;
            Action("dungyen");

           From.gameObject.transform.DOShakePosition(time_, new Vector3(0.3f, 0, 0), 10, 90, false, true,
               ShakeRandomnessMode.Full);
           
            // Waiting the shake's full length means SetActive(false) only hides From after the
            // shake has played.
            await Sleep(time_);
            
            
            DuocDiChuyen();
            From.gameObject.SetActive(false);

            Finish();
        }

        private async void Call(SkillBase t)
        {
        }

        protected override void NhanData(string s)
        {
            HandleMessageFromChildSendToParent(s);
        }
    }
}
