/*
 * Base of every vehicle: cars, motorcycles, bicycles, boats, aircraft and the traffic impostors.
 * Start gathers the vehicle's parts (GetBasics), registers it in VehicleManager.VehicleList, where
 * the main pedestrian finds it, and calls StartExtended; Update calls UpdateExtended and
 * OnTriggerStay calls OnTriggerStayExtended. While the main pedestrian stands in one of the
 * vehicle's triggers, MainPedestrianNearCounter counts up, and it drops back to 0 a quarter of a
 * second after the last stay or at once when he leaves the trigger. The vehicle opens and closes
 * its door for MainManager's entering and leaving steps, gives the door, seat and leaving points,
 * plays its door and music sources, counts the bullets it takes and keeps the spline and floor
 * values that TrafficContainer drives the impostors with. A vehicle destroyed with the player
 * inside takes him with it.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericVehicle : GenericControllable
	{
		/// <summary>
		/// Seconds the main pedestrian counts as near after his last trigger stay.
		/// </summary>
		private const float MAIN_PEDESTRIAN_NEAR_TIME = 0.25f;

		/// <summary>
		/// Seconds the vehicle counts as in the water after its last stay in the Ocean trigger.
		/// </summary>
		private const float OCEAN_TIME = 0.5f;

		#region Traffic
		/// <summary>
		/// True for traffic impostors, the light stand-ins swapped for a real vehicle when the
		/// player takes one.
		/// </summary>
		protected bool impostor = false;

		/// <summary>
		/// On an impostor: a real vehicle has taken its place, so it stays hidden.
		/// </summary>
		[HideInInspector]
		public bool ReplacedByReal = false;

		/// <summary>
		/// On a real vehicle: the impostor it replaced, if any.
		/// </summary>
		[HideInInspector]
		public GenericVehicle ReplacedImpostor = null;

		/// <summary>
		/// The traffic loop driving this vehicle; null outside traffic.
		/// </summary>
		[System.NonSerialized]
		public TrafficContainer TrafficContainer = null;

		/// <summary>
		/// Distance travelled along the traffic spline.
		/// </summary>
		[HideInInspector]
		public float SplineCounter = 0;

		/// <summary>
		/// Position on the traffic spline (with the floor height), and the one of the step before.
		/// </summary>
		[HideInInspector]
		public Vector3 RealPosition = Vector3.zero;
		[HideInInspector]
		public Vector3 PreviousPosition = Vector3.zero;

		/// <summary>
		/// Floor height found by the last traffic floor probe; 9999 while there is none.
		/// </summary>
		[HideInInspector]
		public float LastFloorYPosition = 9999;
		[HideInInspector]
		public Vector3 LastFloorNormal = Vector3.up;

		/// <summary>
		/// Height of the vehicle's origin above the floor hit by the traffic floor probe.
		/// </summary>
		public float floorOffset = 0;

		/// <summary>
		/// Layers the traffic floor probe hits.
		/// </summary>
		public LayerMask trafficCarLayer;
		#endregion

		#region Player
		/// <summary>
		/// Raised while the main pedestrian stays in one of this vehicle's triggers.
		/// </summary>
		[HideInInspector]
		public int MainPedestrianNearCounter = 0;

		/// <summary>
		/// True while the main pedestrian is sitting inside, parented to the seat.
		/// </summary>
		[HideInInspector]
		public bool isPlayerSitting = false;

		/// <summary>
		/// Whether the vehicle can end up in the water, where it counts as swimming and the
		/// player bails out; boats turn it off.
		/// </summary>
		public bool canSwim = true;

		/// <summary>
		/// Hits taken from police bullets and rams since the player got in; the car health bar
		/// shows 10 minus this.
		/// </summary>
		[HideInInspector]
		public int bulletHitCount = 0;

		/// <summary>
		/// Distance below the vehicle's origin within which IsGrounded finds ground.
		/// </summary>
		public float groundedDistance = 1.5f;

		[SerializeField]
		protected Transform m_Explosion;
		#endregion

		#region Doors and seats
		/// <summary>
		/// The driver's door, turned about its local up axis; a child named "Door" when not set.
		/// A vehicle without one has no door animation.
		/// </summary>
		[SerializeField]
		private Transform m_Door;

		/// <summary>
		/// Opening of the door in degrees, and the seconds it takes to open or close.
		/// </summary>
		public float doorOpenAngle = 70.0f;
		public float doorOpeningTime = 0.5f;

		/// <summary>
		/// Where the player stands to open the door, where he sits, and where he ends up when
		/// leaving; children named "OpenDoorPosition", "SitPosition" and "LeavePosition" when not
		/// set.
		/// </summary>
		[SerializeField]
		private Transform m_OpenDoorTransform;
		[SerializeField]
		private Transform m_SitTransform;
		[SerializeField]
		private Transform m_LeaveTransform;
		#endregion

		#region Audio
		/// <summary>
		/// Car radio, door opening and door closing sounds; each one missing is looked up as a
		/// child of the same name ("MusicAudioSource", "OpenDoorAudioSource",
		/// "CloseDoorAudioSource") or created there.
		/// </summary>
		public AudioSource musicAudioSource;
		public AudioSource openDoorAudioSource;
		public AudioSource closeDoorAudioSource;

		/// <summary>
		/// Songs PlayRandomMusic picks from.
		/// </summary>
		public AudioClip[] musicClips;
		#endregion

		private bool basicsLoaded = false;
		private Rigidbody mainRigidbody;
		private Quaternion doorClosedRotation = Quaternion.identity;
		/// <summary>
		/// 0 with the door closed, 1 with it fully open.
		/// </summary>
		private float doorOpening = 0;
		private float mainPedestrianNearTime = 0;
		private float oceanTime = 0;

		#region Manage and update
		void Start()
		{
			GetBasics();

			if (!VehicleManager.VehicleList.Contains(this))
			{
				VehicleManager.AddCar(this);
			}

			StartExtended();
		}

		void Update()
		{
			if (mainPedestrianNearTime > 0)
			{
				mainPedestrianNearTime -= Time.deltaTime;
			}
			else
			{
				MainPedestrianNearCounter = 0;
			}

			if (oceanTime > 0)
			{
				oceanTime -= Time.deltaTime;
			}

			UpdateExtended();
		}

		void OnTriggerStay(Collider col)
		{
			if (IsMainPedestrian(col))
			{
				if (MainPedestrianNearCounter < 10000)
				{
					MainPedestrianNearCounter++;
				}
				mainPedestrianNearTime = MAIN_PEDESTRIAN_NEAR_TIME;
			}

			if (col.name == "Ocean")
			{
				oceanTime = OCEAN_TIME;
			}

			OnTriggerStayExtended(col);
		}

		void OnTriggerExit(Collider col)
		{
			if (IsMainPedestrian(col))
			{
				MainPedestrianNearCounter = 0;
				mainPedestrianNearTime = 0;
			}
		}

		void OnDisable()
		{
			MainPedestrianNearCounter = 0;
			mainPedestrianNearTime = 0;
			oceanTime = 0;
		}

		void OnDestroy()
		{
			VehicleManager.VehicleList.Remove(this);
		}

		/// <summary>
		/// Looks up the rigidbody, the door, the seat points and the audio sources. Safe to call
		/// again, and right after the vehicle is activated, before its Start has run.
		/// </summary>
		public void GetBasics()
		{
			if (basicsLoaded)
			{
				return;
			}
			basicsLoaded = true;

			mainRigidbody = GetComponent<Rigidbody>();

			if (!m_Door)
			{
				m_Door = BasicFunctions.GetTransformInChildsByName(transform, "Door");
			}
			if (m_Door)
			{
				doorClosedRotation = m_Door.localRotation;
			}

			if (!m_OpenDoorTransform)
			{
				m_OpenDoorTransform = BasicFunctions.GetTransformInChildsByName(transform, "OpenDoorPosition");
			}
			if (!m_SitTransform)
			{
				m_SitTransform = BasicFunctions.GetTransformInChildsByName(transform, "SitPosition");
			}
			if (!m_LeaveTransform)
			{
				m_LeaveTransform = BasicFunctions.GetTransformInChildsByName(transform, "LeavePosition");
			}

			if (!musicAudioSource)
			{
				musicAudioSource = GetChildAudioSource("MusicAudioSource");
			}
			if (!openDoorAudioSource)
			{
				openDoorAudioSource = GetChildAudioSource("OpenDoorAudioSource");
			}
			if (!closeDoorAudioSource)
			{
				closeDoorAudioSource = GetChildAudioSource("CloseDoorAudioSource");
			}
		}

		/// <summary>
		/// The AudioSource on the child with this name, created (child and source) when missing.
		/// </summary>
		private AudioSource GetChildAudioSource(string childName)
		{
			Transform child = BasicFunctions.GetTransformInChildsByName(transform, childName);
			if (!child)
			{
				GameObject childGO = new GameObject(childName);
				child = childGO.transform;
				child.SetParent(transform);
				child.localPosition = Vector3.zero;
				child.localRotation = Quaternion.identity;
			}

			AudioSource source = child.GetComponent<AudioSource>();
			if (!source)
			{
				source = child.gameObject.AddComponent<AudioSource>();
			}
			return source;
		}

		private bool IsMainPedestrian(Collider col)
		{
			if (Pedestrian.MAIN_PEDESTRIAN)
			{
				return col.gameObject == Pedestrian.MAIN_PEDESTRIAN.gameObject && Pedestrian.MAIN_PEDESTRIAN.GetAlive();
			}
			return col.name == "MainPedestrian";
		}

		/// <summary>
		/// True while the player drives this vehicle or sits in it.
		/// </summary>
		private bool GetMainPedestrianInside()
		{
			if (isPlayerSitting)
			{
				return true;
			}
			return MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter == this;
		}
		#endregion

		#region Player
		/// <summary>
		/// True while the main pedestrian stands in one of the vehicle's triggers.
		/// </summary>
		public virtual bool GetMainPedestrianNear()
		{
			return MainPedestrianNearCounter > 0;
		}

		public bool Impostor
		{
			get
			{
				return impostor;
			}
		}

		public override bool Swimming
		{
			get
			{
				return canSwim && oceanTime > 0;
			}
		}

		/// <summary>
		/// Where the player is dropped when leaving without the door animation: the leaving
		/// point when there is one.
		/// </summary>
		public override Vector3 GetBasicLeavingPosition()
		{
			GetBasics();
			if (m_LeaveTransform)
			{
				return m_LeaveTransform.position;
			}
			return base.GetBasicLeavingPosition();
		}

		/// <summary>
		/// The vehicle the player sits in is never hidden.
		/// </summary>
		public override void CheckActivation()
		{
			if (isPlayerSitting)
			{
				return;
			}
			base.CheckActivation();
		}

		/// <summary>
		/// Destroyed: the player inside is thrown out dead (he is shown again if riding hidden),
		/// then the vehicle is marked dead and hidden.
		/// </summary>
		public override void DisableOnDamage()
		{
			// Checked only while the vehicle is still shown, so a second blast on the wreck
			// does not kill the player again.
			if (gameObject.activeSelf && GetMainPedestrianInside() && Pedestrian.MAIN_PEDESTRIAN)
			{
				isPlayerSitting = false;
				if (!Pedestrian.MAIN_PEDESTRIAN.gameObject.activeSelf)
				{
					Pedestrian.MAIN_PEDESTRIAN.gameObject.SetActive(true);
				}
				Pedestrian.MAIN_PEDESTRIAN.DieForcefully();
			}

			base.DisableOnDamage();
		}

		/// <summary>
		/// Explodes: an explosion at the vehicle and the vehicle dead.
		/// </summary>
		protected virtual void BlastOffVehicle()
		{
			if (m_Explosion)
			{
				m_Explosion.Spawn(transform.position);
			}
			alive = false;
		}

		/// <summary>
		/// Brings the vehicle back, alive and active at p, at rest and with no floor height yet.
		/// </summary>
		public void Resurrect(Vector3 p)
		{
			GetBasics();

			transform.position = p;
			RealPosition = p;
			PreviousPosition = p;
			LastFloorYPosition = 9999;

			if (mainRigidbody && !mainRigidbody.isKinematic)
			{
				mainRigidbody.velocity = Vector3.zero;
				mainRigidbody.angularVelocity = Vector3.zero;
			}

			bulletHitCount = 0;
			alive = true;
			gameObject.SetActive(true);
		}

		/// <summary>
		/// True lets physics move the vehicle (driven by the player); false makes it kinematic,
		/// moved only by its traffic spline.
		/// </summary>
		public void EnableManualDriving(bool b)
		{
			GetBasics();

			if (mainRigidbody)
			{
				if (!b)
				{
					mainRigidbody.velocity = Vector3.zero;
					mainRigidbody.angularVelocity = Vector3.zero;
				}
				mainRigidbody.isKinematic = !b;
			}
		}

		/// <summary>
		/// Counts one more hit.
		/// </summary>
		public void GotShoot()
		{
			bulletHitCount++;
		}

		/// <summary>
		/// True when ground (anything but this vehicle) is within groundedDistance below the
		/// vehicle's origin.
		/// </summary>
		public bool IsGrounded()
		{
			float startOffset = 0.5f;
			Vector3 origin = transform.position + startOffset * Vector3.up;
			float remaining = groundedDistance + startOffset;

			// The vehicle's own colliders are stepped through: the ray starts again just past
			// each one it hits.
			for (int i = 0; i < 50 && remaining > 0; i++)
			{
				RaycastHit hit;
				if (!Physics.Raycast(origin, -Vector3.up, out hit, remaining))
				{
					return false;
				}

				if (!hit.collider || !IsOwnTransform(hit.collider.transform))
				{
					return true;
				}

				float advance = hit.distance + 0.05f;
				origin -= advance * Vector3.up;
				remaining -= advance;
			}

			return false;
		}

		private bool IsOwnTransform(Transform t)
		{
			while (t != null)
			{
				if (t == transform)
				{
					return true;
				}
				t = t.parent;
			}
			return false;
		}

		/// <summary>
		/// Start point of the traffic floor probe: one unit above the vehicle.
		/// </summary>
		public virtual Vector3 GetFloorPosition()
		{
			return transform.position + Vector3.up;
		}
		#endregion

		#region Doors, seats and music
		public bool GetHasDoors()
		{
			GetBasics();
			return m_Door != null;
		}

		/// <summary>
		/// Opens the door a step further each call; true once it is fully open (at once for a
		/// vehicle without a door).
		/// </summary>
		public bool OpenCarDoor()
		{
			return MoveDoor(1);
		}

		/// <summary>
		/// Closes the door a step further each call; true once it is fully closed (at once for a
		/// vehicle without a door).
		/// </summary>
		public bool CloseCarDoor()
		{
			return MoveDoor(0);
		}

		private bool MoveDoor(float target)
		{
			GetBasics();

			if (!m_Door || doorOpeningTime <= 0)
			{
				doorOpening = target;
			}
			else
			{
				float step = Time.deltaTime / doorOpeningTime;
				if (doorOpening < target)
				{
					doorOpening += step;
					if (doorOpening > target)
					{
						doorOpening = target;
					}
				}
				else if (doorOpening > target)
				{
					doorOpening -= step;
					if (doorOpening < target)
					{
						doorOpening = target;
					}
				}
			}

			if (m_Door)
			{
				m_Door.localRotation = doorClosedRotation * Quaternion.Euler(0, doorOpenAngle * doorOpening, 0);
			}

			return doorOpening == target;
		}

		/// <summary>
		/// Where the player stands to open the door: the open-door point, else the leaving point,
		/// else the vehicle itself.
		/// </summary>
		public Transform GetPlayerTransformToOpenDoor()
		{
			GetBasics();
			if (m_OpenDoorTransform)
			{
				return m_OpenDoorTransform;
			}
			if (m_LeaveTransform)
			{
				return m_LeaveTransform;
			}
			return transform;
		}

		/// <summary>
		/// The seat the player is parented to: the sit point, else the vehicle itself.
		/// </summary>
		public Transform GetPlayerTransformToSitInsideTheCar()
		{
			GetBasics();
			if (m_SitTransform)
			{
				return m_SitTransform;
			}
			return transform;
		}

		/// <summary>
		/// Where the player walks to when leaving; null when the vehicle has no leaving point
		/// (MainManager then uses a point to the vehicle's left).
		/// </summary>
		public Transform GetPlayerTransformToLeaveTheCar()
		{
			GetBasics();
			return m_LeaveTransform;
		}

		/// <summary>
		/// Starts a random song from musicClips on the music source (or its own clip when the
		/// list is empty).
		/// </summary>
		public void PlayRandomMusic()
		{
			GetBasics();
			if (musicAudioSource)
			{
				if (musicClips != null && musicClips.Length > 0)
				{
					musicAudioSource.clip = musicClips[Random.Range(0, musicClips.Length)];
				}
				musicAudioSource.Stop();
				musicAudioSource.Play();
			}
		}
		#endregion
	}
}
