// Stand-in for the WaypointProgressTracker of Unity's standard assets (Utility), in the modified
// form the game's MoveObject derives from (protected virtual Start/Update, visible progressNum):
// it keeps a target transform on the circuit's current waypoint, turned to face the next one, and
// moves on to the next waypoint when this object comes within pointToPointThreshold of it.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class WaypointProgressTracker : MonoBehaviour
    {
        public WaypointCircuit circuit;
        public Transform target;
        public float pointToPointThreshold = 4f;
        public int progressNum;

        protected virtual void Start()
        {
            if (target == null)
            {
                target = new GameObject(name + " Waypoint Target").transform;
            }
            progressNum = 0;
            PlaceTarget();
        }

        protected virtual void Update()
        {
            Transform[] points = Points();
            if (points == null || target == null)
            {
                return;
            }
            if (progressNum < 0 || progressNum >= points.Length)
            {
                progressNum = 0;
            }
            if (Vector3.Distance(transform.position, points[progressNum].position) < pointToPointThreshold)
            {
                progressNum = (progressNum + 1) % points.Length;
            }
            PlaceTarget();
        }

        private Transform[] Points()
        {
            if (circuit == null)
            {
                return null;
            }
            Transform[] points = circuit.Waypoints;
            return points != null && points.Length > 0 ? points : null;
        }

        private void PlaceTarget()
        {
            Transform[] points = Points();
            if (points == null || target == null)
            {
                return;
            }
            Transform current = points[progressNum % points.Length];
            Transform next = points[(progressNum + 1) % points.Length];
            target.position = current.position;
            Vector3 direction = next.position - current.position;
            if (direction.magnitude > 1e-5f)
            {
                target.rotation = Quaternion.LookRotation(direction);
            }
        }
    }
}
