/*
 * Respawns every party pedestrian in the dance bar whenever the bar object is disabled, so the
 * crowd is reset for the next visit.
 */
using UnityEngine;
using ZENVOVIK;

public class DanceBar : MonoBehaviour
{
    [SerializeField]
    private Pedestrian[] m_PartyPedestrian;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        for (int i = 0; i < m_PartyPedestrian.Length; i++)
        {
            m_PartyPedestrian[i].Respawn();
        }
    }
}
