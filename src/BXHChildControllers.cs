/*
 * Fills one row of a ranked list: a label prefixed with "#", the player name, the value text, and
 * a character preview that gets the skin map and then a fixed action name.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

public class BXHChildControllers : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _textTop;
    [SerializeField] private TextMeshProUGUI _textName;
    [SerializeField] private TextMeshProUGUI _textValue;
    [SerializeField] private ShowSpriteUI _showSpriteUI;

    public void SetData(string id, string namePlayer, string value, Dictionary<string, string> skin)
    {
        // The id is shown as passed; BXHControllers sends the 1-based row position here, not the
        // entry's own "id" field.
        _textTop.text = "#" + id;
        _textName.text = namePlayer;
        _textValue.text = value;

        _showSpriteUI.UpdateSkin(skin);
        _showSpriteUI.UpdateAction("dungyen");
    }
}
