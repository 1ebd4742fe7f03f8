/*
 * Schedules Disable m_DisableTime seconds after each enable. Disable then either recycles the
 * object or just deactivates it, as m_Recylce chooses.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour
{
    [SerializeField]
    private float m_DisableTime;

    [SerializeField]
    private bool m_Recylce;

    private void OnEnable()
    {
        Invoke("Disable", m_DisableTime);
    }

    private void Disable()
    {
        if (m_Recylce)
        {
            gameObject.Recycle();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
