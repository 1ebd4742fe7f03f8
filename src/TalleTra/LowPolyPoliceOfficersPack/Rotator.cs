/*
 * Spins the object about its local axes at rotationVector degrees per second.
 */
using UnityEngine;

namespace TalleTra.LowPolyPoliceOfficersPack
{
    public class Rotator : MonoBehaviour
    {
        public Vector3 rotationVector = Vector3.zero;

        private void Update()
        {
            transform.Rotate(rotationVector * Time.deltaTime);
        }
    }
}
