/*
 * Drives the mission dialog and the banner text at the top of the screen. MissionStart and
 * MissionCompleted reuse one panel, changing only the header, summary and button text, and do
 * nothing while the main pedestrian is dead. The panel's button hides it and advances the active
 * mission's state, so the same button both starts a mission and acknowledges its summary.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionUI : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Mission;
    [SerializeField]
    private Text m_MissionHeader;
    [SerializeField]
    private Text m_MissionSummary;
    [SerializeField]
    private Text m_MissionButtonText;
    [SerializeField]
    private RawImage m_MissionInfoBG;
    [SerializeField]
    private Text m_MissionInfoText;
    [SerializeField]
    private EasyTween m_MissionInfoTween;

    public void MissionStart(string missionDescription)
    {
        if(ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.GetAlive())
        {
            m_Mission.SetActive(true);
            m_MissionButtonText.text = "Start Mission";
            m_MissionHeader.text = "Mission";
            m_MissionSummary.text = missionDescription;
        }
       
    }

    public void MissionCompleted(string missionSummary)
    {
        if(ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.GetAlive())
        {
            m_Mission.SetActive(true);
            m_MissionButtonText.text = "Ok";
            m_MissionHeader.text = "Summary";
            m_MissionSummary.text = missionSummary;
        }
    }

    /// <summary>
    /// Display text on top of screen regarding mission
    /// </summary>
    public void ShowMissionInformation(string text)
    {
        m_MissionInfoText.text = text;
    }

    /// <summary>
    /// Play animation during mission
    /// </summary>
    public void PlayMissionInfoAnimation(bool missionOver)
    {
        if (missionOver)
        {
            // Once a mission is over, the tween runs only while the banner background alpha is at
            // least 0.9; below that it is left alone.
            if (m_MissionInfoBG.color.a >= 0.9f)
            {
                m_MissionInfoTween.OpenCloseObjectAnimation();
            }
        }
        else
        {
            m_MissionInfoTween.OpenCloseObjectAnimation();
        }
    }

    /// <summary>
    /// Called when mission button is clicked
    /// </summary>
    public void OnOkButtonClick()
    {
        m_Mission.SetActive(false);
        // This is null when no mission is active, and then the button only hides the panel.
        if (ZENVOVIK.MissionManager.MISSION_MANAGER.actualEnabledMission != null)
        {
            ZENVOVIK.MissionManager.MISSION_MANAGER.actualEnabledMission.ChangeMissionState();
        }
    }
}
