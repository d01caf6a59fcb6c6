/*
 * Snaps a Cinemachine virtual camera and the main camera onto the local player once per session,
 * then lets the virtual camera follow that player. It also rebuilds the confiner bounds when the
 * map or zoom changes, applies Perlin shake, and keeps a minimap camera inside the bounds.
 * UpdateLoop is the per-frame entry point: it advances the cached server clock and, while a player
 * exists, runs the movement, joystick and hotkey handling inherited from InputGameEventKey.
 */
using Cinemachine;
using DG.Tweening;
using Script.Evtavel;
using Script.Main.InputGameEvent;
using UnityEngine;
using UnityEngine.U2D;

namespace Script.Main
{
    public class CameraGame : InputGameEventKey
    {
        [SerializeField] private CinemachineVirtualCamera _camera;
        [SerializeField] private PolygonCollider2D _cameraCollider;
        [SerializeField] private CinemachineConfiner2D confiner;
        [SerializeField] private Camera mainCamera;
        [SerializeField] private Camera MiniCamera;
        public static CameraGame Instance;
        /// <summary>
        /// True once the cameras have been snapped to the current player. UpdateLoop clears it when
        /// Cache.Id becomes null, so the next player is snapped again.
        /// </summary>
        private bool _updateSpriteToCamera = false;

        public CinemachineVirtualCamera GetCameraVirtual()
        {
            return _camera;
        }

        public void Call1(float duration, float noise = 1f)
        {
            UpdateNoise(duration);
        }

        public float GetSizeCamera()
        {
            return _camera.m_Lens.OrthographicSize;
        }

        private void UpdateNoise(float duration)
        {
            // The argument becomes the noise amplitude and the frequency is fixed at 5, so passing
            // 0 (as ResetKey does) stops the shake.
            _camera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = duration;
            _camera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_FrequencyGain = 5f;
        }
    
        private void Awake()
        {
            Instance = this;
        }

        public Camera GetCamera()
        {
            return mainCamera;
        }

        public void SetKeyEvent(string key, bool b)
        {
            KeyEvent[key] = b;
        }

        public void Land()
        {
            gameObject.transform.DOShakePosition(0.3f, 0.3f);
        }

        public void Resize(Vector2[] point, Vector3 size)
        {
            _cameraCollider.points = point;
            _cameraCollider.transform.position = size;
            // Confiner2D caches the shape it computes from the collider; without invalidating that
            // cache the camera would keep clamping to the old bounds.
            confiner.InvalidateCache();
        }

        public void UpdateSizeCamera(float size)
        {
            _camera.m_Lens.OrthographicSize = size;
            // The confined area depends on the lens size, so the cache is rebuilt after a zoom as
            // well.
            confiner.InvalidateCache();
        }

        public float GetCameraSize(float size)
        {
            return _camera.m_Lens.OrthographicSize;
        }

        public float GetTileNhanVat()
        {
            if (Cache.Id == null)
            {
                return 0;
            }
            float y = Cache.My.gameObject.transform.position.y;
            float h = Instance.GetCamera().pixelHeight;
            // Player world y divided by screen pixel height, times 100, so y 5 on a 1000-pixel
            // screen returns 0.5.
            return y / h * 100f;
        }

        private void UpdateSprite()
        {
            if (!Cache.My)
            {
                return;
            }
            _updateSpriteToCamera = true;
            Transform transform = Cache.My.transform;
            _camera.transform.position = new Vector3(transform.position.x, transform.position.y, _camera.transform.position.z);
            mainCamera.transform.position = new Vector3(transform.position.x, transform.position.y, mainCamera.transform.position.z);
            // Both cameras are moved before Follow is set, so the view starts on the player rather
            // than at its previous position.
            _camera.Follow = transform;
        }

        public void ResetKey()
        {
            KeyEvent["Left"] = false;
            KeyEvent["Right"] = false;
            KeyEvent["Up"] = false;
            KeyEvent["Down"] = false;
            UpdateNoise(0f);
            UpdateKeyToServer();
        }

        private void MiniMapUpdate()
        {
            Bounds cameraBounds = confiner.m_BoundingShape2D.bounds;
            Vector3 playerPosition = mainCamera.transform.position;
            float cameraWidth = MiniCamera.orthographicSize * MiniCamera.aspect;
            float cameraHeight = MiniCamera.orthographicSize;
            // The minimap centre may range over the confiner bounds shrunk by its half-width
            // (orthographic size times aspect) and half-height. For example, bounds x 0..100 with
            // size 10 and aspect 1.5 allow x from 15 to 85.
            float minX = cameraBounds.min.x + cameraWidth;
            float maxX = cameraBounds.max.x - cameraWidth;
            float minY = cameraBounds.min.y + cameraHeight;
            float maxY = cameraBounds.max.y - cameraHeight;

            float clampedX = Mathf.Clamp(playerPosition.x, minX, maxX);
            float clampedY = Mathf.Clamp(playerPosition.y, minY, maxY);
            MiniCamera.transform.position = new Vector3(clampedX, clampedY, MiniCamera.transform.position.z);
        }

        public void UpdateLoop()
        {
            MiniMapUpdate();
            KeyUp();
            // Cache.Time starts ticking only once it is non-zero. Each frame adds the local time
            // elapsed since Cache.LastGetTime.
            if (Cache.Time != 0)
            {
                long time = Function.GetTimeLocal();
                Cache.Time += time - Cache.LastGetTime;
                Cache.LastGetTime = time;
            }
            // While the loading screen is open, keys are cleared and sent every frame and nothing
            // after this runs.
            if (CallUI.UI("LoadingUI"))
            {
                ResetKey();
                return;
            }
            // The player is gone after the camera was following it, so the flag is cleared
            // (letting UpdateSprite run for the next player) and the inherited jumUp and roiTuDo
            // flags are reset.
            if (_updateSpriteToCamera && Cache.Id == null)
            {
                _updateSpriteToCamera = false;
                jumUp = false;
                roiTuDo = true;
            }

            if (Cache.Id == null)
            {
                return;
            }
        
            if (!_updateSpriteToCamera && Cache.Id != null)
            {
                UpdateSprite();
            }

            if (Cache.My)
            {
                Shake.CallUpdate1();
                UpdateMove();
                UpdateJoySticker();
                HotKeyInPutServer();
                // One-shot flag: NamDatKhiVaoMap runs once after Cache.RenderBaseMap is set, and
                // then the flag is cleared.
                if (Cache.RenderBaseMap)
                {
                    NamDatKhiVaoMap();
                    Cache.RenderBaseMap = false;
                }
            }
        }
    }
}
