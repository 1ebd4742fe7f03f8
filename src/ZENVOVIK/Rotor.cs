/*
 * Spins a rotor at 4500 degrees per second and loops its audio only while its parent vehicle is
 * the main character; otherwise it resets the rotation and stops the sound.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class Rotor : MonoBehaviour
	{
		public Vector3 rotateVector = Vector3.up;
		GenericVehicle genericVehicle;
		public static Rotor ROTOR = null;
		AudioSource actualAudio;

		void Start()
		{
			// ROTOR holds whichever instance started last.
			ROTOR = this;
			genericVehicle = BasicFunctions.GetParentGenericVehicle (transform);
			actualAudio = GetComponent <AudioSource> ();
		}

		void Update()
		{
			if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter.gameObject == genericVehicle.gameObject) {
				transform.Rotate (rotateVector, 4500 * Time.deltaTime);
				if (actualAudio) {
					if (!actualAudio.isPlaying) {
						actualAudio.Stop ();
						actualAudio.Play ();
					}
				}
			} else {
				transform.localRotation = Quaternion.identity;
				if (actualAudio) {
					actualAudio.Stop ();
				}
			}
		}
	}
}
