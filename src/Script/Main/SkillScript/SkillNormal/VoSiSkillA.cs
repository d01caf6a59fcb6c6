/*
 * Run is empty, so starting this skill adds no behaviour of its own.
 */
using DG.Tweening;
using Script.Evtavel;
using UnityEngine;

namespace Script.Main.SkillScript.SkillNormal
{
    public class VoSiSkillA : SkillBase
    {
        protected override void Run()
        {
            
        }
    }
}
