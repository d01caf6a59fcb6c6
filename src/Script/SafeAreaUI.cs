/*
 * Fits the RectTransform to the device safe area once, in Awake, by turning Screen.safeArea pixels
 * into 0–1 anchors. A 1000-pixel safe width on a 1080-pixel screen gives anchors from 0 to about
 * 0.926.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Script
{
    public class SafeAreaUI : MonoBehaviour
    {
        private RectTransform rectTransform;
        private Rect safeArea;
        private Vector2 minAnchor;
        private Vector2 maxAnchor;

        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            safeArea = Screen.safeArea;
            minAnchor = safeArea.position;
            maxAnchor = safeArea.position + safeArea.size;
            minAnchor.x /= Screen.width;
            minAnchor.y /= Screen.height;
            maxAnchor.x /= Screen.width;
            maxAnchor.y /= Screen.height;
            rectTransform.anchorMin = minAnchor;
            rectTransform.anchorMax = maxAnchor;
        }
    }
}
