/*
 * Moves the icon's anchored position around a rectangle of x ±20.9 and y ±18.7 forever. It tweens
 * x to the left edge, y to the top, x to the right, then y to the bottom, 0.5 seconds per leg.
 * Because x and y change separately, the icon moves along the edges clockwise.
 */
using UnityEngine;
using DG.Tweening;
public class IconMove1Action : MonoBehaviour
{
    float xMin = -20.9f;
    float xMax = 20.9f;
    float yMin = -18.7f;
    float yMax = 18.7f;
    float _time = 0.5f;
    private void Start() {
        RectTransform me = gameObject.GetComponent<RectTransform>();

        Sequence sq = DOTween.Sequence();
        sq.Append(me.DOAnchorPosX(xMin,_time));
        sq.Append(me.DOAnchorPosY(yMax,_time));
        sq.Append(me.DOAnchorPosX(xMax,_time));
        sq.Append(me.DOAnchorPosY(yMin,_time));
        sq.SetLoops(-1);
        sq.Play();
    }
}
