/*
 * Base of everything the player can control or damage: the pedestrian on foot, the vehicles and
 * the blastable objects. It keeps whether the controllable is alive, what kind it is and which
 * set of on-screen controls it needs, the follow-camera offsets, field of view and mount points,
 * and the focus transforms that the camera looks at. Start calls StartExtended and OnTriggerStay
 * calls OnTriggerStayExtended for the subclasses that define neither message; a subclass that
 * declares its own Start, Update or OnTriggerStay replaces the base one, as in the engine.
 * DisableOnDamage is the answer to an explosion: the base marks the controllable dead and hides
 * it. CheckActivation hides it while the main character is far away and shows it again when the
 * main character comes back.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericControllable : GenericObject
	{
		/// <summary>
		/// What the controllable is; MainManager picks the walking, driving or riding logic from
		/// it. The player on foot is pedestrian.
		/// </summary>
		public enum cControllableType
		{
			pedestrian,
			car,
			motorcycle,
			cycle,
			plane,
			helicopter,
			boat,
			animal,
			blastableObj,
		}

		/// <summary>
		/// Which group of on-screen controls InputManager shows for the main character.
		/// </summary>
		public enum cControlType
		{
			human,
			earth,
			air,
			sea,
			cycle,
			animal,
		}

		public cControllableType controllableType = cControllableType.pedestrian;

		/// <summary>
		/// False once killed or destroyed.
		/// </summary>
		public bool alive = true;

		/// <summary>
		/// Set while entering or leaving a vehicle: the follow camera then mounts on
		/// InverseFrontalCameraTransform and looks at the target.
		/// </summary>
		[HideInInspector]
		public bool EnableSpecialCamera = false;

		/// <summary>
		/// True on vehicles with a siren, so the siren button is shown while driving them.
		/// </summary>
		public bool LightSiren = false;

		/// <summary>
		/// Identifies a controllable among others of its kind (a boat shows its seated driver only
		/// while the main character's SpecialIndex matches its own).
		/// </summary>
		public int SpecialIndex = 0;

		/// <summary>
		/// The interaction being played (slap, middle finger, time bomb, dance).
		/// </summary>
		[HideInInspector]
		public InteractionType interactionType;

		/// <summary>
		/// Mission marker shown over this controllable (assassination targets).
		/// </summary>
		public GameObject icon;

		[Header("Camera")]
		public Vector3 cameraPositionOffset = Vector3.zero;
		public Vector3 cameraLookAtOffset = Vector3.zero;
		public Vector3 cameraLookAtExtraOffset = Vector3.zero;
		/// <summary>
		/// The follow camera copies this field of view every frame while this is the main
		/// character.
		/// </summary>
		public float cameraFOV = 60.0f;

		/// <summary>
		/// Mount points for the attached camera modes; a missing one leaves the camera unparented.
		/// </summary>
		public Transform FrontalCameraTransform;
		public Transform InteriorCameraTransform;
		public Transform WheelCameraTransform;
		public Transform InverseFrontalCameraTransform;

		/// <summary>
		/// The camera target; the pedestrian eases it toward mainFocusShooting while armed and
		/// toward mainFocusNormal otherwise, plus focusOffset.
		/// </summary>
		[Header("Focus")]
		public Transform mainFocus;
		public Transform mainFocusShooting;
		public Transform mainFocusNormal;
		public Vector3 focusOffset = Vector3.zero;

		/// <summary>
		/// Set when CheckActivation itself hid the object, so only those objects are shown again
		/// when the main character comes near; objects hidden by anything else stay hidden.
		/// </summary>
		private bool hiddenByDistance = false;

		void Start()
		{
			StartExtended();
		}

		void OnTriggerStay(Collider col)
		{
			OnTriggerStayExtended(col);
		}

		/// <summary>
		/// Called from Start; empty here.
		/// </summary>
		protected virtual void StartExtended()
		{
		}

		/// <summary>
		/// Called for every trigger stay; empty here.
		/// </summary>
		protected virtual void OnTriggerStayExtended(Collider col)
		{
		}

		public bool GetAlive()
		{
			return alive;
		}

		/// <summary>
		/// Cars, motorcycles and blastable objects use the earth controls, planes and helicopters
		/// the air ones, boats the sea ones and the pedestrian the human ones.
		/// </summary>
		public cControlType GetControlType()
		{
			switch (controllableType)
			{
				case cControllableType.pedestrian:
					return cControlType.human;
				case cControllableType.plane:
				case cControllableType.helicopter:
					return cControlType.air;
				case cControllableType.boat:
					return cControlType.sea;
				case cControllableType.cycle:
					return cControlType.cycle;
				case cControllableType.animal:
					return cControlType.animal;
				default:
					return cControlType.earth;
			}
		}

		/// <summary>
		/// What the follow camera looks at: mainFocus, or this transform when none is set.
		/// </summary>
		public Transform GetMainFocus()
		{
			if (mainFocus)
			{
				return mainFocus;
			}

			return transform;
		}

		/// <summary>
		/// Hit by an explosion: the base marks the controllable dead and hides it.
		/// </summary>
		public virtual void DisableOnDamage()
		{
			alive = false;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Hides the object while the main character is VEHICLES_ACTIVATION_DISTANCE or more away,
		/// and shows it again once the main character is nearer, if it was hidden here. The main
		/// character itself is never hidden.
		/// </summary>
		public virtual void CheckActivation()
		{
			if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
			{
				if (MainManager.MAIN_MANAGER.mainCharacter == this)
				{
					return;
				}

				float distance = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, transform.position);
				if (distance < MainDefines.VEHICLES_ACTIVATION_DISTANCE)
				{
					if (hiddenByDistance)
					{
						hiddenByDistance = false;
						if (!gameObject.activeSelf)
						{
							gameObject.SetActive(true);
						}
					}
				}
				else
				{
					if (gameObject.activeSelf)
					{
						hiddenByDistance = true;
						gameObject.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Whether the main character may get out of (or, on foot, into) something now.
		/// </summary>
		public virtual bool WeCanLeaveIt()
		{
			return true;
		}

		/// <summary>
		/// Where the pedestrian is dropped when leaving without the door animation: 2.5 units to
		/// the left and half a unit down.
		/// </summary>
		public virtual Vector3 GetBasicLeavingPosition()
		{
			return transform.position - 2.5f * transform.right - 0.5f * Vector3.up;
		}

		/// <summary>
		/// True while holding a weapon ready to shoot; shows the shoot button.
		/// </summary>
		public virtual bool GetArmed()
		{
			return false;
		}

		/// <summary>
		/// True while the crosshair should be shown.
		/// </summary>
		public virtual bool GetCrossHairEnabled()
		{
			return false;
		}

		/// <summary>
		/// True while in the water.
		/// </summary>
		public virtual bool Swimming
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Plays the current interactionType; empty here.
		/// </summary>
		protected virtual void UpdateInteraction()
		{
		}
	}
}
