/*
 * Scrolls _mayList left at _speedMay units per second and snaps its local x back to 0 once it
 * drops below -100; at speed 3 one loop lasts about 33 seconds.
 */
using System;
using TMPro;
using UnityEngine;

namespace Script.Main.Loading {
    public class MayUI : MonoBehaviour {
        [SerializeField] private GameObject _mayList;
        [NonSerialized] private float _speedMay = 3f;

        void Update()
        {
            Vector3 speed = this._mayList.GetComponent<RectTransform>().localPosition;
            speed.x -= this._speedMay * Time.deltaTime;
            if (speed.x < -100f)
            {
                speed.x = 0f;
            }

            this._mayList.GetComponent<RectTransform>().localPosition = speed;
        }
    }
}
