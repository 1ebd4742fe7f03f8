/*
 * Plants a timed bomb on the first vehicle or blast object its rays hit, then explodes it and
 * disables nearby controllables. OnEnable plays the fixing clip. While placeBomb is set, Update
 * casts a ray from each m_RayTransform, and a hit tagged Vehicle or BlastObj attaches the bomb,
 * links it to any VehicleImpostor and starts WaitAndTriggerBomb. The coroutine plays the countdown
 * clip, explodes, deactivates the bomb and returns it to its starting parent.
 */
using UnityEngine;
using System.Collections;

public class TimerBomb : MonoBehaviour
{
    AudioSource m_AudioSource;
    [SerializeField]
    AudioClip m_FixingTimeBombAudioClip;
    [SerializeField]
    AudioClip m_TimeBombTimerAudioClip;
    Transform m_Parent;
    [HideInInspector]
    public bool placeBomb;
    [SerializeField]
    protected float m_ExplosionRadius;
    [SerializeField]
    float m_BombTriggerTime;
    [SerializeField]
    Transform[] m_RayTransform;
    [SerializeField]
    Transform m_Explosion;
	float m_CurrentTime;

    void Awake()
    {
        // Saved so the bomb can go back under this parent after exploding, ready to be enabled
        // again.
        m_Parent = transform.parent;
        m_AudioSource = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
		m_CurrentTime = 0;
        m_AudioSource.clip = m_FixingTimeBombAudioClip;
        m_AudioSource.Play();
    }

    void Update()
    {
		for (int i = 0; i < m_RayTransform.Length; i++) {
			RaycastHit hit;
            
            // placeBomb is tested for each ray, so once one ray plants the bomb the rest of the
            // loop does nothing; with no valid hit it stays set and every ray is tried again next
            // frame.
            if (placeBomb && (Physics.Raycast(m_RayTransform[i].position, m_RayTransform[i].forward, out hit)))
            {
                if (hit.collider.CompareTag(Tag.VEHICLE) || hit.collider.CompareTag(Tag.BLAST_OBJ))
                {
                    m_CurrentTime = 0;
					transform.position = hit.point;
                    transform.SetParent(hit.transform);
                    // Looks for the VehicleImpostor on the hit transform, then on its parent; with
                    // no parent and no impostor, the bomb keeps its current rotation.
                    if (hit.transform.GetComponent<ZENVOVIK.VehicleImpostor>() != null)
                    {
						ZENVOVIK.VehicleImpostor vecImpostor = hit.transform.GetComponent<ZENVOVIK.VehicleImpostor>();
                        vecImpostor.timerBomb = this;
                        transform.localEulerAngles = new Vector3(90, 0, 0);
                    }
                    else
                    {
                        if (hit.transform.parent != null)
                        {
                            if (hit.transform.parent.GetComponent<ZENVOVIK.VehicleImpostor>() != null)
                            {
								ZENVOVIK.VehicleImpostor vecImpostor = hit.transform.parent.GetComponent<ZENVOVIK.VehicleImpostor>();
                                vecImpostor.timerBomb = this;
                                transform.localEulerAngles = new Vector3(90, 0, 0);
                            }
                            else
                            {
                                transform.localEulerAngles = new Vector3(90, 270, 0);
                            }
                        }
                    }
                    placeBomb = false;
                    BlastNow();
                }
            }
		}
    }
	
	IEnumerator WaitAndTriggerBomb ()
	{
		yield return new WaitForSeconds(2);
		
		m_AudioSource.clip = m_TimeBombTimerAudioClip;
        m_AudioSource.Play();
		
		// The total delay from planting is 2 s plus m_BombTriggerTime, e.g. 2 + 5 = 7 s.
		yield return new WaitForSeconds(m_BombTriggerTime);
		m_Explosion.Spawn (transform.position);
        Collider[] col = Physics.OverlapSphere(transform.position, m_ExplosionRadius);
        foreach (var c in col)
        {
            if (c.GetComponent<ZENVOVIK.GenericControllable>())
            {
                c.GetComponent<ZENVOVIK.GenericControllable>().DisableOnDamage();
            }
            else if (c.transform.root.GetComponent<ZENVOVIK.GenericControllable>())
            {
                c.transform.root.GetComponent<ZENVOVIK.GenericControllable>().DisableOnDamage();
            }
        }
		gameObject.SetActive (false);
        // Goes back under the cached parent at zero local position and rotation, so the next
        // activation starts from the holder.
        transform.parent = m_Parent;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
	}
	
	public void BlastNow()
	{
		StartCoroutine (WaitAndTriggerBomb());
	}

    void CheckToDisableBomb()
    {
		if (m_CurrentTime >= m_BombTriggerTime*2) {
			gameObject.SetActive (false);
		} else {
			m_CurrentTime += Time.deltaTime;
		}
    }
}
