/*
 * Keeps a prop frozen until a vehicle bumps it, then lets physics move it and snaps it back to its
 * start pose once the main character is far enough away.
 */
using UnityEngine;


namespace ZENVOVIK
{
	public class AutorestorableObject : MonoBehaviour
	{
		private Vector3 basePosition;
		private Quaternion baseRotation;
	
		private Rigidbody mainRigidbody;
	
		// Use this for initialization
		void Start ()
		{
			basePosition = transform.position;
			baseRotation = transform.rotation;
		
			mainRigidbody = gameObject.GetComponent<Rigidbody>();
			mainRigidbody.isKinematic = true;
		
			if(!MainDefines.AUTORESTORABLE_OBJECTS_ALLOWED)
			{
				this.enabled = false;
			}
		}
		
		void OnCollisionEnter(Collision col)
		{
			// Checked again here because Unity still sends collision events to a disabled
			// component.
			if(MainDefines.AUTORESTORABLE_OBJECTS_ALLOWED)
			{
				GenericVehicle gvFather = col.transform.GetParentGenericVehicle();
			
			
				if(gvFather)
				{
					mainRigidbody.isKinematic = false;
				}
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
			if(!mainRigidbody.isKinematic)
			{
				float distance = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position,transform.position);
			
				// Runs only while the body is non-kinematic, so nothing is measured until a
				// vehicle has hit the prop.
				if(distance >= MainDefines.AUTORESTORABLE_OBJECTS_ACTIVATION_DISTANCE)
				{
					transform.position = basePosition;
					transform.rotation = baseRotation;
					mainRigidbody.isKinematic = true;
				}
			}
		}
	}
}
