// Stand-in for the WaypointCircuit of Unity's standard assets (Utility): a closed loop of
// waypoint transforms. If no waypoints are set, the children of this transform are taken in order.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class WaypointCircuit : MonoBehaviour
    {
        public Transform[] waypoints;

        public Transform[] Waypoints
        {
            get
            {
                if (waypoints == null || waypoints.Length == 0)
                {
                    TakeChildren();
                }
                return waypoints;
            }
        }

        /// <summary>Total distance of the closed loop through the waypoints.</summary>
        public float Length
        {
            get
            {
                Transform[] points = Waypoints;
                float length = 0f;
                for (int i = 0; i < points.Length; i++)
                {
                    length += Vector3.Distance(points[i].position, points[(i + 1) % points.Length].position);
                }
                return length;
            }
        }

        private void Awake()
        {
            if (waypoints == null || waypoints.Length == 0)
            {
                TakeChildren();
            }
        }

        private void TakeChildren()
        {
            waypoints = new Transform[transform.childCount];
            for (int i = 0; i < waypoints.Length; i++)
            {
                waypoints[i] = transform.GetChild(i);
            }
        }
    }
}
