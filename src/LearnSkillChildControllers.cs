using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill the character can still learn. A click writes the skill's description into the
/// panel's text area; the learn button asks the server, whose "lernt_skill" answer closes the box.
/// </summary>
public class LearnSkillChildControllers : MonoBehaviour
{
    [SerializeField] private Image avatar;
    [SerializeField] private TextMeshProUGUI nameSkill;

    private string _id = "";

    public async void UpdateID(string id)
    {
        _id = id;
        JObject skill = Cache.GetSkill(id);
        avatar.gameObject.SetActive(false);
        if (skill == null)
        {
            nameSkill.text = id;
            return;
        }

        nameSkill.text = Msg.Sub(Cover.String(skill["name"]));
        var sprite = await Script.Evtavel.Evtavel.GetSprite(Cover.String(skill["avatar"]));
        // The row may have been destroyed by a rebuild while the picture loaded.
        if (!this || !sprite)
        {
            return;
        }

        avatar.sprite = sprite;
        avatar.gameObject.SetActive(true);
    }

    public void Click()
    {
        JObject skill = Cache.GetSkill(_id);
        if (skill == null)
        {
            return;
        }

        LearnSkillControllers panel = LearnSkillControllers.Instance;
        panel.RemoveText();
        panel.AddTextCenter(Msg.Sub(Cover.String(skill["name"])));
        panel.AddTextLeft(Msg.Sub(Cover.String(skill["mota"])), "#005eff");
        panel.AddTextLeft(Msg.Sub("skill_basic_type") + " " + Msg.Sub(Cover.String(skill["type"])));
    }

    /// <summary>
    /// Payload [44, skill id]. A skill learned meanwhile is not asked for again.
    /// </summary>
    public void ButtonLearn()
    {
        if (Cache.My == null || MyAction.HaveSkill(_id))
        {
            return;
        }

        CallUI.Wait();
        Socket.Send("-1", new JArray { 44, _id });
    }
}
