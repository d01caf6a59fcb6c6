/*
 * Declares ReSkill2 as a SkillBase subclass with no members of its own.
 */
namespace Script.Main.SkillScript.ListSkill.DauBep
{
using DG.Tweening;
using UnityEngine;

public class ReSkill2 : SkillBase
{
}
}
