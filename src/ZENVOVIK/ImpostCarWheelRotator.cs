/*
 * Spins a wheel about its local axes while the parent vehicle's traffic container is not stopped,
 * stepping at most every 0.1 seconds.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class ImpostCarWheelRotator : MonoBehaviour {
		public Vector3 rotationDirection = Vector3.zero;
		float updateCounter;
		Vector3 actualRotation = Vector3.zero;
		float speed = 40;
		GenericVehicle genericVehicleParent;

		// Use this for initialization
		void Start () {
			// Without a parent vehicle the object deactivates, so Update never sees a null parent.
			genericVehicleParent = BasicFunctions.GetParentGenericVehicle (transform);	
			if (!genericVehicleParent) {
				Debug.Log ("ERROR -> No genericVehicleParent found in " + name);
				gameObject.SetActive (false);
			}
		}

		// Update is called once per frame
		void Update () {
			if (genericVehicleParent.TrafficContainer != null) {
				if (!genericVehicleParent.TrafficContainer.GetStopped ()) {
					if (updateCounter <= 0) {
						updateCounter = 0.1f;
						// Each step adds speed × direction × the 0.1 s step; e.g. with direction
						// (1,0,0) the angle grows 4 degrees per step.
						actualRotation.x += speed * rotationDirection.x * updateCounter;
						actualRotation.y += speed * rotationDirection.y * updateCounter;
						actualRotation.z += speed * rotationDirection.z * updateCounter;
						transform.localRotation = Quaternion.Euler (actualRotation);
					}
				}
			}
			updateCounter -= Time.deltaTime;
		}
	}
}
