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
						// Each step adds speed × direction × this frame's delta only; e.g. at 60
						// fps with direction (1,0,0) the angle grows about 0.67 degrees per step.
						actualRotation.x += speed * rotationDirection.x * Time.deltaTime;
						actualRotation.y += speed * rotationDirection.y * Time.deltaTime;
						actualRotation.z += speed * rotationDirection.z * Time.deltaTime;
						transform.localRotation = Quaternion.Euler (actualRotation);
					}
				}
			}
			updateCounter -= Time.deltaTime;
		}
	}
}
