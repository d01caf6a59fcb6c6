// Stand-in for the Cinemachine package (CinemachineVirtualCamera, LensSettings, CinemachineConfiner2D,
// CinemachineBasicMultiChannelPerlin): they hold what the scripts set (follow target, lens size, bounding shape,
// noise gains). No camera is moved by them. Not the package.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 10f };
        public Transform Follow { get; set; }

        // The pipeline's components live on the camera's object or below it (Cinemachine keeps them on a hidden child).
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>(true);
    }

    public class CinemachineConfiner2D : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;
        public void InvalidateCache() { }
    }
}
