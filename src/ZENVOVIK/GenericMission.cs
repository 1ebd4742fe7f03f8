/*
 * Base component for a mission placed in the world. It shows its marker and letter indicator while
 * the mission is available, starts when a collider named MainPedestrian or Crocodrile enters its
 * trigger, and runs a per-frame state machine in Update. The states run inactive, initialising,
 * showingContract, readingSummary, working, finishing, paying and done; readingSummary waits for
 * an outside ChangeMissionState call, and working passes each frame to the subclass's
 * DoWorkingThings, which may call Finish or Fail. Subclasses hook in through LoadGenericSpecifics,
 * LoadSpecifics and Reset, which Start calls in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
    [System.Serializable]
    public class GenericMission : MonoBehaviour {
        /*
        Public variables
        */
        [SerializeField]
        private MissionType m_MissionType;
        /// <summary>
        /// Controls both starting by trigger and showing the marker; when false, the marker is
        /// hidden and triggers are ignored.
        /// </summary>
        public bool missionEnabled;
        [HideInInspector]
        public bool superSimpleMission;
        [HideInInspector]
        public bool missionForcedEnabled;
        [HideInInspector]
        public bool alwaysEnabledMission;
        /// <summary>
        /// Started with force once this mission has paid, skipping the check for another working
        /// mission.
        /// </summary>
        [HideInInspector]
        public GenericMission linkedMission;
        /// <summary>
        /// Slot in ConfigSaver's listOfDoneMissions (0 not done, 1 done) and the source of the
        /// indicator letter. It must be a valid slot before a trigger, or an Update with an
        /// indicator, reads it.
        /// </summary>
        public int index = -1;
        public int missionPayment = 500;
        public bool addsOnFinish = true;
        public List<string> descriptionTextList = new List<string>();
        public List<string> summaryTextList = new List<string>();

        [HideInInspector]
        public bool mainStoryMission = true;
        /// <summary>
        /// When false, Update hides the marker and indicator as if the mission were unavailable.
        /// </summary>
        [HideInInspector]
        public bool hasIndicator = true;
        /// <summary>
        /// Controls the MISSION STARTED message; the start sound plays only when both this and
        /// startingSoundOn are true.
        /// </summary>
        [HideInInspector]
        public bool startingTextOn = true;
        [HideInInspector]
        public bool startingSoundOn = true;

        /*
        Private variables
        */
        private enum MissionState {
            inactive,
            initialising,
            showingContract,
            readingSummary,
            working,
            finishing,
            paying,
            done
        }
        private MissionState missionState;
        private float counterFinishingAndPaying = 2.0f;
        /// <summary>
        /// Renderer state captured in Start and restored whenever the marker is shown again.
        /// </summary>
        private bool rendererEnabledAtStarting;
        private float showingContractCounter;
        private string descriptionText = string.Empty;
        private string m_SummaryText;
        /// <summary>
        /// Created by LoadIndicator; while it is null, Update skips all marker and indicator
        /// handling.
        /// </summary>
        public GameObject indicator;
        /// <summary>
        /// Child named MissionBase, found in Start and shown only together with the marker.
        /// </summary>
        private Transform MissionBase;
        private GenericSplineFunction splineForVisuals;

        /*
        Getters and Setters
        */
        public GameObject Indicator {
            get { return indicator; }
        }
        public string DescriptionText {
            get { return descriptionText; }
        }
        /// <summary>
        /// Each entry gets a trailing newline: ["Go", "Now"] becomes "Go\nNow\n", and an empty list
        /// gives an empty string.
        /// </summary>
        private void ProcessDescriptionText() {
            descriptionText = string.Empty;
            for(int i = 0; i < descriptionTextList.Count; i++) {
                descriptionText += descriptionTextList[i] + "\n";
            }
        }
        /// <summary>
        /// Joins the completion text in the same way; it is shown in the finishing state.
        /// </summary>
        private void ProcessSummaryText() {
            m_SummaryText = string.Empty;
            for(int i = 0; i < summaryTextList.Count; i++) {
                m_SummaryText += summaryTextList[i] + "\n";
            }
        }

        /*
        Private functions
        */
        protected virtual void LoadGenericSpecifics() {
        }
        protected virtual void LoadSpecifics() {
        }
        /// <summary>
        /// The handler is attached only while the mission is enabled; OnDisable removes it again.
        /// </summary>
        private void OnEnable() {
            StreamVideo.OnVideoFinished += OnVideoAdFinished;
        }
        private void OnDisable() {
            StreamVideo.OnVideoFinished -= OnVideoAdFinished;
        }
        private void Start() {
            // Builds a three-point curve from the rest scale to 1.5 times that scale and back.
            splineForVisuals = new GenericSplineFunction();
            splineForVisuals.AddPoint(transform.localScale);
            splineForVisuals.AddPoint(1.5f * transform.localScale);
            splineForVisuals.AddPoint(transform.localScale, true);

            // Needs a Renderer on this object and a child named MissionBase; both are read before
            // subclass setup.
            rendererEnabledAtStarting = GetComponent<Renderer>().enabled;

            MissionBase = BasicFunctions.GetTransformInChildsByName(this.transform, "MissionBase");
            MissionBase.gameObject.SetActive(false);

            // Order matters: subclasses capture their setup here, such as a vehicle's starting
            // pose, and the closing Reset may rely on that captured state.
            LoadGenericSpecifics();
            LoadSpecifics();
            ProcessDescriptionText();
            ProcessSummaryText();

            Reset();
        }
        public virtual void ContactTriggerReached() {
        }
        private void OnTriggerEnter(Collider col)
        {
            if (col.name == "MainPedestrian" || col.name == "Crocodrile")
            {
                if (missionEnabled)
                {
                    InitialiseMissionIfIsPossible(false);
                }
            }
        }
        /// <summary>
        /// Starts only when the saved done flag is 0 and the mission is inactive; without force,
        /// another working mission blocks it. On success, this mission is registered as the
        /// manager's enabled mission and the next Update runs initialising. Without a
        /// MissionManager, the call does nothing.
        /// </summary>
        private void InitialiseMissionIfIsPossible(bool force) {
            if (ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[index] == 0 && missionState == MissionState.inactive) {
                if (MissionManager.MISSION_MANAGER) {
                    if (!MissionManager.MISSION_MANAGER.GetActualMissionWorking() || force) {
                        MissionManager.MISSION_MANAGER.SetActualEnabledMission(this);
                        missionState = MissionState.initialising;
                    }
                }
            }
        }
        public bool GetToDoMission() {
            return (missionState == MissionState.inactive);
        }
        public bool GetWeAreShowingContract() {
            return (missionState == MissionState.showingContract);
        }
        /// <summary>
        /// True from initialising through paying.
        /// </summary>
        public bool GetWeAreInsideAMission() {
            return missionState != MissionState.inactive && missionState != MissionState.done;
        }
        public virtual void Reset() {
        }
        /// <summary>
        /// Clones the prefab under the _MISSIONS_INDICATORS container. If the clone has a TextMesh,
        /// it is labelled with a letter taken from index, counting from ASCII 65: index 1 gives A
        /// and index 2 gives B.
        /// </summary>
        public void LoadIndicator(GameObject indicatorPrefab) {
            indicator = Instantiate(indicatorPrefab);
            GameObject container = BasicFunctions.CreateContainerIfNotExists("_MISSIONS_INDICATORS");
            indicator.transform.parent = container.transform;
            TextMesh textMesh = indicator.GetComponent<TextMesh>();
            if (textMesh) {
                textMesh.GetComponent<Renderer>().material.color = Color.yellow;
                textMesh.text = ((char)(65 + index - 1)).ToString();
                textMesh.fontStyle = FontStyle.Bold;
                textMesh.color = Color.blue;
            }
        }
        /// <summary>
        /// Acts only during showingContract, which Update leaves the next time it runs. It resets
        /// the subclass state before entering working.
        /// </summary>
        public void GoToWorkingState() {
            if(missionState == MissionState.showingContract) {
                if (startingTextOn && InputManager.INPUT_MANAGER) {
                    InputManager.INPUT_MANAGER.ShowGenericInformation("MISSION STARTED!", 2.0f);
                }
                Reset();
                missionState = MissionState.working;
            }
        }
        /// <summary>
        /// Same test as GetWeAreInsideAMission.
        /// </summary>
        public bool GetActualMissionWorking() {
            return missionState != MissionState.inactive && missionState != MissionState.done;
        }
        /// <summary>
        /// Records finishing, plays the UI animation and deactivates this mission's GameObject.
        /// </summary>
        public void Finish() {
            UIManager.Instance.Mission.PlayMissionInfoAnimation(true);
            counterFinishingAndPaying = 2.0f;
            missionState = MissionState.finishing;
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// Resets the subclass and returns to inactive, so the trigger can start the mission again;
        /// the saved done flag is not changed.
        /// </summary>
        public void Fail() {
            InputManager.INPUT_MANAGER.ShowGenericInformation("MISSION FAILED!", 4.0f);
            UIManager.Instance.Mission.PlayMissionInfoAnimation(true);
            Reset();
            missionState = MissionState.inactive;
        }
        private void Update() {
            if (indicator) {
                // The marker is shown only if the mission has an indicator, is inactive, is not
                // yet done, is enabled, and no other mission is working. Every other case hides
                // it.
                if (hasIndicator && missionState == MissionState.inactive && ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[index] == 0) {
                    if (MissionManager.MISSION_MANAGER && !MissionManager.MISSION_MANAGER.GetActualMissionWorking()) {
                        if (missionEnabled) {
                            GetComponent<Renderer>().enabled = rendererEnabledAtStarting;
                            GetComponent<Collider>().enabled = true;
                            MissionBase.gameObject.SetActive(true);
                            if (indicator && MainManager.MAIN_MANAGER) {
                                Transform mainCharacterTr = MainManager.MAIN_MANAGER.mainCharacter.transform;
                                Vector3 mainCharacterPosition = mainCharacterTr.position;
                                // The indicator is placed on the horizontal plane: the character's
                                // height is replaced by the mission's height.
                                mainCharacterPosition.y = transform.position.y;
                                // Within ICON_DISTANCE, the indicator sits over the mission.
                                // Farther away, it is pinned ICON_DISTANCE from the player along
                                // the direction to the mission; for example, with a limit of 20
                                // and a mission 50 away, it lands 20 from the player. Its own
                                // height is kept.
                                if (Vector3.Distance(transform.position, mainCharacterPosition) < Constant.ICON_DISTANCE) {
                                    Vector3 finalPos = transform.position;
                                    finalPos.y = indicator.transform.position.y;
                                    indicator.transform.position = finalPos;
                                }
                                else {
                                    Vector3 dir = (transform.position - mainCharacterTr.position).normalized;
                                    Vector3 finalPos = mainCharacterTr.position + Constant.ICON_DISTANCE * dir;
                                    finalPos.y = indicator.transform.position.y;
                                    indicator.transform.position = finalPos;
                                }
                            }
                        }
                        else {
                            // Skipped when the indicator already sits at TOO_FAR_POSITION.
                            // Otherwise the marker, collider and base are hidden and the indicator
                            // is parked there at its own height and deactivated.
                            if(indicator.transform.position != BasicDefines.TOO_FAR_POSITION) {
                                GetComponent<Renderer>().enabled = false;
                                GetComponent<Collider>().enabled = false;
                                MissionBase.gameObject.SetActive(false);
                                indicator.transform.position = new Vector3(BasicDefines.TOO_FAR_POSITION.x, indicator.transform.position.y, BasicDefines.TOO_FAR_POSITION.z);
                                indicator.gameObject.SetActive(false);
                            }
                        }
                    }
                    else {
                        // Same hiding, here because another mission is working or MissionManager
                        // is missing.
                        if (indicator.transform.position != BasicDefines.TOO_FAR_POSITION) {
                            GetComponent<Renderer>().enabled = false;
                            GetComponent<Collider>().enabled = false;
                            MissionBase.gameObject.SetActive(false);
                            indicator.transform.position = new Vector3(BasicDefines.TOO_FAR_POSITION.x, indicator.transform.position.y, BasicDefines.TOO_FAR_POSITION.z);
                            indicator.gameObject.SetActive(false);
                        }
                    }
                }
                else {
                    // Same hiding, for a mission that is done, not inactive, or has hasIndicator
                    // off.
                    if (indicator.transform.position != BasicDefines.TOO_FAR_POSITION) {
                        GetComponent<Renderer>().enabled = false;
                        GetComponent<Collider>().enabled = false;
                        MissionBase.gameObject.SetActive(false);
                        indicator.transform.position = new Vector3(BasicDefines.TOO_FAR_POSITION.x, indicator.transform.position.y, BasicDefines.TOO_FAR_POSITION.z);
                        indicator.gameObject.SetActive(false);
                    }
                }
            }

            switch (missionState) {
                case MissionState.inactive:
                    break;
                case MissionState.initialising:
                    showingContractCounter = 2.0f;
                    if (startingSoundOn && startingTextOn) {
                        MissionManager.MISSION_MANAGER.PlayMissionStartedSound();
                    }
                    // Analytics records the start once, before the contract is shown.
                    AnalyticsManager.Instance.OnMissionStarted(index);
                    missionState = MissionState.showingContract;
                    break;
                case MissionState.showingContract:
                    // Shows the description once, then waits in readingSummary until
                    // ChangeMissionState is called.
                    UIManager.Instance.Mission.MissionStart(descriptionText);
                    missionState = MissionState.readingSummary;
                    break;
                case MissionState.readingSummary:
                    break;
                case MissionState.working:
                    DoWorkingThings();
                    break;
                case MissionState.finishing:
                    MissionManager.MISSION_MANAGER.PlayMissionCompletedSound();
                    UIManager.Instance.Mission.MissionCompleted(m_SummaryText);
                    missionState = MissionState.paying;
                    break;
                case MissionState.paying:
                    MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound();
                    // Cash and the done flag are both set before SaveConfig. From then on, the
                    // done flag keeps both the trigger and the marker from reviving this mission.
                    ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += missionPayment;
                    ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[index] = 1;
                    ConfigSaver.CONFIG_SAVER.SaveConfig();
                    if (linkedMission) {
                        // force skips the check for another working mission, so the linked mission
                        // starts at once if it is inactive and not done.
                        linkedMission.InitialiseMissionIfIsPossible(true);
                    }
                    AnalyticsManager.Instance.OnMissionOver(index);
                    missionState = MissionState.done;
                    break;
                case MissionState.done:
                    // Clears the manager's slot only if it still points to this mission, so a
                    // linked mission that took the slot keeps it.
                    if (MissionManager.MISSION_MANAGER.actualEnabledMission == this) {
                        MissionManager.MISSION_MANAGER.actualEnabledMission = null;
                    }
                    break;
            }
        }
        /// <summary>
        /// Called from outside to leave readingSummary; any other state ignores it. Unlike
        /// GoToWorkingState, it does not call Reset.
        /// </summary>
        public void ChangeMissionState() {
            if (missionState == MissionState.readingSummary) {
                missionState = MissionState.working;
            }
        }
        protected virtual void DoWorkingThings() {
        }
        private void OnVideoAdFinished(int cash, RewardedVideoType rewardedVideoType) {
            if (rewardedVideoType != RewardedVideoType.MissionOver)
                return;


        }

        public MissionType MissionType { get => m_MissionType; }
    }
}
