/*
 * Shows the "value" field as floating text coloured by the "who" code, then lifts it, destroys it
 * and calls Finish.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Script.Main.SkillScript.TextSkill
{
    public class HpTextSkill : SkillBase
    {
        protected override void Run()
        {
            T();
        }

        private async void T()
        {
            var color = "#ffffff";

            // who 2, 3, 9, 10 and 11 pick #800080, #FFFF00, #FF008E, #00FF2A and #8500FF in that
            // order. Any other code keeps white.
            var who = Cover.Byte(Element["who"]);
            if (who == 2)
            {
                color = "#800080";
            }

            if (who == 3)
            {
                color = "#FFFF00";
            }

            if (who == 9)
            {
                color = "#FF008E"; 
            }

            if (who == 10)
            {
                color = "#00FF2A"; 
            }

            if (who == 11)
            {
                color = "#8500FF"; 
            }

            var text = Instantiate(From.textEffDemo.gameObject);
            var t = text.GetComponent<TextMeshProUGUI>();
            t.text = Cover.String(Element["value"]);
            t.color = Cover.Color(color);
            // At 0.8 this text is larger than the 0.6 used by the other floating texts here.
            t.fontSize = 0.8f;
            text.transform.SetParent(From.textEffDemo.transform.parent);
            text.SetActive(true);
            text.name = Cover.String(Element["id"]);

            var a = Vector3.zero;
            // The text starts at half of From's height and rises a random 1.5 to 4 units in 0.5 s
            // with OutQuad easing. For a height of 2 it starts at 1 and ends between 2.5 and 5.
            a.y = From.GetSize().y*0.5f;

            text.transform.localPosition = a;

            var durate = Evtavel.Function.RandomFloat(1.5f, 4f);


            text.gameObject.transform.DOLocalMoveY(a.y + durate, 0.5f).OnComplete((() =>
                {
                    Destroy(text);
                    Finish();
                })).SetEase(Ease.OutQuad);
        }
    }
}
