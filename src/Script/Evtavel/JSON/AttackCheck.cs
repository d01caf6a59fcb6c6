/*
 * Plain holder of three boolean flags, each false until set.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Script.Evtavel.JSON
{
    public class AttackCheck
    {
        public bool BlockMove = false;
        public bool BlockAttack = false;
        public bool Zoan = false;

    }
}
