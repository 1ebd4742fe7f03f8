/*
 * Detaches a shadow projector from its parent and, each late frame, places it at the parent's
 * position turned by the parent's yaw. It is drawn only within 40 units of the main character.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class BlobShadow : MonoBehaviour 
	{
		Transform originalFather;
		Quaternion originalRotation;

		void Start()
		{
			originalFather = transform.parent;
			originalRotation = transform.rotation;
			transform.parent = null;
		}
		void LateUpdate()
		{
			float lDistance = Vector3.Distance (MainManager.MAIN_MANAGER.mainCharacter.transform.position, transform.position);
			GetComponent <Projector> ().enabled = lDistance < 40;
			transform.position = originalFather.transform.position;
			transform.rotation = originalRotation;
			transform.Rotate (new Vector3 (0, 0, -originalFather.transform.eulerAngles.y));
		}		
	}
}
