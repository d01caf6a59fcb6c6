/*
 * Shows or hides map objects and tracked players depending on whether their box overlaps a window
 * centred on the virtual camera. UpdateSize turns the lens size and screen aspect into the visible
 * world size, shares it through Cache, and makes the window twice as large. UpdateLoopFixed,
 * called from outside, runs UpdateRender only after the camera has moved at least 3 units. Render
 * filters objects by name and then hands them to CheckCulling.
 */
using System.Collections.Generic;
using Cinemachine;
using Newtonsoft.Json.Linq;
using Script.Main.Player;
using UnityEngine;

namespace Script.Main.MapGame
{
    public class CullingMap: MonoBehaviour
    {
        [SerializeField] private CinemachineVirtualCamera virtualCamera;
        [SerializeField] private Camera _camera;
        
        /// <summary>
        /// Width and height of the culling window in world units; UpdateSize overwrites the
        /// inspector values.
        /// </summary>
        [SerializeField] private float x = 30;
        [SerializeField] private float y = 30;

        public void UpdateSize()
        {
            var orthographicSize = virtualCamera.m_Lens.OrthographicSize;
            var aspectRatio = _camera.aspect;

            // Orthographic size is half the view height, so size 5 with aspect 16/9 gives a view
            // of about 17.78 by 10 and a window of about 35.56 by 20.
            var cameraWidth = orthographicSize * aspectRatio * 2f;
            var cameraHeight = orthographicSize * 2f;

            x = cameraWidth;
            y = cameraHeight;
            x *= 2;
            y *= 2;
            
            Cache.CameraSizeHeight = cameraHeight;
            Cache.CameraSizeWidth = cameraWidth;
        }

        /// <summary>
        /// Camera position at the last culling pass. It starts at the zero vector, so the first
        /// pass runs once the camera is at least 3 units from the origin.
        /// </summary>
        private Vector3 _sizeOld;

        [SerializeField]private GameObject listPlayer;

        public static CullingMap Instance;
        private void Awake()
        {
            Instance = this;
        }
        void Start()
        {
            UpdateSize();
        }

        public void UpdateLoopFixed()
        {
            if (_sizeOld != virtualCamera.transform.position)
            {
                // Only x and y count. _sizeOld moves only when a pass runs, so small steps add up
                // until their total reaches 3.
                var vitri = Vector2.Distance(virtualCamera.transform.position, _sizeOld);
                if (vitri     >= 3)
                {
                    UpdateRender();
                    _sizeOld = virtualCamera.transform.position;
                }
            }
        }

        public void UpdateRender()
        {
          
            if (gameObject.transform.childCount >= 1)
            {
                // Only objects two levels below this one are culled; the direct children are not
                // toggled.
                foreach (Transform objecChild in gameObject.transform)
                {
                    foreach (Transform eChild in objecChild)
                    {
                        this.Render(eChild.gameObject);
                    }
                }
            

            }
            // Removing entries while the dictionary is being enumerated would throw, so destroyed
            // players are collected here and removed after the loop.
            var deleteKey = new List<string>();

            foreach (KeyValuePair<string, Player.PlayerBase> keyValuePair in CacheGameObject.Players)
            {
                var data = keyValuePair.Value;
                if (data && data.My.type == "mob")
                {
                    // A mob with hp at or below zero is hidden and skips culling, so camera
                    // movement never turns it back on.
                    var hp = Cover.Int(data.My.info.chiso["hp"]);
                    if (hp <= 0)
                    {
                        data.gameObject.SetActive(false);
                        continue;
                    }
                }
                if (!data)
                {
                    deleteKey.Add(keyValuePair.Key);
                }
                else
                {
                    this.Render(data.gameObject);
                    if (data.My.type == "npc")
                    {
                        data.UpdateTip();
                    }
                }
            }

            foreach (string key in deleteKey)
            {
                CacheGameObject.Players.Remove(key);
            }

            
        }
        private void Render(GameObject list)
        {
            if (Cache.Id == null || !Cache.My)
            {
                return;
            }

            // Objects with these names are never toggled and keep whatever state the scene gives
            // them.
            if (list.name=="map")
            {
                return;
            }
            if (list.name=="dat")
            {
                return;
            }
            if (list.name=="longdat")
            {
                return;
            }
            if (list.name=="grass")
            {
                return;
            }
            if (list.name=="block")
            {
                return;
            }
            if (list.name=="blockup")
            {
                return;
            }
            if (list.name=="background")
            {
                return;
            }

            if (list.name == "show")
            {
                return;
            }
            CheckCulling(list);
        }

        public void CallCullingByName(GameObject t)
        {
            Render(t);
        }

        public void CheckCulling(GameObject list)
        {
       
       
            // cameraNp holds the object's position and transformNp holds the camera's. The
            // object's size comes from localScale rather than its renderer bounds.
            Vector3 cameraNp = list.transform.position;
            Vector3 transformNp = virtualCamera.transform.position;
            Vector3 local = list.transform.localScale;
            var xLN = cameraNp.x + local.x / 2;
            var xLS = cameraNp.x - local.x / 2;
            var yLU = cameraNp.y + local.y / 2;
            var yLD = cameraNp.y - local.y / 2;

            var xSN = transformNp.x + x / 2;
            var xSS = transformNp.x - x / 2;
            var ySU = transformNp.y + y / 2;
            var ySD = transformNp.y - y / 2;

            // Example: the camera is at x 0 and the window is 35.56 wide, so its edges are at
            // ±17.78. An object at x 19 with scale 2 has its left edge at 18, which lies beyond
            // 17.78, so it is hidden.
            if (xLN < xSS || xLS > xSN)
            {
               
                list.SetActive(false);
                    
            }
            else if (yLU < ySD || yLD > ySU)
            {
                list.SetActive(false);
            }
            else
            {
              
                    list.SetActive(true);
                    
                
                
            }
      
        }
    }
}
