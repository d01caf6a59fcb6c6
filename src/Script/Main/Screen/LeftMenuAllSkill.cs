/*
 * Keeps the left-side skill slots keyed by slot number, tracks the selected slot and switches
 * between two tabs of six slots each. Number keys select a slot, and pressing the key of the slot
 * that is already selected fires its ClickEvent. ChangeTabSkill animates the swap between the
 * tabs.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Script.Main.Screen
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class LeftMenuAllSkill : MonoBehaviour
    {
        [SerializeField] private GameObject tab_1;
        [SerializeField] private GameObject tab_2;

        /// <summary>
        /// Selected slot number, or -1 before any selection.
        /// </summary>
        private sbyte _i = -1;

        /// <summary>
        /// Set in Awake, so the most recently awoken menu is the one IconSkillController registers
        /// with.
        /// </summary>
        public static LeftMenuAllSkill Instance;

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

        /// <summary>
        /// Highlights p and clears the old highlight. p must be registered, or the dictionary
        /// indexer throws.
        /// </summary>
        public void UpdateClickI(sbyte p)
        {
            if (p == _i) return;

            _listIconSkillControllers[p].SetClick(true);
            if (_i != -1)
                _listIconSkillControllers[_i].SetClick(false);

            _i = p;
        }

        /// <summary>
        /// Keys are 1-based. On tab two they shift by six, so key 3 maps to slot 2 + 6 = 8.
        /// </summary>
        public void UpdateUseNumberKey(sbyte p)
        {
            p -= 1;
            if (!_isTab1)
            {
                p += 6;
            }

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

        private bool _isTab1 = true;
        private bool _isRun;

        /// <summary>
        /// _isRun ignores calls while a swap is running. The flag flips before the animation, so
        /// number keys already map to the new tab. The hidden tab starts at x 200, the visible one
        /// slides to y -200 and is hidden, then the other slides in to x 0.
        /// </summary>
        private async void Run()
        {
            if (_isRun)
            {
                return;
            }

            _isRun = true;

            // Which tab slides out is decided by activeSelf, not by _isTab1.
            var isOn = tab_1.activeSelf ? tab_1 : tab_2;
            var isOff = tab_1.activeSelf ? tab_2 : tab_1;
            
            if(_isTab1){
                _isTab1 = false;
            }
            else if(!_isTab1){
                _isTab1 = true;
            }
            
            isOff.SetLocalXY(200, 0);
            await isOn.AwaitLocalY(-200);
            isOn.SetActive(false);
            isOff.SetActive(true);
            await isOff.AwaitLocalX(0);

            _isRun = false;
        }

        public void ChangeTabSkill()
        {
            Run();
        }
    }
}
