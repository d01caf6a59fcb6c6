/*
 * Blinks a win light while active: Update ramps the image alpha from 1 to 0, then 0 to 1, each
 * over fadeDuration. Example: with 0.1 s, alpha is 0.5 after 0.05 s of a fade-out.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TxLightWin : MonoBehaviour
{
    public float fadeDuration = 0.1f;

    private bool fadingOut = true;
    [SerializeField] private Image _image;
    private Tween _fadeTween;
    private float elapsedTime;

    public void CloseWin()
    {
        this.gameObject.SetActive(false);
    }
    public void StartWin()
    {
        this.gameObject.SetActive(true);
    }
    public void SetColor(Color color)
    {
        // Only RGB lasts, since Update rewrites alpha each frame.
        _image.color = color;
    }
    private void Update()
    {
        if (_image == null) return;
        elapsedTime += Time.deltaTime;
        float alpha = Mathf.Lerp(fadingOut ? 1 : 0, fadingOut ? 0 : 1, elapsedTime / fadeDuration);
        _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, alpha);

        if (elapsedTime >= fadeDuration)
        {
            fadingOut = !fadingOut;
            elapsedTime = 0;
        }
    }
}
