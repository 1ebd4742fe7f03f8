/*
 * Gives a touch area that places the joystick background wherever the finger lands, passes press,
 * drag and release on to the Joystick component, and fades the group in while held and out after
 * release. The pointer handlers set m_IsJoystickEnabled, and Update reads it to choose the fade
 * direction. The background goes back to its start position only once the fade-out reaches zero
 * alpha.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(CanvasGroup))]
public class JoystickArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [SerializeField]
    private CanvasGroup m_JoystickCanvas;
    [SerializeField]
    private RectTransform m_JoystickBG;
    /*reference to joystick class*/
    [SerializeField]
    private Joystick m_MobileJoystick;

    /*Bool to determine whether joystick is enabled or not*/
    public bool m_IsJoystickEnabled;
    /// <summary>
    /// Alpha change per second; at 4, a full fade from 0 to 1 takes about a quarter of a second.
    /// </summary>
    [SerializeField]
    private float m_AlphaSpeed;

    private Vector2 m_originalPosition;

    private void Awake()
    {
        m_originalPosition = m_JoystickBG.position;
    }

    public void OnPointerDown(PointerEventData data)
    {
        m_JoystickBG.position = data.position;
        m_MobileJoystick.OnPointerDown(data);
        m_IsJoystickEnabled = true;
    }

    public void OnPointerUp(PointerEventData data)
    {
        m_IsJoystickEnabled = false;
        m_MobileJoystick.OnPointerUp(data);
    }

    public void OnDrag(PointerEventData data)
    {
        m_MobileJoystick.OnDrag(data);
    }

    private void Update()
    {
        /*For toggling the joystick background image on or off*/
        if (m_IsJoystickEnabled)
        {
            if (m_JoystickCanvas.alpha < 1)
            {
                m_JoystickCanvas.alpha += Time.deltaTime * m_AlphaSpeed;
            }
        }
        else if (m_JoystickCanvas.alpha > 0)
        {
            m_JoystickCanvas.alpha -= Time.deltaTime * m_AlphaSpeed;
        }
        else
        {
            m_JoystickBG.position = m_originalPosition;
        }
    }
}
