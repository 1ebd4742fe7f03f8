/*
 * Controls a police officer who rides in a car, climbs out when told, then chases and shoots the
 * player. SetReadyPolice sets DrivingMode to 1; while OutLeft_Car plays, Update slides the officer
 * toward carOutPosition and, past 80% of the clip, turns it into a free agent. From then on it
 * follows the player and, when within stopping distance, fires at random intervals. Each shot hits
 * the player's last vehicle if there is one and the pedestrian otherwise. A bat hit or Die
 * ragdolls the body and reports the death to crimeRate after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using ZENVOVIK;


public class EnemyController : MonoBehaviour {
    public CrimeRate crimeRate;
	Transform target;                   //Target to follow
	public NavMeshAgent agent;				//Reference to the NavMeshAgent 
    [SerializeField] Animator m_Animator;
    AnimatorStateInfo animInfo;
    /// <summary>
    /// Only drawn as a gizmo here; the chase itself uses agent.stoppingDistance.
    /// </summary>
    public int lookRadius = 10;			//How far the enemy will be able to detect the player
	public int minDistance = 5;			//How far the enemy will be able to detect the player

	public bool alive = true;
	public bool drivingMode = true;
    [SerializeField] float m_Damage=100;

    public enum CurrentState { Idle, Walking, Running,Shooting};
    [SerializeField] CurrentState m_CurrentState;
    [SerializeField] Transform shootingPosition;
    [SerializeField] float fireRate=1;
    float nextFire;
    [SerializeField] Transform carOutPosition;
    [SerializeField] AudioSource gunFireAudioSource;
    bool canShoot;

	/// <summary>
	/// Waits two seconds before finding the target and agent, then resets the alive, driving and
	/// shooting flags.
	/// </summary>
	IEnumerator Start() 
	{
		yield return new WaitForSeconds (2);
		target = Pedestrian.MAIN_PEDESTRIAN.transform;		//Set target to the player object
		agent = GetComponent<NavMeshAgent>();		//Ass agent deafult object
        animInfo=m_Animator.GetCurrentAnimatorStateInfo(0);
        alive = true;
        drivingMode = true;
        canShoot = true;
	}

    public void SetReadyPolice()
    {
        m_Animator.SetInteger("DrivingMode", 1);
    }

	void Update ()
    {
        animInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
        // Each frame the Lerp closes a deltaTime fraction of the remaining gap, so the officer
        // eases toward carOutPosition during the exit clip.
        if (animInfo.IsName("OutLeft_Car") && drivingMode)
        {
                transform.position = Vector3.Lerp(transform.position, carOutPosition.position, Time.deltaTime * 1);
                // At 80% of the clip the officer is freed: DrivingMode 2, agent and all colliders
                // on, and unparented so the car no longer carries it.
                if (animInfo.normalizedTime > 0.8f)
                {

                    m_Animator.SetInteger("DrivingMode", 2);
                    drivingMode = false;
                    agent.enabled = true;

                    foreach (Collider col in transform.GetComponents<Collider>())
                    {
                        col.enabled=true;
                    }
                    transform.parent = null;
                }   
        }

        if (alive && !drivingMode)
        {            
            float distance = Vector3.Distance(target.position, transform.position);     //Distance to the target
            agent.SetDestination(target.position);
            m_Animator.SetFloat("speed", agent.velocity.magnitude);
            //If inside the minimum distance
            if (distance <= agent.stoppingDistance && Pedestrian.MAIN_PEDESTRIAN.alive)
            {
                if (Time.time > nextFire)
                {
                    // Integer Random.Range excludes the upper bound, so the gap is 1 or 2 times
                    // fireRate; with fireRate 1 that means a shot every 1 or 2 seconds.
                    nextFire = Time.time + Random.Range(1,3) * fireRate;
                        // The Firing value is set back to 0 one second later by shootingIdeal.
                        m_Animator.SetFloat("Firing", 1);
                    StartCoroutine(shootingIdeal());
                    Shoot();
                }
                // IsShooting stays true between shots for as long as the player is in range.
                m_Animator.SetBool("IsShooting", true);
                FaceTarget();
            }
            else
            {
                m_Animator.SetBool("IsShooting", false);
            }
        }
	}

    /// <summary>
    /// The gunshot sound always plays, but damage lands only while canShoot holds, which DelayShoot
    /// clears for two seconds. A vehicle takes priority over the pedestrian.
    /// </summary>
    void Shoot()
    {
        gunFireAudioSource.Play();
        if (canShoot)
        {
            if(MainManager.MAIN_MANAGER.lastRealVehicle != null)
            {
                UIManager.Instance.carhealth.SetParent(MainManager.MAIN_MANAGER.lastRealVehicle.transform);
                UIManager.Instance.carhealth.SetPlayerHealth(MainManager.MAIN_MANAGER.lastRealVehicle.bulletHitCount); 
                MainManager.MAIN_MANAGER.lastRealVehicle.GotShoot();
            }
            else
            {
                target.GetComponent<Pedestrian>().Hit(target.position,2f,m_Damage,false,true,false,false,"Hit from bullet");
            }
        }
    }

    /// <summary>
    /// Stops shots from doing damage for two seconds; ignored while already off, so a running
    /// window is not extended.
    /// </summary>
    public void DelayShoot()
    {
        if (!canShoot)
        {
            return;
        }
        StartCoroutine(ShootDelay());
    }

    IEnumerator ShootDelay()
    {
        canShoot = false;
        yield return new WaitForSeconds(2.0f);
        canShoot = true;
    }
    IEnumerator shootingIdeal()
    {
        yield return new WaitForSeconds(1);
        m_Animator.SetFloat("Firing", 0);
    }

    void OnDrawGizmosSelected() // Shows range of enemy to detect player.
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, lookRadius);
	}	 

	/// <summary>
	/// Flattens the direction to the ground plane so the officer only turns around its vertical
	/// axis, slerping a deltaTime*5 fraction of the way each frame.
	/// </summary>
	void FaceTarget()
	{
		Vector3 direction = (target.position - transform.position).normalized;
		Quaternion lookRotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
		transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5f);		
	}

    /// <summary>
    /// Only an object named BatLowPoly knocks the officer down. The animator is switched off so the
    /// ragdoll hips can be launched at 100–200 units per second along the officer-to-bat direction,
    /// and the death is reported after 3 seconds.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.name=="BatLowPoly")
        {
            StartCoroutine(WaitAndDeactiveGameObject(3));
            Vector3 direction = (col.transform.position - transform.position);
            direction.Normalize();
            m_Animator.enabled = false;
            m_Animator.GetBoneTransform(HumanBodyBones.Hips).GetComponent<Rigidbody>().velocity = direction * Random.Range(100f, 200f);
            this.GetComponent<AudioSource>().PlayOneShot(PedestrianManager.PEDESTRIAN_MANAGER.GetRandomScreamAudio("male"));
            this.GetComponent<Rigidbody>().isKinematic = false;
            agent.enabled = false;
        }
    }

    /// <summary>
    /// Untags the officer and marks it dead at once, which stops the chase in Update, then wakes
    /// the child rigidbodies. crimeRate is told only after waitTime seconds.
    /// </summary>
    IEnumerator WaitAndDeactiveGameObject(float waitTime=1.0f)
    {
        transform.tag = Tag.UNTAGGED;
        alive = false;
        BasicFunctions.ActivateChildsRigidBody(transform);
        yield return new WaitForSeconds(waitTime);
        crimeRate.PoliceDie(gameObject);
    }

    /// <summary>
    /// Same knockdown as the bat hit, with the given transform as the direction source and a
    /// 2-second delay before crimeRate is told.
    /// </summary>
    public void Die(Transform col)
    {
        Vector3 direction = (col.position - transform.position);
        direction.Normalize();
        m_Animator.enabled = false;
        m_Animator.GetBoneTransform(HumanBodyBones.Hips).GetComponent<Rigidbody>().velocity = direction * Random.Range(100f, 200f);
        this.GetComponent<Rigidbody>().isKinematic = false;
        agent.enabled = false;
        this.GetComponent<AudioSource>().PlayOneShot(PedestrianManager.PEDESTRIAN_MANAGER.GetRandomScreamAudio("male"));
        StartCoroutine(WaitAndDeactiveGameObject(2.0f));
    }
}
