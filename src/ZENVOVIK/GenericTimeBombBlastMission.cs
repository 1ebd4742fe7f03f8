/*
 * Runs a bomb-blast mission as two state machines ticked together by DoWorkingThings: EnemyUpdate
 * spawns and tracks enemies and bystanders, while the mission state shows the bomb object and
 * waits for it to go inactive. After that, the mission finishes once m_MissionFinishTime seconds
 * pass with the player alive, or fails if the player dies. Reset hides the bomb and rewinds this
 * state and timer before a new attempt.
 */
using UnityEngine;
using UnityEngine.AI;

namespace ZENVOVIK
{
    public class GenericTimeBombBlastMission : GenericAssassinMission
    {
        private enum MissionState
        {
            Start,
            OnMission,
            Finish
        }

        [SerializeField] private GenericControllable m_BlastObj;

        private MissionState m_MissionState;
        /// <summary>
        /// Seconds to wait after the bomb object deactivates; at 60 fps the default 3 is reached
        /// after about 180 frames.
        /// </summary>
        private float m_MissionFinishTime = 3;
        private float m_CurrentTimer;

        public override void Reset()
        {
            base.Reset();
            m_MissionState = MissionState.Start;
            // Kept hidden until the first tick, where the Start state activates it.
            m_BlastObj.gameObject.SetActive(false);
            m_CurrentTimer = 0;
        }

        protected override void DoWorkingThings()
        {
            // Runs before the bomb switch on every tick, so bystander deaths can still fail the
            // mission during the post-blast wait; a failed mission stops its tick there.
            EnemyUpdate();
            if (!GetActualMissionWorking()) return;

            switch (m_MissionState)
            {
                case MissionState.Start:
                    m_BlastObj.gameObject.SetActive(true);
                    m_MissionState = MissionState.OnMission;
                    break;
                case MissionState.OnMission:
                    // The bomb object turning itself inactive is the only sign of detonation
                    // checked here.
                    if (!m_BlastObj.gameObject.activeSelf) m_MissionState = MissionState.Finish;
                    break;
                case MissionState.Finish:
                    // If the player is dead the timer does not advance that frame.
                    if (!Pedestrian.MAIN_PEDESTRIAN.GetAlive()) Fail();
                    else
                    {
                        // The limit is checked before adding, so Finish comes one frame after the
                        // timer reaches it.
                        if (m_CurrentTimer >= m_MissionFinishTime) Finish();
                        else m_CurrentTimer += Time.deltaTime;
                    }

                    break;
            }
        }

        /// <summary>
        /// putEnemies runs once, then lookForEnabledEnemies repeats each tick until no active,
        /// living enemy remains, after which finishing hides all enemies every tick.
        /// </summary>
        private void EnemyUpdate()
        {
            switch (ownState)
            {
                case cOwnState.putEnemies:
                    for (int i = 0; i < enemyList.Count; ++i)
                    {
                        enemyList[i].gameObject.SetActive(true);
                        enemyList[i].IndicatorForcedToDisable = false;
                        // Positions are matched by index, so enemyListBasePosition needs at least
                        // enemyList.Count entries.
                        enemyList[i].Resurrect(enemyListBasePosition[i]);
                        enemyList[i].TurnToKillingState();
                        enemyList[i].icon.SetActive(true);
                    }

                    for (int i = 0; i < crowdList.Count; ++i)
                    {
                        crowdList[i].gameObject.SetActive(true);
                        crowdList[i].Resurrect(crowdListBasePosition[i]);
                    }

                    if (enemyList.Count > 0)
                    {
                        UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                    }

                    ownState = cOwnState.lookForEnabledEnemies;
                    break;

                case cOwnState.lookForEnabledEnemies:
                    int enabledEnemyCount = 0;

                    for (int i = 0; i < crowdList.Count; ++i)
                    {
                        // Any dead bystander fails the mission.
                        if (!crowdList[i].GetAlive()) { Fail(); return; }
                    }

                    for (int i = 0; i < enemyList.Count; ++i)
                    {
                        enemyList[i].TurnToKillingState();
                        enemyList[i].IndicatorForcedToDisable = !enemyList[i].GetAlive();
                        // For example, three enemies with one dead and one deactivated give a
                        // count of 1 and the single-enemy text.
                        if (enemyList[i].gameObject.activeSelf && enemyList[i].GetAlive()) enabledEnemyCount++;
                    }

                    if (enabledEnemyCount == 0)
                    {
                        ownState = cOwnState.finishing;
                    }
                    else if (enabledEnemyCount > 1)
                    {
                        Debug.Log(" --- a ---");
                        // The count is put in front of the text, e.g. 2 enemies give "2" followed
                        // by informationTextForMultipleEnemy.
                        UIManager.Instance.Mission.ShowMissionInformation(enabledEnemyCount + informationTextForMultipleEnemy);
                    }
                    else
                    {
                        Debug.Log(" --- b ---");
                        UIManager.Instance.Mission.ShowMissionInformation(informationTextForOneEnemy);
                    }

                    break;
                case cOwnState.finishing:
                    for (int i = 0; i < enemyList.Count; ++i)
                    {
                        enemyList[i].gameObject.SetActive(false);
                        enemyList[i].icon.SetActive(false);
                    }

                    break;
            }
        }
    }
}
