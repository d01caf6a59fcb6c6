/*
 * Shows one clan icon with its ruby cost. UpdateIndex reads the entry at an index of
 * Clan.IconCost, fills the cost text and starts loading the avatar, which stays hidden until
 * loading finishes. Click passes that stored index back to ClanCreateBox.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ClanIconChildControllers : MonoBehaviour
{
    [SerializeField] GameObject active;
    [SerializeField] TextMeshProUGUI textCost;
    [SerializeField] Image icon;
    /// <summary>
    /// Stays -1 until UpdateIndex runs, so a click before then passes -1.
    /// </summary>
    int _i = -1;

    public void Active(bool t)
    {
        active.SetActive(t);
    }
    public void UpdateIndex(int i)
    {
        icon.gameObject.SetActive(false);
        ClassIconCost data = Clan.IconCost[i];
        this._i = i;
        textCost.text = Cover.NumberFormat(data.ruby);
        UpdateAvatar(data.icon, data.sheet);
    }

    /// <summary>
    /// A sheet count of 1 or less loads a single sprite. Larger counts reuse an existing clip with
    /// the same name, or slice the texture into that many sprites and play them as a new clip.
    /// </summary>
    async void UpdateAvatar(string src, int num)
    {
        if (num <= 1)
        {
            icon.sprite = await Script.Evtavel.Evtavel.GetSprite(src);
        }
        else
        {
            icon.gameObject.AddComponent<AnimationScript>();
            AnimationScript play = icon.GetComponent<AnimationScript>();
            play.UI(true);

            string nameClip = src + "_clanUI";
            if (DrawUI.CheckClip(nameClip))
            {
                play.AddClip(nameClip);
                play.Play(nameClip);
            }
            else
            {
                System.Collections.Generic.List<Sprite> sprites = DrawUI.CreateListSpriteY(await Script.Evtavel.Evtavel.GetTexture(src), num);
                play.CreateClip(nameClip, sprites, 0.1f);
                play.Play(nameClip);
            }
        }
        icon.gameObject.SetActive(true);
    }
    public void Click()
    {
        ClanCreateBox.Instance.ClickIcon(this._i);
    }
}
