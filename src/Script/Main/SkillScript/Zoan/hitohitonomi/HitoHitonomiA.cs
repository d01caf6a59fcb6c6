using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Script.Main.SkillScript.Zoan.hitohitonomi
{
    public class HitoHitonomiA : SkillBase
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
            // The two character positions give the arc's ends. The apex is their midpoint raised 5
            // units, e.g. (0,0) and (4,0) give (2,5).
            var rightTransform = LayViTriNhanVatVector3(true);
            Vector3 leftTransform = LayViTriNhanVatVector3(false);

            // Tính toán điểm trung điểm làm điểm giữa
            Vector3 midpoint = (rightTransform + leftTransform) / 2f;
            // Đặt điểm giữa cao hơn điểm giữa thực sự
            midpoint += Vector3.up * 5f; // 5f là khoảng cách
            
            // The end point takes its z from the start point, so the arc stays in one depth plane.
            Vector3[] arrPath = new Vector3[]
            {
                rightTransform, // Điểm đầu (đánh dấu là điểm A)
                midpoint,
                new Vector3(leftTransform.x, leftTransform.y, rightTransform.z) // B
            };
            // Catmull-Rom path through the three points with resolution 10, eased InOutQuart. The
            // duration comes from Speed over the two ends.
            From.transform.DOPath(arrPath, Speed(rightTransform,leftTransform,5), PathType.CatmullRom, PathMode.Full3D, 10)
                .SetEase(Ease.InOutQuart).OnComplete(() =>
                {
                    print("any");
                    Finish();
                });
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
