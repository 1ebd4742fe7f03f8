/*
 * Collects the scene's GenericMission objects at Start, ordered by index, and splits them into
 * missions that are always enabled and missions that can be switched off. Each frame, Update
 * enables at most maxMissionsAtTheSameTime switchable missions that are still to do and not yet
 * saved as done, but only while no mission is working; every other switchable mission is hidden,
 * except the current one. actualEnabledMission is the single current mission, and the query
 * methods forward to it or return a default when none is set. The Play methods restart or toggle
 * child AudioSources that Start finds by name.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace ZENVOVIK
{
    public class MissionManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start rather than Awake, so other scripts reading it in their own Awake get
        /// null.
        /// </summary>
        public static MissionManager MISSION_MANAGER = null;

        List<GenericMission> missionList = new List<GenericMission>();

        public GameObject GenericMiniMapIndicatorPrefab;

        public Camera MiniMapCamera;

        /// <summary>
        /// Only this list is toggled by Update; missions in alwaysEnabledMissionList are never
        /// switched here.
        /// </summary>
        List<GenericMission> deactivableMissionList = new List<GenericMission>(); //The missions that are disabled when beeing a mission in progress
        List<GenericMission> alwaysEnabledMissionList = new List<GenericMission>();

        public GenericMission actualEnabledMission;

        /// <summary>
        /// Caps how many switchable missions Update enables at once.
        /// </summary>
        int maxMissionsAtTheSameTime = 1;

        AudioSource MissionStarted;
        AudioSource MissionCompleted;
        AudioSource GetMoneySound;
        AudioSource SwimSound;
        AudioSource JetpackSound;

        void Start()
        {
            MISSION_MANAGER = this;

            ConfigSaver.LoadIfNotExists();

            // FindObjectsOfType returns only active objects, so missions must be active at Start
            // to be tracked; after that the cached lists keep them even when Update deactivates
            // them.
            missionList = (from x in ((GenericMission[])FindObjectsOfType(typeof(GenericMission))).ToList()
                           orderby x.index
                           select x).ToList();

            for (int i = 0; i < missionList.Count; i++)
            {
                // Each mission loads its indicator before being sorted, because Update toggles
                // Indicator on every switchable mission.
                missionList[i].LoadIndicator(GenericMiniMapIndicatorPrefab);

                if (missionList[i].alwaysEnabledMission)
                {
                    alwaysEnabledMissionList.Add(missionList[i]);
                }
                else
                {
                    deactivableMissionList.Add(missionList[i]);
                }
            }

            //Audio
            
            MissionStarted = BasicFunctions.GetTransformInChildsByName(transform,"MissionStarted").gameObject.GetComponent<AudioSource>();
            MissionCompleted = BasicFunctions.GetTransformInChildsByName(transform, "MissionCompleted").gameObject.GetComponent<AudioSource>();
            GetMoneySound = BasicFunctions.GetTransformInChildsByName(transform, "GetMoneySound").gameObject.GetComponent<AudioSource>();
            SwimSound = BasicFunctions.GetTransformInChildsByName(transform, "SwimSound").gameObject.GetComponent<AudioSource>();
            JetpackSound = BasicFunctions.GetTransformInChildsByName(transform, "JetpackSound").gameObject.GetComponent<AudioSource>();
        }

        public void PlayMissionStartedSound()
        {
            // Stop followed by Play restarts the clip from the beginning even if it is still
            // playing; it also shows the hint button.
            if (MissionStarted)
            {
                MissionStarted.Stop();
                MissionStarted.Play();
                UIManager.Instance.hintButton.SetActive(true);
            }
        }

        public void PlayMissionCompletedSound()
        {
            if (MissionCompleted)
            {
                MissionCompleted.Stop();
                MissionCompleted.Play();
                // Hides the hint button that PlayMissionStartedSound showed.
                UIManager.Instance.hintButton.SetActive(false);
            }
        }
        public void PlayGetMoneySoundSound()
        {
            if (GetMoneySound)
            {

                GetMoneySound.Stop();
                GetMoneySound.Play();

            }
        }

        /// <summary>
        /// Pitch 2 when going up, 1 otherwise. Play is called only if the clip is not already
        /// playing, so calling this every frame just adjusts the pitch of the running clip; play
        /// false stops it.
        /// </summary>
        public void PlayJetpackSound(bool jetpackup, bool play)
        {
            if (JetpackSound)
            {
                if (play)
                {
                    if (jetpackup)
                    {
                        JetpackSound.pitch = 2;
                        if (!JetpackSound.isPlaying) JetpackSound.Play();
                    }
                    else
                    {
                        JetpackSound.pitch = 1;
                        if (!JetpackSound.isPlaying) JetpackSound.Play();
                    }
                }
                else
                {
                    JetpackSound.Stop();
                }

            }
        }

        public void PlaySwimSound(bool play)
        {
            if (SwimSound)
            {
                if (play)
                {                    
                    // Starts only when silent, so repeated calls every frame do not restart the
                    // clip.
                    if (!SwimSound.isPlaying) SwimSound.Play();

                }
                else
                {
                    SwimSound.Stop();
                }
            }
        }

        /// <summary>
        /// Resets the current mission if there is one, then clears the reference in either case.
        /// </summary>
        public void Reset()
        {
            if (actualEnabledMission)
            {
                actualEnabledMission.Reset();
            }
            actualEnabledMission = null;
        }

        /// <summary>
        /// Stores m without any check; a null value clears the current mission.
        /// </summary>
        public void SetActualEnabledMission(GenericMission m)
        {


            actualEnabledMission = m;
        }


        public bool GetWeAreShowingContract()
        {
            if (actualEnabledMission)
            {
                return actualEnabledMission.GetWeAreShowingContract();
            }

            return false;
        }

        /// <summary>
        /// Returns an empty string when no mission is current.
        /// </summary>
        public string GetActualMissionText()
        {
            if (actualEnabledMission)
            {
                return actualEnabledMission.DescriptionText;
            }

            return string.Empty;
        }

        public void GoToWorkingState()
        {
            if (actualEnabledMission)
            {
                actualEnabledMission.GoToWorkingState();
            }
        }

        /// <summary>
        /// The per-frame gate in Update: while this is true, no switchable mission is enabled.
        /// </summary>
        public bool GetActualMissionWorking()
        {
            if (actualEnabledMission)
            {
                return actualEnabledMission.GetActualMissionWorking();
            }

            return false;
        }

        void Update()
        {
            // Counts enabled missions that are not always-enabled, for the
            // maxMissionsAtTheSameTime limit.
            int numExtraEnable = 0;

            bool actualMissionWorking = GetActualMissionWorking();

            // With two missions A and B, both to do and not done, and none working: A is enabled
            // and the count becomes 1; B fails the limit and falls through to the hide branch.
            for (int i = 0; i < deactivableMissionList.Count; i++)
            {
                if ((!actualMissionWorking) && (deactivableMissionList[i].GetToDoMission()))
                {
                    if ((numExtraEnable < maxMissionsAtTheSameTime) || (deactivableMissionList[i].alwaysEnabledMission))
                    {
                        // The saved done-list is indexed by mission index, with 0 meaning not
                        // done, so each index must lie inside that array.
                        if (ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[deactivableMissionList[i].index] == 0)
                        {
                            deactivableMissionList[i].missionEnabled = true;
                            deactivableMissionList[i].gameObject.SetActive(true);
                            deactivableMissionList[i].Indicator.SetActive(true);

                            if (!deactivableMissionList[i].alwaysEnabledMission) ///As NOT always enabled missions, does not count
                            {
                                numExtraEnable++;
                            }

                            // Skips the hide logic below for a mission that was just enabled.
                            continue;
                        }
                    }
                }

                deactivableMissionList[i].missionEnabled = false;

                // The current mission stays visible even when it is not eligible, for example
                // while it is the one working.
                if ((actualEnabledMission) && (deactivableMissionList[i].index == actualEnabledMission.index))
                {
                    deactivableMissionList[i].gameObject.SetActive(true);
                    deactivableMissionList[i].Indicator.SetActive(true);
                }
                else
                {
                    deactivableMissionList[i].gameObject.SetActive(false);
                    deactivableMissionList[i].Indicator.SetActive(false);
                }
            }
        }

        public void InitialiseMission()
        {

        }

        /// <summary>
        /// Expects actualEnabledMission to be set; it only activates that mission's GameObject.
        /// </summary>
        public void StartMission()
        {
            //Start Mission Here            
            actualEnabledMission.gameObject.SetActive(true);
        }

        /// <summary>
        /// Does nothing when no mission is current; the reference is not cleared here.
        /// </summary>
        public void FinishCurrentMission()
        {
            if (actualEnabledMission != null)
            {
                actualEnabledMission.Finish();            
           
            }
        }
    }
}
