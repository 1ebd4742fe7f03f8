/*
 * Blinks a sprite between two colours, switching each time the accumulated frame time passes 0.5
 * seconds.
 */
using UnityEngine;

public class PoliceIcon : MonoBehaviour
{
    private SpriteRenderer m_SpriteRenderer;
    [SerializeField]
    private Color m_Color1;
    [SerializeField]
    private Color m_Color2;
    private float m_Timer;
    private int m_CurrentColorId;

    private void Awake()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        // Starting at 1 makes the first switch apply m_Color1.
        m_CurrentColorId = 1;
    }

    private void Update()
    {
        if (m_Timer > 0.5f)
        {
            if (m_CurrentColorId == 1)
            {
                m_SpriteRenderer.color = m_Color1;
                m_CurrentColorId = 2;
            }
            else
            {
                m_SpriteRenderer.color = m_Color2;
                m_CurrentColorId = 1;
            }
            // Resetting to 0 drops the overshoot, so each colour lasts a little over half a second
            // plus one frame.
            m_Timer = 0;
        }
        else
        {
            m_Timer += Time.deltaTime;
        }
    }
}
