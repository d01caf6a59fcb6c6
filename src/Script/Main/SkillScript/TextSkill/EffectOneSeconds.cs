/*
 * Looks up the "thuoctinh" field in Cache.ThuocTinh, whose array supplies the label, stat key,
 * message and colour. It writes "newvalue" into From's chiso under that key and shows floating
 * text that rises, is destroyed and calls Finish.
 */
using System;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using TMPro;
using UnityEngine;

namespace Script.Main.SkillScript.TextSkill
{
    public class EffectOneSeconds : SkillBase
    {
        protected override void Run()
        {
            JArray _array = new JArray();
            var thuocTinh = Cover.String(Element["thuoctinh"]);
            var newValue = Cover.CoverGiaTriChiSo(Element["newvalue"]);

            if (Cache.ThuocTinh.ContainsKey(thuocTinh))
            {
                _array = Cache.ThuocTinh[thuocTinh];
            }
            else
            {
                // An unknown attribute name ends the skill with no text and no stat change.
                Finish();
                return;
            }


            var sub = "";
            var objInChiSo = "";
            var msg = "";

            var color = "#FFFFFF";
            var count = _array.Count;
            
            // Each index is read only when the array is long enough; otherwise the defaults above
            // are kept.
            if (count>2)
            {
                sub = Cover.String(_array[2]);
            }
            if (count>3)
            {
                objInChiSo = Cover.String(_array[3]);
            }
            if (count>6)
            {
                // Entry 6 is the message, and entry 0 is used instead when Msg.Sub returns nothing
                // for it. With 6 or fewer entries, neither is read.
                msg = Msg.Sub(Cover.String(_array[6]));
                if (msg=="")
                {
                    msg = Msg.Sub(Cover.String(_array[0]));
                }
            }
            
            // An entry 7 with at least one character replaces the white default colour.
            if (count>7 && Cover.String(_array[7]).Length>=1)
            {
                color = Cover.String(_array[7]);
            }
            if (From)
            {
                From.My.info.chiso[objInChiSo] = newValue;
            }

            var showMsg = "";
            // The shown text is the message, a space, the entry 2 label and the raw "value" field.
            // For example, message "Speed", label "+" and value 5 give "Speed +5".
            showMsg = msg + " "+sub  + (Element["value"]);
            var text = Instantiate(From.textEffDemo.gameObject);
            text.GetComponent<TextMeshProUGUI>().text = showMsg;
            text.GetComponent<TextMeshProUGUI>().color = Cover.Color(color);
            text.GetComponent<TextMeshProUGUI>().fontSize = 0.6f;
            text.GetComponent<TextMeshProUGUI>().font = FontMain.Instance.GetFont();
            text.transform.SetParent(From.textEffDemo.transform.parent);
            text.SetActive(true);
            text.name = Cover.String(Element["id"]);

            var a = Vector3.zero;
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
