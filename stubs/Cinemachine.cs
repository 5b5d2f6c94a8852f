// Stand-in for the Cinemachine package: a virtual camera that stands at its dolly's place on a
// waypoint path, with the main camera following it, and the noise gains that a shake sets.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineTrackedDolly : CinemachineComponentBase
    {
        public float m_PathPosition;
        public CinemachinePath m_Path;
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain;
        public float m_FrequencyGain;
    }

    public class CinemachinePath : MonoBehaviour
    {
        public struct Waypoint
        {
            public Vector3 position;
        }

        public Waypoint[] m_Waypoints = new Waypoint[0];

        /// <summary>
        /// The whole part of pos picks the waypoint and the rest moves towards the next one.
        /// </summary>
        internal Vector3 EvaluatePosition(float pos)
        {
            if (m_Waypoints.Length == 0)
            {
                return transform.position;
            }
            int last = m_Waypoints.Length - 1;
            pos = Mathf.Clamp(pos, 0, last);
            int i = (int)pos;
            Vector3 p = i == last ? m_Waypoints[last].position : Vector3.Lerp(m_Waypoints[i].position, m_Waypoints[i + 1].position, pos - i);
            return transform.TransformPoint(p);
        }
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 5 };

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();

        void LateUpdate()
        {
            CinemachineTrackedDolly dolly = GetComponent<CinemachineTrackedDolly>();
            if (dolly != null && dolly.m_Path != null)
            {
                transform.position = dolly.m_Path.EvaluatePosition(dolly.m_PathPosition);
            }
            Camera cam = Camera.main;
            if (cam != null)
            {
                cam.transform.position = transform.position;
                cam.orthographicSize = m_Lens.OrthographicSize;
            }
        }
    }
}
