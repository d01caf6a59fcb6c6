/*
 * Clones From's textEffDemo label to show "+value" in #339900. It lifts the text, then destroys it
 * and calls Finish.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Script.Main.SkillScript.TextSkill
{
    public class CongExpTextSkill : SkillBase
    {
        protected override void Run()
        {
            var color = "#339900";
            var text = Instantiate(From.textEffDemo.gameObject);
            text.GetComponent<TextMeshProUGUI>().text = "+" + Cover.String(Element["value"]);
            text.GetComponent<TextMeshProUGUI>().color = Cover.Color(color);
            text.GetComponent<TextMeshProUGUI>().fontSize = 0.6f;
            text.transform.SetParent(From.textEffDemo.transform.parent);
            text.SetActive(true);
            text.name = Cover.String(Element["id"]);

            var a = Vector3.zero;
            // The text starts at 0.8 of From's height and rises a random 0.5 to 1.5 units in 0.5
            // s. For a height of 2 it goes from 1.6 to somewhere between 2.1 and 3.1.
            a.y = From.GetSize().y * 0.8f;

            text.transform.localPosition = a;

            var durate = Evtavel.Function.RandomFloat(0.5f, 1.5f);


            text.gameObject.transform.DOLocalMoveY(a.y + durate, 0.5f).OnComplete(() =>
            {
                Destroy(text);
                Finish();
            }).SetEase(Ease.OutBack);
        }
    }
}
