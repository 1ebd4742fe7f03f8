/*
 * On Start, walks the whole child hierarchy, enabling projection on every CharacterJoint and
 * scaling every Rigidbody's mass by massMultiplier.
 */
using UnityEngine;

namespace TalleTra.LowPolyPoliceOfficersPack
{
    public class RagdollConfigurator : MonoBehaviour
    {
        public float massMultiplier = 6f;

        private void Start()
        {
            ChangeAllChildJoints(transform);
        }

        public void ChangeAllChildJoints(Transform src)
        {
            if (src.GetComponent<CharacterJoint>()) src.GetComponent<CharacterJoint>().enableProjection = true;
            // Multiplies the current mass, so repeated calls compound: 2 becomes 12, then 72.
            if (src.GetComponent<Rigidbody>()) src.GetComponent<Rigidbody>().mass = massMultiplier * src.GetComponent<Rigidbody>().mass;
            foreach (Transform child in src) ChangeAllChildJoints(child);
        }
    }
}
