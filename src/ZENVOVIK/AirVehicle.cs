/*
 * Flies a plane or helicopter by setting its Rigidbody velocity and rotation directly on each
 * physics step. FixedUpdate acts only while the main pedestrian is alive and this vehicle is the
 * main character. It turns input into upward and forward speeds, a world yaw, and a visual bank on
 * the MainBody child. An unmanned vehicle on the ground is held still.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{	
	public class AirVehicle : GenericVehicle 
	{
		bool action_upWard;
		bool action_forward;
		bool action_moveRight;
		bool action_moveLeft;


		public static int SELECTED_AIR_CONTROLLER = 0;

		/// <summary>
		/// Speeds are units per second along world up and the vehicle's forward; lateralRotation is
		/// the yaw in degrees and glideRotation the bank shown on MainBody.
		/// </summary>
		float upwardVelocity;
		float forwardVelocity;
		float lateralRotation;
		float glideRotation;
		/// <summary>
		/// Seconds spent airborne with the pilot inside; reset to zero on the ground or when the
		/// vehicle is empty.
		/// </summary>
		float flyingCounter;

		Quaternion initialRotation;

		Rigidbody rigidBody;
		Transform MainBody;

		AudioSource actualAudio;
		bool isGrounded;

		float soundCounter = 5.0f;
		public float leavingOffset = 2.5f;

		/// <summary>
		/// Landing and goToFly each last a single physics step before becoming grounded and flying.
		/// </summary>
		enum cState
		{
			landing,
			grounded,
			goToFly,
			flying,
		}
		cState state = cState.grounded;

		protected override void StartExtended()
		{
			rigidBody = gameObject.GetComponent<Rigidbody> ();
			MainBody = BasicFunctions.GetTransformInChildsByName (transform, "MainBody");
			initialRotation = transform.localRotation;
			if (IsGrounded ()) {
				state = cState.grounded;
			} else {
				state = cState.flying;
			}
			actualAudio = gameObject.GetComponent<AudioSource> ();
			cameraLookAtOffset = new Vector3(0, 1.48f, 0);
			cameraLookAtExtraOffset = Vector3.zero;
			if (controllableType == cControllableType.plane) {
				cameraFOV = 112;
			}
		}

		public override bool GetMainPedestrianNear()
		{	
			return (MainPedestrianNearCounter > 0) && WeCanLeaveIt ();
		}


		public override Vector3 GetBasicLeavingPosition()
		{
			// E.g. with leavingOffset 2.5 the exit point is 2.5 units to the vehicle's left and
			// 0.5 below its origin.
			return transform.position - leavingOffset * transform.right - 0.5f*Vector3.up;
		}

		public override bool WeCanLeaveIt()
		{
			return true;
		}

		void OnCollisionEnter(Collision col)
		{
			if (!col.collider.CompareTag (Tag.PLAYER)) {
				// Climbing into anything but the player, or touching an Ocean-tagged collider at
				// any speed, spawns an explosion and disables the vehicle.
				if (upwardVelocity > 0 || col.collider.CompareTag(Tag.OCEAN)) {
					m_Explosion.Spawn (transform.position);
					DisableOnDamage ();
				}
			}
		}

		void FixedUpdate()
		{
			if (MainManager.MAIN_MANAGER) {
				if (Pedestrian.MAIN_PEDESTRIAN) {
					isGrounded = IsGrounded ();
					bool mainPedestrianInside = false;
					if (MainManager.MAIN_MANAGER.mainCharacter.gameObject == gameObject) {
						if (Pedestrian.MAIN_PEDESTRIAN.GetAlive ()) {
							mainPedestrianInside = true;
						}
					}
					if (Swimming) {
						// PingPong runs from 0 to 0.11, so the body bobs between 0.23 and 0.34
						// units below its rest position.
						MainBody.localPosition = (-0.23f - Mathf.PingPong (0.12f * Time.time, 0.11f)) * Vector3.up;
					} else {
						MainBody.localPosition = Vector3.zero;
					}
					if (!mainPedestrianInside) {
						if (isGrounded) {
							// An unmanned aircraft on the ground has its motion zeroed each step,
							// so it stays parked.
							rigidBody.velocity = Vector3.zero;
							rigidBody.angularVelocity = Vector3.zero;
						}
					}
					if (mainPedestrianInside && !isGrounded) {
						flyingCounter += Time.deltaTime;
					} else {
						flyingCounter = 0;
					}
					if (actualAudio && soundCounter <= 0) {
						if (mainPedestrianInside) {
							if (!actualAudio.isPlaying) {
								actualAudio.Stop ();
								actualAudio.Play ();
							}
						} else {
							actualAudio.Stop ();
						}
					} else {
						soundCounter -= Time.deltaTime;
					}
					if (mainPedestrianInside) {
						action_moveRight = CrossPlatformInputManager.GetButton ("AirRight");
						action_moveLeft = CrossPlatformInputManager.GetButton ("AirLeft");

						if (controllableType == cControllableType.helicopter) {
							if (InputManager.INPUT_MANAGER.upwardVelocity > 0) {
								action_upWard = true;
								if (InputManager.INPUT_MANAGER.forwardVelocity > 0) {
									action_forward = true;
								} else {
									if (forwardVelocity <= 0) {
										forwardVelocity = 0;
									} else {
										forwardVelocity -= 4 * Time.deltaTime;
									}
									action_forward = false;
								}
							} else {
								// With no positive upward input the raw input is doubled, so input
								// −3 gives −6 units per second; forward speed drops by 1 per
								// physics step, not per second.
								upwardVelocity = InputManager.INPUT_MANAGER.upwardVelocity * 2;
								if (forwardVelocity <= 0) {
									forwardVelocity = 0;
								} else {
									forwardVelocity--;
								}
								action_forward = false;
								action_upWard = false;
							}
						}
						if (action_upWard) {
							if (isGrounded) {		
								if (controllableType == cControllableType.helicopter) {
									upwardVelocity = 2;
								}
							} else {
								// The cap only catches a value already above 9, so 12 becomes 9;
								// otherwise the current upward input is copied straight in.
								// Forward speed below follows the same pattern with a cap of 30,
								// but only while climbing.
								if (upwardVelocity > 9) {
									upwardVelocity = 9;
								} else {
									upwardVelocity = InputManager.INPUT_MANAGER.upwardVelocity;
								}
							}
						}
						if (action_forward) {
							if (isGrounded) {
								if (controllableType == cControllableType.helicopter) {
									forwardVelocity = 0;
								}
							} else {
								if (action_upWard) {
									if (forwardVelocity > 30) {
										forwardVelocity = 30;
									} else {
										forwardVelocity = InputManager.INPUT_MANAGER.forwardVelocity;
									}
								}
							}
						}
						// Yaw rate in degrees per second; it is zero on the ground for a
						// helicopter, and for a plane slower than 10.
						float lMaxLateralRotation = 60;
						if (isGrounded && controllableType == cControllableType.helicopter) {
							lMaxLateralRotation = 0;
						}
						if (isGrounded && controllableType != cControllableType.helicopter && forwardVelocity < 10) {
							lMaxLateralRotation = 0;
						}
						if (action_moveRight) {
							glideRotation += 60 * Time.deltaTime;
							lateralRotation += lMaxLateralRotation * Time.deltaTime;
						} else if (action_moveLeft) {
							glideRotation -= 60 * Time.deltaTime;
							lateralRotation -= lMaxLateralRotation * Time.deltaTime;
						}
						else {
							// Without turn input the bank eases back toward zero at 40 degrees per
							// second and snaps to exactly zero instead of overshooting.
							if (glideRotation > 0) {
								glideRotation -= 40 * Time.deltaTime;
								if (glideRotation <= 0) {
									glideRotation = 0;
								}
							}
							if (glideRotation < 0) {
								glideRotation += 40 * Time.deltaTime;
								if (glideRotation > 0) {
									glideRotation = 0;
								}
							}
						}
						if (isGrounded) {
							glideRotation = 0;
						} else {
							if (glideRotation > 25) {
								glideRotation = 25;
							}
							if (glideRotation <= -25) {
								glideRotation = -25;
							}
						}
						// Above 360 the yaw jumps to 0 and below 0 it jumps to 360, so −0.5
						// becomes 360.
						if (lateralRotation > 360) {
							lateralRotation = 0;
						} else if (lateralRotation < 0) {
							lateralRotation = 360;
						}
						// The velocity is replaced rather than added to, so gravity and collision
						// impulses do not build up while piloted.
						rigidBody.velocity = forwardVelocity * transform.forward + upwardVelocity * Vector3.up;

						// Rebuilding the rotation from the start rotation plus a world yaw on
						// every step discards any pitch or roll the physics introduced.
						transform.localRotation = initialRotation;
						transform.Rotate (new Vector3 (0, lateralRotation, 0), Space.World);

						MainBody.localRotation = Quaternion.identity;

						// Only the MainBody child is tilted, so the visible body banks while the
						// root keeps its yaw-only rotation.
						MainBody.Rotate (new Vector3 (0, 0, -glideRotation), Space.World);

						switch (state) {
						case cState.landing:
							state = cState.grounded;
							break;
						case cState.grounded:
							if (!IsGrounded ()) {
								state = cState.goToFly;
							}
							break;
						case cState.goToFly:
							state = cState.flying;
							break;
						case cState.flying:
							if (IsGrounded ()) {
								state = cState.landing;
							}
							break;
						}
					}
				}
			}
		}
	}
}
