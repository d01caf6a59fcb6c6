/*
 * Logs the name of each object it collides with in 2D physics, which needs a Collider2D on both
 * objects and a Rigidbody2D on at least one. Run adds only the base behaviour, and messages are
 * ignored.
 */
using DG.Tweening;
using Script.Evtavel;
using Script.Main.DebugGame;
using UnityEngine;
using UnityEngine.Networking;

namespace Script.Main.SkillScript
{
    public class TestCollider : SkillBase
    {
        protected override void Run()
        {
            base.Run();
            IntZeroFour();
        }
        private void OnCollisionEnter2D(Collision2D other)
        {
            print(other.gameObject.name);
        }

        private async void HandleMessageFromChildSendToParent(string t)
        {
            
        }

        private async void IntZeroFour()
        {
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
