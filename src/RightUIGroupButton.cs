/*
 * One menu button. UpdateData stores its action, label key and shortcut, then sets the label text
 * and the shortcut badge. ButtonClick runs the stored action with a null-safe invoke, and
 * StartTween and StopTween pulse the background's scale.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RightUIGroupButton : MonoBehaviour
{
    private Action _t;
    [SerializeField] private Button _button;
    [SerializeField] private Image _background;
    [SerializeField] private TextMeshProUGUI _text;
    [SerializeField] private TextMeshProUGUI textKey;
    [SerializeField] private GameObject _textGb;
    [SerializeField] private GameObject gameObkey;

    private string _nameOb = "";
    private string _keyShort = "";

    public void ButtonClick()
    {
        _t?.Invoke();
    }

    public string GetKey()
    {
        return _keyShort;
    }

    public void GameObjectKeyCode()
    {
        // The badge shows only when a shortcut exists and the theme is 0; any other theme value
        // hides it.
        if (_keyShort.Length <= 0 || Setting.Int("theme") != 0)
        {
            gameObkey.SetActive(false);
            return;
        }

        gameObkey.SetActive(true);
    }

    public string GetName()
    {
        return _nameOb;
    }

    private Tween _tween;

    public void StopTween()
    {
        _tween?.Kill();
        _tween = null;

        _background.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    public void StartTween()
    {
        // This guard stops a second call from stacking another looping tween on the same
        // transform.
        if (_tween != null)
        {
            return;
        }

        // Scales to 1.2 over 0.2 s and back, looping without end (-1) until StopTween kills it and
        // resets the scale to 1.
        _tween = _background.gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).SetLoops(-1, LoopType.Yoyo);
    }

    public void UpdateImages(RefenceImages t)
    {
        _background.sprite = t.normal;
        _button.image.sprite = t.normal;
        // Highlighted and pressed states show the hover sprite; selected and disabled states use
        // the normal sprite.
        _button.spriteState = new SpriteState()
        {
            highlightedSprite = t.hover,
            pressedSprite = t.hover,
            selectedSprite = t.normal,
            disabledSprite = t.normal,
        };
    }

    public void UpdateData(DefineMenu k)
    {
        _t = k.action;
        _nameOb = k.nameText;
        _keyShort = k.key;
        textKey.text = _keyShort;

        SetName();
        GameObjectKeyCode();
    }

    public void SetName()
    {
        // The text is resolved through Msg.Sub on every call, so calling this again through
        // UpdateTxt picks up new text.
        _text.text = Msg.Sub(_nameOb);
    }
}
