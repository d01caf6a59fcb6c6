/*
 * Shows this object and plays a success or failure animation via Animator triggers, and hides the
 * object on request.
 */
using UnityEngine;

namespace Script.Main.BoxUI.NangCap
{
    public class AnimatorNangCap : MonoBehaviour
    {
        [SerializeField] Animator animator;
        public void RunThanhCong()
        {
            gameObject.SetActive(true);
            // The trigger names must match parameters in the assigned Animator's controller.
            animator.SetTrigger("thanhcong");
        }

        public void RunThatBai()
        {
            gameObject.SetActive(true);
            animator.SetTrigger("thatbai");
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
