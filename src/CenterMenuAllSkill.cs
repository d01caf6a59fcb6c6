/*
 * Tracks which skill icon is selected, keyed by a signed byte slot registered through AddChild,
 * and exposes itself through a static Instance set in Awake. Selecting a new slot marks it and
 * unmarks the previous one. Pressing the number key of the slot that is already selected triggers
 * that icon's click instead.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Script.Main.Screen;
using UnityEngine;
using UnityEngine.UI;

public class CenterMenuAllSkill : MonoBehaviour
{
    public static CenterMenuAllSkill Instance;

    /// <summary>
    /// -1 means nothing is selected yet, so there is no old icon to unmark.
    /// </summary>
    private sbyte _i = -1;

    private Dictionary<sbyte, IconSkillController> _listIconSkillControllers =
        new Dictionary<sbyte, IconSkillController>();

    private void Awake()
    {
        Instance = this;
    }

    public int GetIndexLastI()
    {
        return _i;
    }

    public void UpdateClickI(sbyte p)
    {
        if (p == _i) return;

        _listIconSkillControllers[p].SetClick(true);
        if (_i != -1) _listIconSkillControllers[_i].SetClick(false);

        _i = p;
    }

    public void UpdateUseNumberKey(sbyte p)
    {
        if (p == _i)
        {
            _listIconSkillControllers[p].ClickEvent();
        }
        else
        {
            UpdateClickI(p);
        }
    }

    public void AddChild(sbyte p, IconSkillController t)
    {
        _listIconSkillControllers.Add(p, t);
    }
}
