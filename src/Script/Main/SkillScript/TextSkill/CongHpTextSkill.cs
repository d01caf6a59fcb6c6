/*
 * Clones From's textEffDemo label to show a gain labelled HP or MP according to the "who" field.
 * It lifts the text, destroys it and calls Finish.
 */
using System;
using DG.Tweening;
using Script.Evtavel;
using TMPro;
using UnityEngine;

namespace Script.Main.SkillScript.TextSkill
{
    public class CongHpTextSkill : SkillBase
    {
        protected override void Run()
        {
            var color = "#CC0000";
            var who = Cover.Byte(Element["who"]);
            // Only who 2 selects MP in #0066FF; every other value gives HP in #CC0000. A value of
            // 50 with who 2 reads "+50 MP".
            if (who == 2)
            {
                color = "#0066FF";
            }

            var why = "HP";
            if (who == 2)
            {
                why = "MP";
            }
            var text = Instantiate(From.textEffDemo.gameObject);
            text.GetComponent<TextMeshProUGUI>().text = "+" + Cover.String(Element["value"]) + " "+why; 
            text.GetComponent<TextMeshProUGUI>().color = Cover.Color(color) ;
            text.GetComponent<TextMeshProUGUI>().fontSize = 0.6f;
            text.transform.SetParent(From.textEffDemo.transform.parent);
            text.SetActive(true);
            text.name = Cover.String(Element["id"]);

            
            
            var a = Vector3.zero;
            // The text starts at From's full height and rises 0.5 to 1.5 units over 0.5 s.
            a.y = From.GetSize().y;

            text.transform.localPosition = a;

            var durate = Function.RandomFloat(0.5f, 1.5f);


            text.gameObject.transform.DOLocalMoveY(a.y + durate, 0.5f).OnComplete(() =>
            {
                Destroy(text);
                Finish();
            }).SetEase(Ease.OutBack);
        }
    }
}
