using UnityEngine;
 
using System.Collections.Generic;
 
namespace ZENVOVIK
{
	/// <summary>
	/// Vehicle impostor.
	/// </summary>
	public class VehicleImpostor : GenericVehicle
	{
		/// Real index in the container.
		public int realTrafficVehicleIndex;

		/// The car floor.
		private Transform CarFloor;

		/// If should enabled renderers.
		private bool hasToBeEnabled = false;
		
		/// The counter to enable renderers.
		private float counterToEnableRenderers = 0;
		
		/// List of Mesh Renderers.
		private List<MeshRenderer> meshRendererList = new List<MeshRenderer>();
		
		/// Audio Source.
		AudioSource m_AudioSource; 

		/// Sounds for screaming animations.
		[SerializeField]
		private AudioClip[] m_DriverAngryClips;
		
		/// Timer bomb instance.
		public TimerBomb timerBomb;
		
		/// <summary>
		/// Raises the awake event.
		/// </summary>
		void Awake()
		{
			m_AudioSource = GetComponent<AudioSource>();
		}
				
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected override void StartExtended()
		{
			impostor = true;
			
			//Car floor.
			CarFloor = BasicFunctions.GetTransformInChildsByName(transform, "CarFloor");
			if (CarFloor)
			{}
			else
			{
				Debug.Log("ERROR -> No CarFloor for " + gameObject.name);
			}
			
			//Get enabled renderers to check.
			MeshRenderer[] meshRendererArray = GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < meshRendererArray.Length; i++)
			{
				if (meshRendererArray[i].enabled)
				{
					meshRendererList.Add(meshRendererArray[i]);
				}
			}
		}
		
		/// <summary>
		/// Weapons we can leave it.
		/// </summary>
		/// <returns><c>true</c>, if we can leave it was weaponsed, <c>false</c> otherwise.</returns>
		public override bool WeCanLeaveIt()
		{
			return true;
		}
		
		/// <summary>
		/// Gets the floor position.
		/// </summary>
		/// <returns>The floor position.</returns>
		public override Vector3 GetFloorPosition()
		{
			if (CarFloor)
			{
				return CarFloor.transform.position + (40 * Vector3.up);
			}

			return RealPosition + (Vector3.up);
		}

		void OnCollisionStay(Collision col)
		{
			DoOnCollision(col);	
		}

		void OnCollisionEnter(Collision col)
		{
			DoOnCollision(col);	
			
			if(col.collider.CompareTag(Tag.VEHICLE))
			{
				// Sound shit
				if(col.gameObject.GetComponent<Rigidbody>().velocity.sqrMagnitude > 5.0f)
				{
					if(!m_AudioSource.isPlaying)
					{
						m_AudioSource.PlayOneShot(m_DriverAngryClips[Random.Range(0, m_DriverAngryClips.Length)]);
					}
				}
			}
		}
		
		void DoOnCollision(Collision col)
		{
		}
		
		/// <summary>
		/// Extension to update.
		/// </summary>
		protected override void UpdateExtended()
		{
			//Case to enable renderers.
			if (hasToBeEnabled)
			{
				counterToEnableRenderers -= Time.deltaTime;
			}
		}
		
		/// <summary>
		/// Checks the activation.
		/// </summary>
		public override void CheckActivation()
		{
			if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
			{
				float distance = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, RealPosition);
				if (distance < MainDefines.VEHICLES_ACTIVATION_DISTANCE)
				{
					if (!gameObject.activeSelf)
					{
						if (!ReplacedByReal)
						{
							gameObject.SetActive(true);
						}
					}
					
					if (hasToBeEnabled)
					{
						//Only if we are not replaced by a real one, launch counter.
						if (!ReplacedByReal)
						{
							if(counterToEnableRenderers <= 0)
							{
								hasToBeEnabled = false;
								for (var i = 0; i < meshRendererList.Count; i++)
								{
									meshRendererList[i].enabled =  true;
								}
							}
						}
					}

					
					counterToEnableRenderers -= Time.deltaTime;
				}
				else
				{
					ReplacedByReal = false;
					
					DisableVehicle();
				}
			}
		}
		
		/// <summary>
		/// Disables the vehicle.
		/// </summary>
		private void DisableVehicle()
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
				
				for (var i = 0; i < meshRendererList.Count; i++)
				{
					meshRendererList[i].enabled =  false;
				}
				
				//We are destroyed so dissapear.
				if (timerBomb != null)
				{
					timerBomb = null;
				}
			}
			
			hasToBeEnabled = true;
			counterToEnableRenderers = 0.2f;
		}
		
		/// <summary>
		/// Blasts off vehicle.
		/// </summary>
		protected override void BlastOffVehicle()
		{
			base.BlastOffVehicle();			
			
			ReplacedByReal = true;
		}

		/// <summary>
		/// Disables the on damage.
		/// </summary>
		public override void DisableOnDamage()
		{
			base.DisableOnDamage();
			
			timerBomb = null;
			
			BlastOffVehicle();	
		}
	}
}
