/*
 * Clears the five boolean parameters e1 to e5 on the eye Animator when Reset is called.
 */
using UnityEngine;

namespace Script.Main.Player
{
    public class EyeController : MonoBehaviour
    {
        [SerializeField] private Animator eye;

        public void Reset()
        {
            eye.SetBool("e1", false);
            eye.SetBool("e2", false);
            eye.SetBool("e3", false);
            eye.SetBool("e4", false);
            eye.SetBool("e5", false);
        }
    }

}
