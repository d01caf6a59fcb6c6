/*
 * Holds a target Transform and an offset; its Update is empty.
 */
using UnityEngine;

namespace Script.Main.Player
{
    public class NamePlayerController : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;

        void Update()
        {
    
        }
    }
}
