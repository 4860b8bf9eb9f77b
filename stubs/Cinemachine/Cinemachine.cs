// Stand-in for the Cinemachine package (not its code): a virtual camera keeps its lens, and the
// noise component keeps its gain.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 60f };

        // Found on the camera or one of its children.
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase { return GetComponentInChildren<T>(); }
    }
}
