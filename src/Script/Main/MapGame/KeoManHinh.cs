/*
 * Lets the player drag the screen to look around, and sweeps the view upward after a map load. The
 * virtual camera switches between following Cache.My and following the helper object theThan.
 * EventTriggerDown, Drag and Up move theThan with the pointer while a press lasts.
 * UpdateColliderMap starts Com, which sets _noActive to block input while it raises the view from
 * the lowest ground piece to the player.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

namespace Script.Main.MapGame
{
    public class KeoManHinh : MonoBehaviour
    {
        public static KeoManHinh Instance;
        private float _preX = 0;
        private float _preY = 0;
        private bool _hold = false;
        
        [SerializeField] private GameObject theThan;
        
        [SerializeField] private CinemachineVirtualCamera virtualCamera;
        private void Awake()
        {
            Instance = this;
        }

        private IEnumerator Com()
        {
            _noActive = true;
            // Polls every 0.1 s until ground pieces exist, then finds the lowest y among them.
            while (CacheGameObject.ListDat.Count==0)
            {
                yield return new WaitForSeconds(0.1f);
            }
            var npY = CacheGameObject.ListDat[0].transform.position.y;
            for (int i = 0; i < CacheGameObject.ListDat.Count; i++)
            {
                var npDat=CacheGameObject.ListDat[i].transform.position;
                if (npDat.y < npY)
                {
                    npY = npDat.y;
                }
            }

            // The camera sweeps only when the player is more than 0.5 above that lowest y;
            // otherwise input is unblocked at once.
            if (npY+0.5f < Cache.My.transform.position.y)
            {
                TheThan();
                theThan.transform.position = new Vector3(Cache.My.transform.position.x, npY,Cache.My.transform.position.z);
                while (Cache.My.transform.position.y >theThan.transform.position.y)
                {
                    var v =  theThan.gameObject.transform.position.y;
                    var v2 = Cache.My.GetJump();
                    // Each 0.01 s step rises by 5% of GetJump(), so a value of 10 gives 0.5 units
                    // per step. The loop ends only when theThan reaches the player's height, so it
                    // needs a positive value while the player is above.
                    var npVitri = v + (v2*0.05f);
                    theThan.transform.position = new Vector3(Cache.My.transform.position.x, npVitri,Cache.My.transform.position.z);
                    yield return new WaitForSeconds(0.01f);
                }

                theThan.transform.position = Cache.My.gameObject.transform.position;




                TheThan(false);
            }

            _noActive = false;
            yield return null;
        }

        public void UpdateColliderMap()
        {
            StartCoroutine(Com());
        }
        public void TheThan(bool c=true)
        {
            if (c)
            {
                virtualCamera.Follow = theThan.transform;
            }
            else
            {
                virtualCamera.Follow = Cache.My.transform;
            }
        }
        private bool _noActive = false;

        public void EventTriggerDown()
        {
            if (!Cache.My)
            {
                return;
            }

            if (_noActive)
            {
                return;
            }
            var mousePosition = Input.mousePosition;

            _hold = true;
            _preX = mousePosition.x;
            _preY = mousePosition.y;

            // Placing theThan on the player first keeps the view from jumping when the follow
            // target changes.
            theThan.transform.position=Cache.My.gameObject.transform.position;
            
            virtualCamera.Follow = theThan.transform;

        }
        public void Drag()
        {
            var mousePosition = Input.mousePosition;
            if (_noActive)
            {
                return;
            }
            if (_hold)
            {
                // Pointer movement is inverted and divided by 100, so dragging 200 px to the right
                // moves theThan 2 units to the left.
                var newX = _preX - mousePosition.x;
                var newY = _preY - mousePosition.y;
                newX=(float) newX / 100;
                newY=(float) newY / 100;
                

                var npColli = theThan.transform.position;
                npColli.x += newX;
                npColli.y += newY;

                // A step that would reach or pass a map edge is dropped entirely. _preX and _preY
                // stay unchanged, so the next event measures from the older point.
                if (npColli.y <= Cache.MapSize.MinY)
                {
                    return;
                }
                if (npColli.y >= Cache.MapSize.MaxY)
                {
                    return;
                }
                if (npColli.x <= Cache.MapSize.MinX)
                {
                    return;
                }
                if (npColli.x >= Cache.MapSize.MaxX)
                {
                    return;
                }
                theThan.transform.position=npColli;
                _preX = mousePosition.x;
                _preY = mousePosition.y;
            }
            
        }
        public void Up()
        {
            
            if (_noActive)
            {
                return;
            }
            var mousePosition = Input.mousePosition;
            _hold = false;
            if (Cache.My)
            {
                // On release the camera follows the player again.
                virtualCamera.Follow=Cache.My.transform;
            }
        }
    }
}
