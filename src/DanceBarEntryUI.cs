/*
 * Handles the dance bar entry prompt, which charges a fixed entry fee of 1000 cash. If the player
 * can pay, the fee is deducted and the player enters the bar. Otherwise the not-enough-cash pop-up
 * replaces the entry pop-up.
 */
using UnityEngine;
using ZENVOVIK;
using ConfigSaver = ZENVOVIK.ConfigSaver;

public class DanceBarEntryUI : MonoBehaviour
{
    [SerializeField]
    private GameObject m_EntryPopUp, m_NotEnoughPopUp;

    public void OnOKClick()
    {
        // The test is inclusive, so a balance of exactly 1000 is enough and leaves 0.
        if (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= 1000)
        {
            ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= 1000;
            MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound();
            gameObject.SetActive(false);
            Pedestrian.MAIN_PEDESTRIAN.EnterDanceBar();
        }
        else
        {
            // Swaps pop-ups inside this object, which stays active so that the not-enough message
            // remains visible.
            m_EntryPopUp.SetActive(false);
            m_NotEnoughPopUp.SetActive(true);
        }
    }

}
