/*
 * Fans each Unity frame out to the other systems. Update pings the server about once a second,
 * processes socket events and runs the camera loop. FixedUpdate runs sounds, effects, skills, map
 * culling and a clock check. While "LoadingUI" is open, the game systems are skipped, but socket
 * events are still handled.
 */
using Script.Main.MapGame;
using UnityEngine;

namespace Script.Main
{
    public class GroupLoop : MonoBehaviour
    {
        public static GroupLoop Static;
        [SerializeField] private CameraGame cameraGame;
        [SerializeField] private HoaRoiCuaPhat hoaRoiCuaPhat;
        [SerializeField] private SkillCaching skillCaching;
        [SerializeField] private SocketEvent socketEvent;
        [SerializeField] private CameraBackground cameraBackground;
        [SerializeField] private ManagerSounds managerSounds;
         [SerializeField] private CullingMap cullingMap;
        private float _time = 0f;

        private void Update()
        {

            _time += Time.deltaTime;
            if (_time >= 1)
            {
                // Resetting to 0 rather than keeping the overshoot means pings come slightly more
                // than a second apart.
                _time = 0;
                Socket.CallPingPong();
            }
            socketEvent.UpdateLoop();
            if (CallUI.UI("LoadingUI"))
            {
                cameraGame.ResetKey();
                return;
            }
            cameraGame.UpdateLoop();
        }

        private void Awake()
        {
            Static = this;
        }

        private void LateUpdate()
        {
        }
        
        private void FixedUpdate()
        {
            if (CallUI.UI("LoadingUI"))
            {
                return;
            }
            managerSounds.UpdateLoopFixed();
        
            hoaRoiCuaPhat.UpdateHoaRoiLoop();
            skillCaching.UpdateLoop();
            
            cullingMap.UpdateLoopFixed();
            Dect();
        }
        private int previousTime;
        private int realTime;
        private float gameTime;
        public int timeDiff;
        private bool detected;

        /// <summary>
        /// Counts wall-clock seconds by noticing each change of DateTime.Now.Second and compares
        /// them with summed game time; inside FixedUpdate, Time.deltaTime is the fixed step. When
        /// game time is more than 4 seconds ahead (for example gameTime 16 after 10 counted
        /// seconds), Handles is called, which exits the game if a player is logged in.
        /// </summary>
        private void Dect()
        {
            if (previousTime != System.DateTime.Now.Second)
            {
                realTime++;
                previousTime = System.DateTime.Now.Second;
                timeDiff = (int)gameTime - realTime;
                if (timeDiff > 4 & !detected)
                {
                    detected = true;
                    Handles();
                }
                else if (timeDiff <= 4)
                {
                    detected = false;
                }
            }
            gameTime += Time.deltaTime;
        }

        private void Handles()
        {
            if (Cache.Id != null)
            {
                Script.Main.Screen.TabMenuLeft.submit.ExitGame.CallOnExit();
            }
            detected = false;
        }

        private void Start()
        {
            previousTime = System.DateTime.Now.Second;
            gameTime = 1;
        }
    }
}
