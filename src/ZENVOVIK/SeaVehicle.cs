/*
 * Boat controller that floats on a bobbing water plane and drives from the Water touch buttons.
 * Each physics step, FixedUpdate adds buoyancy at an offset point. It reads input only while this
 * boat is the main character, the main pedestrian is alive and an Ocean trigger was touched within
 * the last half second. It then sets the horizontal velocity from forwardSpeed, leans MainBody
 * into turns and runs the engine audio. OnTriggerStayExtended refreshes the ocean timer, and
 * OnCollisionEnter stops the boat against ground not marked with SolidGroundForSeaVehicles.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{
	public class SeaVehicle : GenericVehicle
	{
		public float waterLevel;
		public float floatHeight;
		public Vector3 buoyancyCentreOffset;
		public float bounceDamp;
		/// <summary>
		/// The lean of MainBody is clamped to ± this many degrees.
		/// </summary>
		public float maxLateralRotation                = 15.0f;
		
		
		private Rigidbody mainRigidbody;
		
		private Transform WaterSplashBig;
		private float forwardSpeed;
		/// <summary>
		/// Seconds of ocean contact left: refreshed to 0.5 on each Ocean trigger stay and lowered
		/// by the step time in FixedUpdate, so steering survives brief gaps in contact.
		/// </summary>
		private float oceanContactTimeLeft;
		private AudioSource actualAudio;
		private bool driveAllowed;
		
		private Transform PedBase;
		private Transform MainBody;
		private float lateralRotation;
		private float backRotation;
		
		protected override void StartExtended ()
		{
			canSwim = false;
			mainRigidbody = GetComponent<Rigidbody>();
			WaterSplashBig = BasicFunctions.GetTransformInChildsByName(transform,"WaterSplashBig");
			actualAudio = this.gameObject.GetComponent<AudioSource>();
			
			PedBase = BasicFunctions.GetTransformInChildsByName(transform,"PedBase");
			MainBody = BasicFunctions.GetTransformInChildsByName(transform,"MainBody");
			
			BasicFunctions.DesactivateChildsRigidBody(PedBase.transform);
			
			// The follow camera copies the main character's cameraFOV every frame, so this sets
			// the view while the boat is driven.
			cameraFOV                       = 45;
		}
		
		public override bool WeCanLeaveIt ()
		{
			return true;
		}

		public override Vector3 GetBasicLeavingPosition ()
		{
			// Drop-off point 3.5 units to the boat's left and half a unit down.
			return (transform.position - 3.5f * transform.right - 0.5f * Vector3.up);
		}
		
		protected override void OnTriggerStayExtended (Collider col)
		{
			if (col.name == "Ocean")
			{
				oceanContactTimeLeft = 0.5f;
			}
		}
		
		void OnCollisionEnter(Collision col)
		{
			if (driveAllowed)
			{
				// While driving, hitting anything without the marker component kills forward
				// speed; marked ground keeps it.
				SolidGroundForSeaVehicles solidCol = col.collider.GetComponent<SolidGroundForSeaVehicles>();
				
				if (!solidCol)
				{
					forwardSpeed = 0.0f;
				}
			}
			
			// Every contact clears spin, whether or not the boat is being driven.
			mainRigidbody.angularVelocity = Vector3.zero;
		}
		
		void FixedUpdate()
		{
			bool goForward                                  = false;
			bool goBack                                     = false;
			bool goLeft                                     = false;
			bool goRight                                    = false;
			Vector3 targetVelocity                          = mainRigidbody.velocity;
			
			if (MainManager.MAIN_MANAGER && Pedestrian.MAIN_PEDESTRIAN)
			{
				if (MainManager.MAIN_MANAGER.mainCharacter)
				{
					// The seated-driver object shows only when the main character's SpecialIndex
					// matches this boat's.
					PedBase.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.SpecialIndex == this.SpecialIndex);
				}
				
				driveAllowed                                = (MainManager.MAIN_MANAGER.mainCharacter && MainManager.MAIN_MANAGER.mainCharacter.gameObject == this.gameObject && Pedestrian.MAIN_PEDESTRIAN.GetAlive());
				
				// buoyancy
				float waveLevel = waterLevel + Mathf.PingPong(0.5f*Time.time,0.2f);
				// The water surface bobs between waterLevel and waterLevel + 0.2 every 0.8 s.
				// Buoyancy is measured at buoyancyCentreOffset taken into world space.
				Vector3 buoyancyCentreGlobal                = transform.position + transform.TransformDirection(buoyancyCentreOffset);
				// The factor is 1 at the surface and 0 at floatHeight above it. For example,
				// floatHeight 2 with the centre 1 above the wave gives 0.5, and no force is added
				// at or above floatHeight.
				float forceFactor                           = 1.0f - ( ( buoyancyCentreGlobal.y - waveLevel) / floatHeight );
				
				if (forceFactor > 0.0f)
				{ 
					// Lift is weight times forceFactor, reduced by vertical speed times bounceDamp
					// so rising motion is damped.
					Vector3 upThrust 						= -Physics.gravity * GetComponent<Rigidbody>().mass * (forceFactor - GetComponent<Rigidbody>().velocity.y * bounceDamp);
					
					if (!float.IsNaN(upThrust.x) && !float.IsNaN(buoyancyCentreGlobal.x))
					{
						GetComponent<Rigidbody>().AddForceAtPosition(upThrust, buoyancyCentreGlobal );
					}
				}
				
				if (oceanContactTimeLeft > 0.0f)
				{
					// On open water, pitch and roll are frozen so only yaw changes; elsewhere all
					// rotation is free.
					mainRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
				}
				else
				{
					mainRigidbody.constraints = RigidbodyConstraints.None;
				}
				
				if (driveAllowed && oceanContactTimeLeft > 0.0f)
				{		
					goForward     = CrossPlatformInputManager.GetButton("WaterUp") || goForward;
					goBack        = CrossPlatformInputManager.GetButton("WaterBack") || goBack;
					goRight       = CrossPlatformInputManager.GetButton("WaterRight") || goRight;
					goLeft        = CrossPlatformInputManager.GetButton("WaterLeft") || goLeft;
				}
				
				if (goForward)
				{
					// Accelerates by forwardVelocity per second, up to 40.
					forwardSpeed += InputManager.INPUT_MANAGER.forwardVelocity*Time.deltaTime;
					
					if (forwardSpeed > 40.0f)
					{
						forwardSpeed = 40.0f;
					}
				}
				else
				{
					// With no forward input, speed eases toward 0 by a dt fraction each step.
					forwardSpeed = Mathf.Lerp(forwardSpeed,0.0f,Time.deltaTime);
				}
				
				int backInverter                                = 1;
				
				if (goBack)
				{
					// Reverse leaves forwardSpeed alone. It flips and scales steering by the
					// integer part of forwardVelocity, so 3.7 gives -3.
					backInverter                                = -(int)InputManager.INPUT_MANAGER.forwardVelocity;
				}
				
				if (goLeft)
				{
					// Yaw turns at 20·backInverter degrees per second, and lean grows with speed,
					// so a stopped boat turns without leaning.
					this.transform.Rotate(-backInverter*20*Time.deltaTime*Vector3.up);
					lateralRotation                             += backInverter*forwardSpeed*Time.deltaTime;
				}
				else if (goRight)
				{
					this.transform.Rotate(backInverter*20*Time.deltaTime*Vector3.up);
					lateralRotation                             -= backInverter*forwardSpeed*Time.deltaTime;
				}
				else
				{
					lateralRotation                             = Mathf.Lerp(lateralRotation,0.0f,Time.deltaTime);
				}	
			}
			else
			{
				forwardSpeed = Mathf.Lerp(forwardSpeed,0.0f,Time.deltaTime);
				lateralRotation = Mathf.Lerp(lateralRotation,0.0f,Time.deltaTime);
			}
			
			// Horizontal velocity is set straight from forwardSpeed along the nose while vertical
			// velocity is kept, so buoyancy and gravity still act.
			targetVelocity                                          = forwardSpeed*mainRigidbody.transform.forward;
			targetVelocity.y                                        = mainRigidbody.velocity.y;
			
			mainRigidbody.velocity = targetVelocity;
			
			WaterSplashBig.gameObject.SetActive(goForward);
            
			if (lateralRotation < -maxLateralRotation)
			{
				lateralRotation = -maxLateralRotation;
			}
			
			if (lateralRotation > maxLateralRotation)
			{
				lateralRotation = maxLateralRotation;
			}
			
			// Reset before applying the lean so it does not build up across steps.
			MainBody.transform.localRotation = Quaternion.identity;
			MainBody.transform.Rotate(new Vector3(0,0,lateralRotation),Space.Self);
			
			if (actualAudio)
			{
				if (driveAllowed)
				{
					// Restart only when the clip is no longer playing, so a running engine sound
					// is not cut off.
					if (!actualAudio.isPlaying)
					{
						actualAudio.Stop();
						actualAudio.Play();
					}
				}
				else
				{
					actualAudio.Stop();
				}
			}
			
			// Counts the ocean timer down; it keeps falling below zero until the next Ocean stay
			// refreshes it.
			oceanContactTimeLeft -= Time.deltaTime;
		}
	}
}
