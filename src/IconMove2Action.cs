/*
 * Moves the icon clockwise around the same ±20.9 by ±18.7 rectangle as IconMove1Action, 0.5
 * seconds per leg, forever. It begins with the right and bottom legs, so the two icons travel the
 * same path half a lap apart.
 */
using UnityEngine;
using DG.Tweening;
public class IconMove2Action : MonoBehaviour
{
    float xMin = -20.9f;
    float xMax = 20.9f;
    float yMin = -18.7f;
    float yMax = 18.7f;
    float _time = 0.5f;
    private void Start() {
        RectTransform me = gameObject.GetComponent<RectTransform>();

        Sequence sq = DOTween.Sequence();
        sq.Append(me.DOAnchorPosX(xMax,_time));
        sq.Append(me.DOAnchorPosY(yMin,_time));
        sq.Append(me.DOAnchorPosX(xMin,_time));
        sq.Append(me.DOAnchorPosY(yMax,_time));
        sq.SetLoops(-1);
        sq.Play();
    }
}
