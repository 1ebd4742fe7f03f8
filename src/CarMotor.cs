/*
 * Drives a police car that chases the main pedestrian with a NavMeshAgent, then stops, swings a
 * door open and releases the officer riding in it. Start waits one second before caching the agent
 * and player, and Update does nothing until then. Each frame Update measures the distance and the
 * player's vehicle speed; once the car is within stopping distance and the player is slower than
 * carMinimumSpeed, LoadPolice hands over to the EnemyController child and freezes the car.
 * Collisions damage the player's vehicle at most once per second while canDamage holds, and
 * FadeImage keeps the two headlight flares pulsing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using ZENVOVIK;

/// <summary>
/// Chase state for one car: distanceToPlayer and carSpeed are rewritten every frame by Update,
/// while the other values act as thresholds.
/// </summary>
[System.Serializable]
public class PoliceCarData
{
    public bool canMove;
    public float distanceToPlayer;
    /// <summary>
    /// The car only stops to unload while the player's measured speed is below this value.
    /// </summary>
    public float carMinimumSpeed;
    public float carSpeed;
    /// <summary>
    /// Copied into agent.stoppingDistance once in Start, so later edits do not change when the car
    /// stops.
    /// </summary>
    public float policeDistanceFromPlayer;
}

/// <summary>
/// Ping-pongs a lens flare's brightness between 0 and lensFlareBrightness after a start delay.
/// </summary>
[System.Serializable]
public class LensFlareAnim
{
    public LensFlare lensFlare;
    public float lensFlareBrightness;
    public Light light;
    public float lightIntensity;
    float m_value = 0;
    bool m_switchFade = false;
    public float startDelay= 0.5f;
    public float fadeSpeed;
    /// <summary>
    /// Meant to be called once per frame: first counts startDelay down by frame time, then steps
    /// m_value by value*fadeSpeed per call and reverses direction when it crosses 0 or 1. Example:
    /// value 0.1 and fadeSpeed 2 give steps of 0.2, so 0, 0.2 … 1.0 flips to falling. The step is
    /// not scaled by deltaTime, so the pulse rate follows the frame rate, and m_value can overshoot
    /// slightly past 0 or 1 before it flips.
    /// </summary>
    public void SetLenseFlayerBrightness(float value)
    {
        if(startDelay>=0)
        {
            startDelay -= Time.deltaTime;
        }
        else
        {
            if (m_switchFade)
            {
                if (m_value >= 0)
                {
                    m_value -= value * fadeSpeed;
                }
                if (m_value < 0)
                {
                    m_switchFade = !m_switchFade;
                }
            }
            else
            {
                if (m_value <= 1f)
                {
                    m_value += value * fadeSpeed;
                }
                if (m_value >= 1)
                {
                    m_switchFade = !m_switchFade;
                }
            }
            // Scales the 0–1 pulse up to the flare's configured peak brightness.
            lensFlare.brightness = m_value * lensFlareBrightness;
        }
    }
};

public class CarMotor : MonoBehaviour
{
    public CrimeRate crimeRate;
    Transform mainPlayer;
    [SerializeField]
    GameObject policePrefab;
    GameObject police;

    public NavMeshAgent agent;
    float doorAngle;
    public PoliceCarData policeCarData = new PoliceCarData();
    [SerializeField] Transform carDoor;
    [SerializeField]
    bool openGate;

    /// <summary>
    /// Minimum seconds between two collision damage hits in OnCollisionEnter.
    /// </summary>
    float delayRate = 1f;
    /// <summary>
    /// Set the first time the car comes within 20 units, so crimeRate.checkRange runs only once per
    /// car.
    /// </summary>
    public bool gotNear;

    [SerializeField] float minMovingSpeed;
    [SerializeField] float currentSpeed;
    [SerializeField]float minTime;
    [SerializeField]float currentTimeInNonMotion;
    float nextDelay;
    /// <summary>
    /// Length in seconds of each window over which distanceCover is summed to spot a stuck car.
    /// </summary>
    float checkDelay = 5.0f;
    float distanceCover;
    Vector3 prevPosition;
    float nextCheck;
    /// <summary>
    /// Gates collision damage: false until Start finishes, after the officer is unloaded, and
    /// during a ShootDelay window.
    /// </summary>
    bool canDamage;

    [SerializeField] LensFlareAnim leftLight = new LensFlareAnim();
    [SerializeField] LensFlareAnim rightLight = new LensFlareAnim();
    [SerializeField] float fadeSpeed = 2;

    [SerializeField] Transform m_DamagedVehicle;
    [SerializeField] Transform m_Explosion;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        agent = GetComponent<NavMeshAgent>();
        mainPlayer = Pedestrian.MAIN_PEDESTRIAN.transform;
        policeCarData.canMove = true;
        // The agent stops at the same distance Update compares against when deciding to unload.
        agent.stoppingDistance = policeCarData.policeDistanceFromPlayer;
        prevPosition = transform.position;
        nextCheck = Time.time + checkDelay;
        canDamage = true;
        // Starts the headlight pulse; FadeImage restarts itself, so this is needed only once.
        StartCoroutine(FadeImage(true));
    }

    // Update is called once per frame
    void Update()
    {
        if (mainPlayer == null)
        {
            return;
        }
        policeCarData.distanceToPlayer = Vector3.Distance(mainPlayer.position, transform.position);

        // Player speed only counts while the main character carries the vehicle tag; on foot it is
        // 0, which is below any positive carMinimumSpeed.
        if (MainManager.MAIN_MANAGER.mainCharacter.tag == Tag.VEHICLE_AREA)
        {
            policeCarData.carSpeed = MainManager.MAIN_MANAGER.mainCharacter.GetComponent<Rigidbody>().velocity.magnitude;
        }
        else
        {
            policeCarData.carSpeed = 0;
        }

        if (policeCarData.canMove && agent.isActiveAndEnabled)
        {
            // Unload condition. Example: stoppingDistance 8 and carMinimumSpeed 5, with the player
            // 6 units away driving at 3, means stop; at 6 units driving 10, the chase goes on.
            if (policeCarData.distanceToPlayer <= agent.stoppingDistance && policeCarData.carMinimumSpeed > policeCarData.carSpeed)
            {
                // Clearing canMove ends the chase block for good, so LoadPolice is started only
                // once.
                policeCarData.canMove = false;
                openGate = true;
                StartCoroutine(LoadPolice());
            }
            else
            {
                agent.SetDestination(mainPlayer.position);
            }

            if (policeCarData.distanceToPlayer < 20 && !gotNear)
            {
                gotNear = true;
                crimeRate.checkRange(gameObject);
            }

            // Sums the distance moved since the last check.
            distanceCover += Vector3.Distance(transform.position, prevPosition);
            prevPosition = transform.position;

            if (nextCheck < Time.time)
            {
                nextCheck = Time.time + checkDelay;
                // Under 20 units in a 5-second window, an average below 4 units per second, makes
                // crimeRate respawn this car.
                if (distanceCover < 20)
                {
                    crimeRate.ReSpawnCar(gameObject);
                }                
                distanceCover = 0;
            }
        }

        if (openGate)
        {
            // The door opens at 50 degrees per second, about 1.8 seconds to pass 90, and then
            // openGate is cleared.
            if (carDoor.localEulerAngles.y < 90)
            {
                doorAngle += 50.0f * Time.deltaTime;
                carDoor.localEulerAngles = new Vector3(carDoor.localEulerAngles.x, doorAngle, carDoor.localEulerAngles.z);
            } if (carDoor.localEulerAngles.y > 90)
            {
                openGate = false;
            }
        }
    }

    /// <summary>
    /// Notifies crimeRate, waits a second, then activates the officer expected at child index 2 and
    /// turns the car into a static obstacle. It switches the agent off, makes the rigidbody
    /// kinematic and enables the NavMeshObstacle on child 0. Relies on the prefab's child order.
    /// </summary>
    IEnumerator LoadPolice()
    {
        crimeRate.CheckPoliceInCar(gameObject);
        yield return new WaitForSeconds(1);
        canDamage = false;
        police = transform.GetChild(2).gameObject;
        police.GetComponent<EnemyController>().SetReadyPolice();
        agent.enabled=false;
        GetComponent<Rigidbody>().isKinematic = true;
        transform.GetChild(0).transform.GetComponent<NavMeshObstacle>().enabled=true;
    }
	public void Die()
	{
		if (police.GetComponent<EnemyController>().agent.isActiveAndEnabled) {
			
		} 
	}

    /// <summary>
    /// Hitting anything tagged as a vehicle damages the player's last real vehicle, not the object
    /// that was hit, at most once per delayRate seconds. The carhealth UI is parented to that
    /// vehicle and given its hit count before GotShoot applies the hit.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == Tag.VEHICLE || col.gameObject.tag== Tag.VEHICLE_AREA)
        {
            if (Time.time > nextDelay)
            {
                nextDelay = Time.time + delayRate;
                if (MainManager.MAIN_MANAGER.lastRealVehicle != null && canDamage)
                {
                    UIManager.Instance.carhealth.SetParent(MainManager.MAIN_MANAGER.lastRealVehicle.transform);
                    UIManager.Instance.carhealth.SetPlayerHealth(MainManager.MAIN_MANAGER.lastRealVehicle.bulletHitCount); 
                    MainManager.MAIN_MANAGER.lastRealVehicle.GotShoot();
                }
            }
        }
    }

    /// <summary>
    /// Switches collision damage off for two seconds; ignored if damage is already off, so a
    /// running window is not extended.
    /// </summary>
    public void DelayShoot()
    {
        if (!canDamage)
        {
            return;
        }
        StartCoroutine(ShootDelay());
    }

    IEnumerator ShootDelay()
    {
        canDamage = false;
        yield return new WaitForSeconds(2.0f);
        canDamage = true;
    }

    /// <summary>
    /// Spawns the wreck at the car's pose and an explosion parented to the car, and hides child 0.
    /// The officer at child 2 is reported dead only while the car is still chasing, meaning the
    /// officer has not yet left it.
    /// </summary>
    public void BlastOff()
    {
        Debug.Log("Blast");
        Instantiate<Transform>(m_DamagedVehicle, transform.position, transform.rotation);
        Instantiate<Transform>(m_Explosion, transform.position, transform.rotation, this.transform);
        transform.GetChild(0).gameObject.SetActive(false);

		if (policeCarData.canMove && agent.isActiveAndEnabled) 
		{
			crimeRate.PoliceDie (transform.GetChild (2).gameObject);
		}

        StartCoroutine(DeadDelay());
    }

    IEnumerator DeadDelay()
    {
        yield return new WaitForSeconds(0.1f);       
    }


    /// <summary>
    /// Each call runs for about one second of frame time, pulsing both lights once per frame, then
    /// starts a new coroutine with the flag flipped. The pulse therefore continues until the
    /// coroutines are stopped. The flag only changes which way the loop counter runs; both branches
    /// do the same work.
    /// </summary>
    IEnumerator FadeImage(bool fadeAway)
    {
        if (fadeAway)
        {
            for (float i = 1f; i >= 0; i -= Time.deltaTime)
            {
                leftLight.SetLenseFlayerBrightness(0.1f);
                rightLight.SetLenseFlayerBrightness(0.1f);
                yield return null;
            }
            StartCoroutine(FadeImage(false));
        }
        else
        {
            for (float i = 0f; i <= 1f; i += Time.deltaTime)
            {
                leftLight.SetLenseFlayerBrightness(0.1f);
                rightLight.SetLenseFlayerBrightness(0.1f);
                yield return null;
            }
            StartCoroutine(FadeImage(true));
        }
    }
}
