/*
 * Guides the player to a meeting point and plays a cutscene there, then completes. Working frames
 * step through None, MeetBoss, Talking and Finish: the first MeetBoss frame shows the meeting
 * point, and once the main pedestrian is within 2 units of it the game UI and the pedestrian are
 * hidden while the timeline plays. When the director stops playing, the UI and pedestrian come
 * back and the next frame calls Finish. Reset returns the meeting point, timeline, director, UI
 * and pedestrian to their pre-mission state, so a new attempt starts over.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace ZENVOVIK
{
    public class GenericMeetBoss : GenericMission
    {
        private enum OwnState
        {
            None,
            MeetBoss,
            Talking,
            Finish,
        }

        [SerializeField]
        private GameObject m_MeetinPoint;
        [SerializeField]
        private GameObject m_TimelineGameObject;
        [SerializeField]
        private PlayableDirector m_PlayableDirector;

        private OwnState m_OwnState;

        /// <summary>
        /// Keeps the meeting point hidden whenever the mission object is enabled, until the
        /// MeetBoss step shows it.
        /// </summary>
        private void OnEnable()
        {
            m_MeetinPoint.SetActive(false);
        }

        protected override void DoWorkingThings()
        {
            base.DoWorkingThings();

            switch (m_OwnState)
            {
                case OwnState.None:
                    m_OwnState = OwnState.MeetBoss;
                    break;
                case OwnState.MeetBoss:
                    // The point is shown on the first MeetBoss frame; the distance test only
                    // starts on the following frames.
                    if(m_MeetinPoint.activeSelf == false)
                    {
                        m_MeetinPoint.SetActive(true);
                    }
                    else if(MainManager.MAIN_MANAGER.mainCharacter != null && 
                       MainManager.MAIN_MANAGER.mainCharacter.alive &&
                       MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.pedestrian)
                    {
                        // Runs only while the main character exists, is alive and is on foot. The
                        // distance is measured from the main pedestrian: for example, 1.9 units
                        // starts the cutscene and 2.0 does not.
                        var dist = Vector3.Distance(Pedestrian.MAIN_PEDESTRIAN.transform.position, m_MeetinPoint.transform.position);
                        if(dist < 2.0f)
                        {
                            UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);

                            m_MeetinPoint.SetActive(false);
                            m_TimelineGameObject.SetActive(true);
                            m_PlayableDirector.Play();
                            UIManager.Instance.ToggleScreen(ScreenType.GameUI, false);
                            Pedestrian.MAIN_PEDESTRIAN.gameObject.SetActive(false);

                            m_OwnState = OwnState.Talking;
                        }
                    }
                    break;
                case OwnState.Talking:
                    // Any director state other than Playing, including paused, ends the talk and
                    // restores the normal game view.
                    if(m_PlayableDirector.state != PlayState.Playing)
                    {

                        UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);

                        m_TimelineGameObject.SetActive(false);
                        UIManager.Instance.ToggleScreen(ScreenType.GameUI, true);
                        Pedestrian.MAIN_PEDESTRIAN.gameObject.SetActive(true);

                        m_OwnState = OwnState.Finish;
                    }
                    break;
                // Finish is called on every frame that this state is processed.
                case OwnState.Finish:
                    Finish();
                    break;
                default:
                    break;
            }
        }

        public override void Reset()
        {
            base.Reset();
            m_OwnState = OwnState.None;
            m_MeetinPoint.SetActive(false);
            m_TimelineGameObject.SetActive(false);
            m_PlayableDirector.Stop();
            UIManager.Instance.ToggleScreen(ScreenType.GameUI, true);
            // Reset also runs from Start, so the main pedestrian is reactivated only when it
            // exists.
            if (Pedestrian.MAIN_PEDESTRIAN != null)
            {
                Pedestrian.MAIN_PEDESTRIAN.gameObject.SetActive(true);
            }
        }
    }
}
