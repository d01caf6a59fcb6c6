/*
 * Inspector data holder for a y value and a color string.
 */
using UnityEngine;

namespace Script.Main.MapGame
{
    public class MapBackGroundInput:MonoBehaviour
    {
        [SerializeField] public float y;
        [SerializeField] public string color="null";
       
    }
}
