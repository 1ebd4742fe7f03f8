/*
 * Trigger hitbox that damages Pedestrian components entering it, and only once a main pedestrian
 * exists. It skips its own killer object, the controllable that carries it (looked up once in
 * Start), and optionally the main character, then calls Hit with a randomised damage. When Hit
 * returns true it can bump the RoadRampage count and play this object's AudioSource; the touched
 * pedestrian is kept as LastKilledPedestrian.
 */
using UnityEngine;
using System.Collections;

namespace ZENVOVIK
{
public class PedestrianKiller : MonoBehaviour
{
        //VARIABLES
        public float    speed                   = 1.0f;
        public float    damage                  = 25.0f;
	public float    damageRandomSplitter    = 1.0f;
	public Vector3  bulletDirection		= Vector3.zero;
        public bool     affectsToMainCharacter  = true;
	public bool     freeCashGivers          = true;
	public bool     showBlood               = true;
        public bool     weAreABullet            = false;
        public bool     handWeapon              = false;
        public bool     hidePedestrianOnDiying  = false;
        public bool     weAreAI                 = false;
        public bool     weAreCar                = false;
        public bool     giveForce               = false;
        public GameObject killer;

        private bool     takeCollision          = true;

        private GenericControllable genericControllableParent;
        private Pedestrian lastKilledPedestrian;
    
        //Start is called just before any of the Update methods is called the first time.
        void Start () 
        {
        	// OnTriggerEnter compares against this so a hitbox never damages the character or
        	// vehicle that carries it.
        	genericControllableParent   = BasicFunctions.GetParentGenericControllable(transform);
                                       
        	if (!genericControllableParent)
        	{
        	}
        }

        public Pedestrian LastKilledPedestrian
        {
        	get {return lastKilledPedestrian;}
        	set {lastKilledPedestrian = value;}
        }

        void OnCollisionEnter(Collision col)
        {
        }
        
        void OnTriggerEnter(Collider col)
        {
        	if (Pedestrian.MAIN_PEDESTRIAN)
        	{
	        	bool normalDetection = true;
	        	
	        	if (col.gameObject == killer)
	        	{
	        		normalDetection = false;
	        	}

	        	if (genericControllableParent && col.gameObject == genericControllableParent.gameObject)
	        	{
	        		normalDetection = false;
	        	}

	        	if (!affectsToMainCharacter && Pedestrian.MAIN_PEDESTRIAN.gameObject == col.gameObject)
	        	{
	        		normalDetection = false;
	        	}

	        	if (normalDetection)
	        	{
		        	Pedestrian pedestrian   = col.GetComponent<Pedestrian>();
		        	
		        	if (pedestrian)
		        	{
		        		Vector3 hitPosition = this.transform.position;
		        		// Damage is divided by a random value in [1, damageRandomSplitter]: damage
		        		// 25 with splitter 2 gives between 12.5 and 25, and splitter 1 always
		        		// gives exactly 25.
		        		float   hitDamage   = damage/Random.Range(1.0f,damageRandomSplitter);

		        		// AI hitboxes never hurt AI pedestrians. Returning here also leaves
		        		// LastKilledPedestrian and the police check untouched.
		        		if (weAreAI && pedestrian.weAreAI)
		        		{
		        			return;
		        		}
		        		
		        		if (pedestrian.Hit(hitPosition,speed,hitDamage,freeCashGivers,showBlood,hidePedestrianOnDiying,giveForce,"Hit from "+this.gameObject.name))
		        		{
		        			if (weAreCar)
		        			{
			        			// GetInt yields 0 when the key is missing, so the first road kill
			        			// stores 1.
			        			PlayerPrefs.SetInt("RoadRampage", PlayerPrefs.GetInt("RoadRampage")+1);
		        			}

		        			if (this.GetComponent<AudioSource>())
		        			{
		        				this.GetComponent<AudioSource>().Play();
		        			}
		        		}
						
						// Recorded whether or not Hit returned true.
						lastKilledPedestrian = pedestrian;
		        	}
					
					// Police AI colliders get Die whether or not they also carry a Pedestrian.
					if (handWeapon)
					{
						if (col.CompareTag(Tag.POLICE_AI))
						{
							col.GetComponent<EnemyController>().Die(transform);
						}
					}
	        	}
        	}
        }

        IEnumerator waitForNextCollison(float waitTime)
        {
        	yield return new WaitForSeconds(waitTime);
        	takeCollision = true;
        }
}
}
