/*
 * Fades a CanvasGroup in or out each frame at a fixed rate. OnEnable resets alpha to the starting
 * value for the chosen FadeType. Update then moves alpha by m_FadeFactor per second until the end
 * value is reached. If m_AutomaticDisable is set, the object deactivates itself there.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class FadeInOut : MonoBehaviour
{
    [SerializeField]
    private FadeType type;

    private CanvasGroup m_CanvasGroup;

    [SerializeField]
    private float m_FadeFactor;

    [SerializeField]
    private bool m_AutomaticDisable;

    private void Awake()
    {
        m_CanvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Because the reset happens on every enable, reactivating the object replays the fade from the
    /// start.
    /// </summary>
    private void OnEnable()
    {
        switch (type)
        {
            case FadeType.FadeIn:
                m_CanvasGroup.alpha = 0;
                break;

            case FadeType.FadeOut:
                m_CanvasGroup.alpha = 1;
                break;
        }
    }

    private void OnDisable()
    {

    }

    private void Update()
    {
        switch (type)
        {
            case FadeType.FadeIn:
                if (m_CanvasGroup.alpha >= 1)
                {
                    // Without automatic disable the object stays active at full alpha, and Update
                    // only keeps checking the limit.
                    if (m_AutomaticDisable)
                    {
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    // The rate is per second: a factor of 2 fades from 0 to 1 in about half a
                    // second, whatever the frame rate.
                    m_CanvasGroup.alpha += m_FadeFactor * Time.deltaTime;
                }
                break;

            case FadeType.FadeOut:
                if (m_CanvasGroup.alpha <= 0)
                {
                    if (m_AutomaticDisable)
                    {
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_CanvasGroup.alpha -= m_FadeFactor * Time.deltaTime;
                }
                break;
        }
    }
}
