/*
 * Left-menu entry that overrides nothing from BaseSubmit.
 */
using DG.Tweening;
using UnityEngine;
using Script.Main.Screen.TabMenuLeft;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    public class KeThu : BaseSubmit
    {
    }
}
