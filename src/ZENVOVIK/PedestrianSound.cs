/*
 * Plays a pedestrian's sounds on two AudioSources. Footsteps use one source and are paced by
 * accumulated movement. Interaction lines use the other and never interrupt a clip already playing
 * there. PlayAudio picks a random clip from the list for the given AudioType. UpdateAudio and
 * PlayRandomAudio are meant to be called every frame and add timers around it, and
 * UpdateFootSounds is also called per frame with the current speed.
 */
using UnityEngine;
using ZENVOVIK;

namespace ZENVOVIK
{
    public class PedestrianSound : MonoBehaviour
    {
        private Rigidbody m_RigidBody;

        [SerializeField]
        private AudioSource m_FootStepAudioSource, m_InteractionAudioSource;

        [Space, Header("Player Sounds")]
        [SerializeField]
        private float m_WalkStepInterval;
        [SerializeField]
        private float m_RunStepInterval;
        /// <summary>
        /// m_StepCycle grows with distance-like progress, and m_NextStep is the cycle value at
        /// which the next footstep sounds.
        /// </summary>
        private float m_StepInterval, m_StepCycle, m_NextStep;

        [SerializeField]
        private AudioClip[] m_FootstepSounds, m_FallFromBuilding, m_StealingCar, m_KilledPedestrian, m_AbusePedestrian, m_ProvokePedestrian;

        [SerializeField]
        private AudioClip m_TriggerEnter, m_TriggerExit;

        [SerializeField]
        private AudioClip[] m_RandomAudios;

        [SerializeField]
        private float m_RandomAudioTime;

        private float m_CurrentTime;

        [Space, Header("Pedestrian Sounds")]
        [SerializeField]
        private float m_MinAudioTime;

        [SerializeField]
        private float m_MaxAudioTime;

        [SerializeField]
        private AudioClip[] m_PlayerNearBy;

        /// <summary>
        /// Timers for UpdateAudio: time elapsed and the randomly chosen wait, both in seconds.
        /// </summary>
        private float m_CurrentAudioTimer, m_RandomAudioTimer;

        private void Awake()
        {
            m_RigidBody = GetComponent<Rigidbody>();
        }

        public void PlayAudio(AudioType audioType)
        {
            // Any clip still playing on the interaction source blocks the new request. The request
            // is dropped, not queued.
            if (!m_InteractionAudioSource.isPlaying)
            {
                int random = 0;
                switch (audioType)
                {
                    case AudioType.FallFromBuilding:
                        // Random.Range with integer bounds excludes the upper bound, so the index
                        // stays within 0 to Length - 1.
                        random = Random.Range(0, m_FallFromBuilding.Length);
                        m_InteractionAudioSource.PlayOneShot(m_FallFromBuilding[random]);
                        break;
                    case AudioType.PlayerNearBy:
                        random = Random.Range(0, m_PlayerNearBy.Length);
                        m_InteractionAudioSource.PlayOneShot(m_PlayerNearBy[random]);
                        break;
                    case AudioType.StealingCar:
                        random = Random.Range(0, m_StealingCar.Length);
                        m_InteractionAudioSource.PlayOneShot(m_StealingCar[random]);
                        break;
                    case AudioType.KilledPedestrian:
                        random = Random.Range(0, m_KilledPedestrian.Length);
                        m_InteractionAudioSource.PlayOneShot(m_KilledPedestrian[random]);
                        break;
                    case AudioType.Abuse:
                        random = Random.Range(0, m_AbusePedestrian.Length);
                        m_InteractionAudioSource.PlayOneShot(m_AbusePedestrian[random]);
                        break;
                    case AudioType.ProvokePedestrian:
                        random = Random.Range(0, m_ProvokePedestrian.Length);
                        m_InteractionAudioSource.PlayOneShot(m_ProvokePedestrian[random]);
                        break;
                    case AudioType.TriggerEnter:
                        m_InteractionAudioSource.PlayOneShot(m_TriggerEnter);
                        break;
                    case AudioType.TriggerExit:
                        m_InteractionAudioSource.PlayOneShot(m_TriggerExit);
                        break;
                    default:
                        break;
                }
            }
        }

        public void UpdateAudio(AudioType audioType)
        {
            if (!m_InteractionAudioSource.isPlaying)
            {
                // Both timers start at zero, so the first call plays at once. Each play then draws
                // a new wait between m_MinAudioTime and m_MaxAudioTime, and the count only
                // advances while the source is silent.
                if (m_CurrentAudioTimer >= m_RandomAudioTimer)
                {
                    m_RandomAudioTimer = Random.Range(m_MinAudioTime, m_MaxAudioTime);
                    m_CurrentAudioTimer = 0;
                    PlayAudio(audioType);
                }
                else
                {
                    m_CurrentAudioTimer += Time.deltaTime;
                }
            }

        }

        public void UpdateFootSounds(float speed, bool grounded)
        {
            // The cycle only advances while the rigidbody moves. When the rigidbody stops, the
            // interval keeps its last value.
            if (m_RigidBody.velocity.sqrMagnitude > 0)
            {
                m_StepCycle += (Mathf.Abs(speed)) * Time.deltaTime;
                // Above a speed of 2 the run interval is used. For example, at speed 4 with a run
                // interval of 2, the cycle grows by 4 per second and a step sounds every half
                // second.
                if (speed > 2)
                {
                    m_StepInterval = m_RunStepInterval;
                }
                else
                {
                    m_StepInterval = m_WalkStepInterval;
                }
            }

            // Returns until the cycle passes the next step mark. The mark is then moved one
            // interval ahead, whether or not a sound plays.
            if (!(m_StepCycle > m_NextStep))
            {
                return;
            }

            m_NextStep = m_StepCycle + m_StepInterval;

            // Airborne steps still advance the mark but make no sound.
            if (grounded && m_FootStepAudioSource)
            {
                // Index 0 is excluded, and that slot holds the clip played last.
                int n = UnityEngine.Random.Range(1, m_FootstepSounds.Length);
                m_FootStepAudioSource.clip = m_FootstepSounds[n];
                m_FootStepAudioSource.PlayOneShot(m_FootStepAudioSource.clip);
                // move picked sound to index 0 so it's not picked next time
                m_FootstepSounds[n] = m_FootstepSounds[0];
                m_FootstepSounds[0] = m_FootStepAudioSource.clip;
            }
        }


        public void PlayRandomAudio()
        {
            // The timer resets even when the source is busy, so a busy source skips that turn and
            // waits a full m_RandomAudioTime again.
            if (m_CurrentTime > m_RandomAudioTime)
            {
                m_CurrentTime = 0;

                if (!m_InteractionAudioSource.isPlaying)
                {
                    m_InteractionAudioSource.PlayOneShot(m_RandomAudios[Random.Range(0, m_RandomAudios.Length)]);
                }
            }
            else
            {
                m_CurrentTime += Time.deltaTime;
            }
        }
    }
}
