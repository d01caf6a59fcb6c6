/*
 * Declares ReSkill3 as a SkillBase subclass with no members of its own.
 */
using DG.Tweening;
using UnityEngine;

namespace Script.Main.SkillScript.ListSkill.DauBep
{
    public class ReSkill3 : SkillBase
    {
    }
}
