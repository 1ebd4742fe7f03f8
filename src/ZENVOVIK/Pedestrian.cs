/*
 * Drives one humanoid city character, either the player or an AI pedestrian, chosen by weAreAI.
 * Start, Load and GetBasics cache bones and components, create hand and leg hit objects and set up
 * the weapon container. Each Update then runs CheckActions (dance-bar types reach it through
 * UpdateDanceBar), which clears the per-frame action flags, refills them from player input or AI
 * decisions, steps the weapon state machine and sets the rigidbody velocity. Update then picks an
 * animator state from pedState and weaponState and cross-fades to it. AI move through a
 * NavMeshAgent steered by ChangeStateIfNeededForAI, the player by velocity, and both take damage
 * and die through Hit. Trigger callbacks and a forward raycast in FixedUpdate latch the player
 * onto one nearby AI through m_AIPedestrian and isPlayerNearBy; state is also shared through the
 * static MAIN_PEDESTRIAN and several manager singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{
    /// <summary>
    /// Inherits alive, mainFocus, mainFocusShooting, mainFocusNormal, focusOffset,
    /// cameraLookAtExtraOffset, interactionType and EnableSpecialCamera from GenericControllable,
    /// since none of them is declared here. The player and every AI pedestrian run this same
    /// component. weAreAI picks the branch at almost every step, and a character's role is fixed by
    /// the setup done in Start.
    /// </summary>
    public class Pedestrian : GenericControllable
    {
        #region Variables

        // Main class instance
        public static Pedestrian MAIN_PEDESTRIAN = null;

        #region Public ped states
        /// <summary>
        /// Start, GetBasics and LoadWeapons read this once to choose bone names, hit damage and
        /// weapon setup, and it is read again every frame for control. It must therefore be set
        /// before Start runs; flipping it later leaves the earlier setup in place.
        /// </summary>
        public bool weAreAI = true;

        /// <summary>
        /// In peace, ChangeStateIfNeededForAI lets an AI wander or flee. In killing, an unarmed AI
        /// chases and strikes the main character, and a shooting AI fires from CheckToShootPlayer.
        /// Hit, ChangeAIState and WaitAndChangeAIState move an AI to killing. It drops back to
        /// peace when the player's life reaches zero or, in the dance bar, when the player is not
        /// near.
        /// </summary>
        public enum cAIState
        {
            peace,
            killing,
        }

        /// <summary>
        /// Activity state. Update turns each value, together with weaponState and the current
        /// weapon type, into an animator state name. For the player, CheckManualControls and
        /// CheckActions set it from input each frame; for AI, ChangeStateIfNeededForAI and
        /// CheckPlayerNearBy set it.
        /// </summary>
        public enum cPedState
        {
            idle,
            walkingForward,
            walkingBackward,
            running,
            runningFromUs,
            strafeLeft,
            strafeRight,
            reloading,
            falling,
            dancing,
            energy
        }

        /// <summary>
        /// Besides the look, this drives behaviour. The two dance-bar types and girlFriend are
        /// updated only through UpdateDanceBar. Dance-bar types turn hostile at once when hit or
        /// provoked, while street types flip a coin between fighting and fleeing.
        /// RaycastInteractionObjects also shows different buttons for each type.
        /// </summary>
        public enum cVisualType
        {
            male,
            female,
            danceBarFemale,
            danceBarMale,
            girlFriend,
        }

        /// <summary>
        /// armed and notArmed are the resting states. arming, disarming and shooting are
        /// transitions that CheckActions leaves once the animator's current clip passes 0.99
        /// normalized time. While arming or disarming, the player cannot move unless flying with
        /// the jetpack.
        /// </summary>
        public enum cWeaponState
        {
            notArmed,
            armed,
            arming,
            reloading,
            disarming,
            shooting
        }
        #endregion
        #region Public ped variables
        /// <summary>
        /// Divisor for the damage an AI takes in Hit: damage 75 with resistance 1.5 removes 50
        /// life. The player ignores it and takes a tenth of the damage instead. At 0 the division
        /// gives infinity, so any accepted hit kills.
        /// </summary>
        public float resistance = 1;
        /// <summary>
        /// Hit raises this to 999999 on a hurt AI, so the chase in ChangeStateIfNeededForAI then
        /// works at any range.
        /// </summary>
        public float detectionDistance = 30; // How far a pedestrian can detect another man
        /// <summary>
        /// When true, LoadWeapons does nothing, so no weapons container is found or created, and a
        /// death in Hit skips the player's kill sound.
        /// </summary>
        public bool forcePunchFight = false;
        /// <summary>
        /// Starts at 100, and Resurrect and Respawn set it back to 100. Hit sets it to exactly 0
        /// when a hit drops it to or below zero. Writing Life from outside runs no death handling;
        /// only Hit kills.
        /// </summary>
        public float life = 100;

        public cVisualType visualType;
        public cAIState AIState;
        public cWeaponState weaponState;
        #endregion
        #region Private ped variables
        private PedestrianSpawner linkedSpawner; // Spawner which created this pedestrian
        private Transform PedBase; // Main base with the mesh, animator
        private Animator mainAnimator; // Animator of the ped
        private UnityEngine.AI.NavMeshAgent mainAgent; // Pedestrian agent
        private Rigidbody mainRigidBody; // Pedestrian rigidbody
        private Collider mainCollider; // Pedestrian collider
        private SmoothMouseLook smoothMouseLook; // Smooth mouse look script, used just when the ped is the main

        // Animation
        private PedestrianAnimator m_PedestrianAnimator;
        /// <summary>
        /// Update decrements this by deltaTime at the end of each frame. Once it reaches zero, a
        /// peaceful AI that is not fleeing makes a new idle-or-walk choice and reloads it with
        /// Random.Range(2, 9), an int from 2 to 8 seconds.
        /// </summary>
        private float counterInStates = 1; // The counter of how much time the pedestrian will be in a state without changing randomly
        /// <summary>
        /// Animator state name that CrossFadeAnimation moves to near the end of each Update. The
        /// state logic earlier in the frame overwrites it, so a value set from outside, as
        /// ChangeAIReaction does for Dance, lasts only until the target's own logic writes a new
        /// name.
        /// </summary>
        public string actualAnimationName = "vincent@idlenormal";
        private Transform H_DDS_CrowdRes;
        /// <summary>
        /// Wander centre: a peaceful AI walks to random points within about 20 units of it in x and
        /// z. In this class only Resurrect sets it, to the position it teleports to.
        /// </summary>
        private Vector3 basePosition; // Start position, where the agent will wander around this point
        private Vector3 targetPosition; // Target position, the position where the agent is currently wandering to
        public cPedState pedState;
        /// <summary>
        /// Copied into mainAgent.speed every Update, after being forced to 0 while receivingShoot
        /// or attacking is set.
        /// </summary>
        private float actualAgentSpeed; // The actual agent speed of the ped (different from cPedState.xx, same state, different speed depending on the situation)
        /// <summary>
        /// triyingToScape below is set by Scare, WaitAndChangeAIState and ChangeAIState. While it
        /// holds and the AI is peaceful, each evaluation sends the agent 4 units straight away from
        /// the player. Only Resurrect and Respawn clear it, and the player's raycast skips its
        /// greeting sound for an AI that is fleeing.
        /// </summary>
        [HideInInspector]
        public bool triyingToScape; // Flag which indicates if the pedestrian is trying to scape from us
        /// <summary>
        /// Cleared at the start of every ChangeStateIfNeededForAI call and set only while killing
        /// within detectionDistance. CheckAIControls reads it, but CheckActions runs before the
        /// pedState switch in Update, so it sees the value from the previous frame.
        /// </summary>
        private bool AICanAttack; // If the AI is in conditions to attack us
        /// <summary>
        /// Reset to zero before the pedState switch in Update and changed by the swimming branch.
        /// It is written into PedBase.localPosition near the end of Update.
        /// </summary>
        private Vector3 pedBaseLocalPositionOffset = Vector3.zero;
        /// <summary>
        /// Rotation captured in Start. AI Respawn restores it, and idle dance-bar dancers slerp
        /// back to it when the player looks away.
        /// </summary>
        private Quaternion m_OriginalRotation = Quaternion.identity;

        // Rotation
        private Transform Spine2;
        /// <summary>
        /// Rest pose of the spine bones, read in GetBasics. LateUpdate rotates Spine2 and Spine1
        /// further on top of the animated pose, so player death and Respawn write these back to
        /// remove the leftover twist.
        /// </summary>
        private Quaternion Spine2OriginalRotation = Quaternion.identity;
        private Transform Spine1;
        /// <summary>
        /// Recoil curve built in Load from three points: 0, then 15 degrees about z, then 0. Each
        /// player shot restarts it, UpdateMainFocus advances it while armed, and LateUpdate adds
        /// its current point to Spine1.
        /// </summary>
        private GenericSplineFunction spine1ExtraRotationSpline;
        private Quaternion Spine1OriginalRotation = Quaternion.identity;
        /// <summary>
        /// Player aim pitch in degrees about z, added to Spine2 every LateUpdate. While armed,
        /// UpdateMainFocus moves it with the touchpad and keeps it within plus or minus 30, or 15
        /// with the FPS camera. When unarmed, UpdateMainFocus eases it back to zero.
        /// </summary>
        private Vector3 spine2Rotation = Vector3.zero;
        private Transform Hips;
        /// <summary>
        /// Splash effect child. GetBasics hides it, and CheckManualControls shows it only while the
        /// player swims forward.
        /// </summary>
        private Transform WaterSplash;
        #region Weapons
        /// <summary>
        /// Weapons in the child order of WeaponsContainer. The player fills it in
        /// RetrieveWeaponList, shooting AI in LoadWeapons. Entry i pairs by position with
        /// ConfigSaver's listOfUnlockedWeapons[i], and actualWeaponIndex selects the current one.
        /// </summary>
        private List<GenericWeapon> weaponList = new List<GenericWeapon>();
        /// <summary>
        /// Refreshed only for AI, at the top of Update.
        /// </summary>
        private float distanceToMainCharacter; // Distance to the main character
        /// <summary>
        /// Update reduces this by deltaTime at the end of each frame. A shot needs it at or below
        /// zero, and each shot reloads it with the weapon's timeBetweenShoots.
        /// </summary>
        private float weaponAttackTimer; // Time left until the next attack

        /// <summary>
        /// Anchor found by name in LoadWeapons; the weapons container is created or found under it.
        /// With the FPS camera, Update also moves the Generic child under it.
        /// </summary>
        private Transform Weapons;
        #endregion

        #region Behaviour Mechanics

        // AI
        [HideInInspector]
        public bool damagedByEnvironment = false;
        /// <summary>
        /// This also decides the reaction to damage: a hurt shooting AI switches straight to
        /// killing, while the others react by visualType.
        /// </summary>
        public bool AICanShoot = false; // To check if the AI can shoot, if is false the AI will hit with fist
        /// <summary>
        /// Cleared in Update when the hit-reaction clip passes 0.99 normalized time. While it
        /// holds, the player ignores further hits in Hit and an AI stands still.
        /// </summary>
        private bool receivingShoot = false; // To disable all functions of this class while this animation is being played
        /// <summary>
        /// Set by an unarmed attack, by AI shooting in range and by dance-bar fights. UpdateAttack
        /// clears it when the attack clip ends, and CheckToShootPlayer clears it when the player is
        /// beyond 25 units.
        /// </summary>
        private bool attacking = false; // To disable all functions of this class while this animation is being played

        // Common
        private float swimmingCounter = 0;
        /// <summary>
        /// Car sequence flags, set from outside through their properties. OpenCarDoor plays the
        /// door clip, EnteringTheCar the entry clip and LeavingTheCar the exit clip. Update clears
        /// the first two when the current clip passes 0.99, and clears leavingTheCar halfway
        /// through the exit clip.
        /// </summary>
        private bool openCarDoor = false;
        private bool enteringTheCar = false;
        private bool leavingTheCar = false;
        /// <summary>
        /// Set in GetBasics when either hand hit object carries a PedestrianKiller marked
        /// handWeapon; UpdateAttack then plays the throw clip instead of punches.
        /// </summary>
        private bool weHaveAHandWeapon = false;
        /// <summary>
        /// UpdateAttack picks a new value at random after each finished attack. Update then runs
        /// only the timing counter that matches it.
        /// </summary>
        private int actualInteractiveAnimation = 0; // 0 = left hand punch, 1 = right hand punch, 2 a kick
        /// <summary>
        /// InsideCar below is true for one frame only: Update turns a finished car entry into it
        /// and then at once into m_IdleInCar.
        /// </summary>
        [HideInInspector]
        public bool InsideCar = false; // If the ped is going to enter in a car
        /// <summary>
        /// While set, Update skips the pedState animation choice and weapon visibility, turns off
        /// the collider and makes the player kinematic. FixedUpdate also skips the ground check.
        /// </summary>
        private bool m_IdleInCar = false; // If the ped is inside a car and showing just his head and arms
        private int cullCounter = 0; // BasicCullCounter
        /// <summary>
        /// Index into weaponList and the unlock list. It is 0 after UseHands, after the
        /// change-weapon loop runs off the end, and when no weapon is unlocked.
        /// </summary>
        private int actualWeaponIndex = 0;
        /// <summary>
        /// Hit objects parented to the left hand, the right hand and the right leg. For AI, Update
        /// activates them and enables their colliders only during an unarmed attack.
        /// </summary>
        private Transform ManualWeaponMain;
        private Transform ManualWeaponSecondary;
        private Transform m_ManualRightLeg;
        /// <summary>
        /// Seconds spent in the current attack for each hit object. Update compares them with 1,
        /// 0.25 and 1 second for AI, and with 0.7 for the player's bat. Each resets whenever its
        /// object is not the one attacking.
        /// </summary>
        private float counterForManualWeaponMain = 0;
        private float counterForManualWeaponSecondary = 0;
        private float m_CounterRightLeg = 0;
        /// <summary>
        /// Set when the player starts an unarmed attack in CheckActions, and cleared by the attack
        /// counters in Update.
        /// </summary>
        private bool weCanDoManualAttackNow = false;
        private int ammo = 100;

        //Jetpack
        private Transform JetPack;
        /// <summary>
        /// When JetPack is present and this is true, UpdateJetPack lifts the body while up is held
        /// and LateUpdate bobs PedBase. CheckActions also removes running.
        /// </summary>
        private bool JetPackEnabled = false;
        /// <summary>
        /// Bob curve for PedBase in LateUpdate. UpdateJetPack advances it while flying and restarts
        /// it otherwise.
        /// </summary>
        private GenericSplineFunction jetpackMovementSpline;
        /// <summary>
        /// With the FPS camera this counts down in Update; once it reaches zero, the Generic child
        /// is reparented under Weapons on every later frame.
        /// </summary>
        private float FPSCameraStabilizationCounter = 1;

        // Input controls
        [HideInInspector]
        public bool actionForward = false;
        /// <summary>
        /// These action flags hold for one frame. CheckActions clears all of them first, then
        /// CheckManualControls or CheckAIControls set them again, so nothing stays latched between
        /// frames.
        /// </summary>
        [HideInInspector]
        public bool actionBackward = false;
        [HideInInspector]
        public bool actionLeft = false;
        [HideInInspector]
        public bool actionRight = false;
        [HideInInspector]
        public bool actionRun = false;
        private bool actionChangeWeapon = false;
        private bool actionUseHands = false;
        private bool actionJetPackUp = false;
        private bool actionChangeJetPackState = false;
        private bool actionAttack1 = false;

        // Input Manual
        [SerializeField]
        private float m_InteractionRaycastDistance;
        /// <summary>
        /// Origin and direction of the forward interaction ray in RaycastInteractionObjects, and
        /// origin of the downward rays in GroundCheck. OnTriggerStay sets the reach,
        /// m_InteractionRaycastDistance: 2.5 near people and police, 1.5 near vehicles and blast
        /// triggers.
        /// </summary>
        [SerializeField]
        private Transform m_InteractionRaycast;
        /// <summary>
        /// The player's melee prop, shown while unarmed. Its collider turns on 0.7 seconds into a
        /// left-hand attack, and the unarmed idle branch of Update turns it off again.
        /// </summary>
        [SerializeField]
        private GameObject m_BaseBallBat;
        /// <summary>
        /// Gate for RaycastInteractionObjects. It is set while staying in an interaction trigger
        /// and halfway through leaving a car. It is cleared on any trigger exit, in an untagged
        /// trigger, and once fully inside a car.
        /// </summary>
        private bool m_IsInisdeInteractingArea = false;
        /// <summary>
        /// Set by CheckInteraction. While true it locks movement in CheckActions, and Update plays
        /// the matching clip until it passes 0.99, then clears it. A dance request clears it at
        /// once in ChangeAIReaction.
        /// </summary>
        private bool m_IsInteracting = false;
        /// <summary>
        /// Button flags for one frame, like the action flags. CheckInteraction turns them into an
        /// interaction, checking in order timer bomb, middle finger, slap and dance request.
        /// </summary>
        private bool m_ActionTouch = false;
        private bool m_ActionSlap = false;
        private bool m_ActionKick = false;
        private bool m_ActionKiss = false;
        private bool m_EnterExitBuilding = false;
        /// <summary>
        /// True while the interaction ray rests on a human; only then does a slap play the abuse
        /// sound.
        /// </summary>
        private bool m_IsInteractingWithHuman = false;
        private bool m_DanceRequest = false;  
        private bool m_IsTimerBomb;
        private bool m_IsShowMiddleFinger;
        /// <summary>
        /// Written by GroundCheck in FixedUpdate. While false, the player is in the falling state
        /// and movement input is ignored.
        /// </summary>
        private bool m_IsGrounded;
        /// <summary>
        /// Time spent with ground between 10 and 100 units below; passing 1 second marks the fall
        /// as a suicide. It adds Time.deltaTime inside FixedUpdate, where Unity returns the fixed
        /// step.
        /// </summary>
        private float m_GroundTimer;
        /// <summary>
        /// Once set, GroundCheck keeps the falling state and the next OnCollisionStay with ground
        /// deals damage 1000. It clears only when that hit is accepted.
        /// </summary>
        private bool m_IsSuicide;
        /// <summary>
        /// Set by EnterDanceBar and cleared on leaving the dance bar or on Respawn. While set,
        /// CheckManualControls runs UpdatePlayerDance instead of resetting pedState to idle.
        /// </summary>
        private bool m_IsPlayerInsideDanceBar;
        /// <summary>
        /// True in unarmed idle, while dancing, right after entering the dance bar and after
        /// Respawn; the other animation branches clear it. UpdatePlayerDance counts idle time only
        /// while it holds.
        /// </summary>
        private bool m_IsIdle;
        /// <summary>
        /// Seconds of unarmed idle inside the dance bar; at 5 the player starts dancing. It resets
        /// on any interaction, on leaving the bar and on Respawn.
        /// </summary>
        private float m_DanceIdleTime;
        /// <summary>
        /// firstAttack below is set on the player by the first hurting hit of 100 or less while no
        /// mission is active. It is cleared whenever an AI dies through Hit while the player is not
        /// idling in a car.
        /// </summary>
        [HideInInspector]
        public bool firstAttack;
        /// <summary>
        /// Dance-bar building whose door the player used. It is kept until EnterDanceBar consumes
        /// it after the entry screen, or found by tag in EnterDanceBarOnWatchVideo.
        /// </summary>
        private Building m_DanceBar;
        /// <summary>
        /// purchasingGun below is true from entering a purchase trigger until leaving a gun store
        /// building.
        /// </summary>
        [HideInInspector]
        public bool purchasingGun;
        #endregion
        #region Audio Variables
        private PedestrianSound m_PedestrianSound;
        #endregion
        #region Public Variables
        /// <summary>
        /// isPlayerNearBy below is set on an AI by the player's interaction ray while that AI is
        /// the latched m_AIPedestrian. An AI with it set stops and turns to face the player instead
        /// of wandering.
        /// </summary>
        [HideInInspector]
        public bool isPlayerNearBy;
        #endregion
        #region Private Variables

        private Pedestrian m_Player;
        /// <summary>
        /// The single AI the player is facing, latched by RaycastInteractionObjects. It is released
        /// when the ray hits another kind of object or nothing, on leaving the human area, and by
        /// ChangeAIState.
        /// </summary>
        private Pedestrian m_AIPedestrian;
        /// <summary>
        /// m_LookRotationSpeed below is the slerp rate per second used to turn toward the player
        /// and, for dancers, back to the stored rotation.
        /// </summary>
        [SerializeField]
        private float m_LookRotationSpeed;
        /// <summary>
        /// On the player, this makes ChangeAIReaction provoke the latched AI only once. It resets
        /// when a new AI is latched.
        /// </summary>
        private bool m_AIStateChanged;
        #endregion
        #region Pool
        /// <summary>
        /// m_Blood below is passed to Spawn with the hit position when a hit shows blood.
        /// </summary>
        [SerializeField]
        private Transform m_Blood;
        #endregion
        #endregion

        #endregion

        #region Manage and update

        /// <summary>
        /// Setup order matters here. The player claims the static MAIN_PEDESTRIAN, and the FPS
        /// camera arms it. The saved config loads before RetrieveWeaponList reads the unlock list.
        /// GetBasics caches the components used right after it. Load creates the WeaponsContainer
        /// that RetrieveWeaponList then searches. The rotation for later restores is taken last.
        /// </summary>
        private void Start()
        {
            if (!weAreAI)
            {
                // MAIN_PEDESTRIAN is written only here; Hit on an AI reads it when that AI dies.
                MAIN_PEDESTRIAN = this;

                if (MainDefines.FPS_CAMERA)
                {
                    weaponState = cWeaponState.armed;
                }
            }
            // Must run before RetrieveWeaponList, which indexes
            // CONFIG_SAVER.parameters.listOfUnlockedWeapons.
            ConfigSaver.LoadIfNotExists();

            // Falls back to the second child name when the first is absent.
            H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName(transform, "H_DDS_CrowdRes");
            if (!H_DDS_CrowdRes)
            {
                H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName(transform, "H_DDS_LowRes");
            }

            // GetBasics does its work only while PedBase is unset, so the later calls from Load
            // and Resurrect return at once.
            GetBasics();

            // Child rigidbodies stay off while the body is animated; Hit turns them on when a
            // death leaves the body in the world.
            BasicFunctions.DesactivateChildsRigidBody(transform);
            // AI are kinematic because their NavMeshAgent moves them. The player stays dynamic so
            // CheckActions can drive it through velocity.
            mainRigidBody.isKinematic = weAreAI;
            mainCollider.enabled = true;
            Load(transform.position);
            if (!weAreAI)
            {
                // Player only, and after Load, because Load creates the WeaponsContainer that this
                // searches.
                RetrieveWeaponList();
            }
            m_PedestrianSound = GetComponent<PedestrianSound>();

            m_OriginalRotation = transform.rotation;
        }


        /// <summary>
        /// Guard so that Load's body runs once per instance.
        /// </summary>
        private bool needToBeLoaded = true;
        /// <summary>
        /// Builds the recoil spline and the weapon container once. needToBeLoaded is cleared first,
        /// so any later call does nothing, including the one in Start after an earlier Load.
        /// </summary>
        public void Load(Vector3 pos)
        {
            if (needToBeLoaded)
            {
                needToBeLoaded = false;

                spine1ExtraRotationSpline = new GenericSplineFunction();
                spine1ExtraRotationSpline.AddPoint(new Vector3(0, 0, 0), false);
                spine1ExtraRotationSpline.AddPoint(new Vector3(0, 0, 15), false);
                spine1ExtraRotationSpline.AddPoint(new Vector3(0, 0, 0), true);

                LoadWeapons();
                // Caches bones and components in case Load runs before Start.
                GetBasics();
            }
        }

        /// <summary>
        /// Any collision with an object tagged ROAD_PROPS plays the car-hit sound through the main
        /// manager, for AI and player alike.
        /// </summary>
        private void OnCollisionEnter(Collision col)
        {
            if (col.gameObject.tag == Tag.ROAD_PROPS)
            {
                MainManager.MAIN_MANAGER.soundManager.CarHit();
            }
        }

        private void OnCollisionStay(Collision col)
        {
            // Swimming check
            if (col.collider.name == "WaterDetector")
            {
                // Refreshed on every physics contact with the water detector. Update subtracts
                // deltaTime, so Swimming stays true for about 0.1 seconds after the last contact.
                swimmingCounter = 0.1f;
            }
            // Ends a long fall. GroundCheck set m_IsSuicide, so touching ground applies damage
            // 1000, which costs the player 100 life and kills from full health. The flag clears
            // only when Hit accepts the hit, so a hit ignored during a hit reaction is retried on
            // the next contact.
            if (col.collider.CompareTag(Tag.GROUND) && !weAreAI && m_IsSuicide && alive)
            {
                pedState = cPedState.idle;
                if (Hit(transform.position, 5.0f, 1000, true, true, false, false, "Suicide"))
                {
                    PlayAudio(AudioType.FallFromBuilding);
                    m_IsSuicide = false;
                }
            }
        }

        // Message from the vehicle which tries to hit it
        public void Scare()
        {
            // Called by a vehicle about to hit this pedestrian; a peaceful AI then flees on its
            // next evaluation.
            triyingToScape = true;
        }

        public PedestrianSpawner LinkedSpawner
        {
            get
            {
                return linkedSpawner;
            }

            set
            {
                linkedSpawner = value;
            }
        }

        public bool OpenCarDoor
        {
            get
            {
                return openCarDoor;
            }

            set
            {
                openCarDoor = value;
            }
        }

        public bool EnteringTheCar
        {
            get
            {
                return enteringTheCar;
            }

            set
            {
                enteringTheCar = value;
            }
        }

        public bool LeavingTheCar
        {
            get
            {
                return leavingTheCar;
            }

            set
            {
                leavingTheCar = value;
            }
        }

        public float Life
        {
            get
            {
                return life;
            }

            set
            {
                life = value;
            }
        }

        public int Ammo
        {
            get
            {
                return ammo;
            }
        }

        /// <summary>
        /// Player only. It runs once, while weaponList is empty: each child of WeaponsContainer is
        /// added in order, entry i is marked unlocked when the saved list holds 1 at i, and each
        /// weapon is handed to the gun store. The saved list needs at least as many entries as
        /// there are weapons.
        /// </summary>
        private void RetrieveWeaponList()
        {
            if (Weapons && weaponList.Count <= 0)
            {
                // LoadWeapons creates this container, which is why Start calls Load before this
                // method.
                var container = BasicFunctions.GetTransformInChildsByName(Weapons, "WeaponsContainer");
                foreach (Transform child in container.transform)
                {
                    weaponList.Add(child.gameObject.GetComponent<GenericWeapon>());
                }
                for (int i = 0; i < weaponList.Count; i++)
                {
                    if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] == 1)
                    {
                        weaponList[i].isUnlocked = true;
                    }
                    UIManager.Instance.GunStore.SetWeapon(weaponList[i]);
                }
            }
        }

        /// <summary>
        /// Shooting AI use the WeaponsContainer already under their Weapons child and fill
        /// weaponList from it. Everyone else, the player and unarmed AI, gets a copy of the shared
        /// weapons prefab named WeaponsContainer under Weapons. That copy is left for
        /// RetrieveWeaponList, so unarmed AI keep an empty weaponList.
        /// </summary>
        private void LoadWeapons()
        {
            if (!forcePunchFight)
            {
                if (weAreAI && AICanShoot)
                {
                    // If we are AI, we have no WEAPON_MANAGER, so we need to load all the weapons from the WeaponsContainer
                    Weapons = BasicFunctions.GetTransformInChildsByName(transform, "Weapons");

                    Transform weaponsContainer = BasicFunctions.GetTransformInChildsByName(Weapons, "WeaponsContainer");
                    if (weaponsContainer)
                    {
                        foreach (Transform child in weaponsContainer.transform)
                        {
                            weaponList.Add(child.gameObject.GetComponent<GenericWeapon>());
                        }
                    }

                } else
                {
                    Weapons = BasicFunctions.GetTransformInChildsByName(transform, "Weapons");

                    if (Weapons)
                    {
                        // The local transform is reset so the copy sits exactly on the Weapons
                        // anchor, whatever transform the prefab was saved with.
                        GameObject weapons = Instantiate(WeaponManager.WEAPON_MANAGER.weaponsPrefab);
                        weapons.transform.parent = Weapons;
                        weapons.transform.localScale = Vector3.one;
                        weapons.transform.localPosition = Vector3.zero;
                        weapons.transform.localRotation = Quaternion.identity;
                        // RetrieveWeaponList looks the copy up by this exact name.
                        weapons.name = "WeaponsContainer";
                    }
                }
            }
        }
        
        // To define dependent on the initial character mesh
        private void GetBasics()
        {
            // Runs its body only while PedBase is unset. It caches the animator on PedBase and the
            // components on this object, and finds the spine and hip bones, whose names carry a
            // prefix on the player's rig and none on the AI rig. It then configures the agent and
            // creates the hand and leg hit objects unless children with their names already exist.
            if (!PedBase)
            {
                PedBase = BasicFunctions.GetTransformInChildsByName(transform, "PedBase");
                mainAnimator = PedBase.GetComponent<Animator>();
                mainAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
                mainRigidBody = GetComponent<Rigidbody>();
                mainCollider = GetComponent<Collider>();
                smoothMouseLook = GetComponent<SmoothMouseLook>();
                if (!weAreAI)
                {
                    // Only the player gets an OutfitController and a PedestrianAnimator reference;
                    // that reference is used only from the player branch of LateUpdate.
                    PedBase.gameObject.AddComponent<OutfitController>();
                    m_PedestrianAnimator = PedBase.GetComponent<PedestrianAnimator>();
                    // A missing or non-positive sensitivity is stored as 2; UpdateSensitivity then
                    // halves it to 1.
                    if (PlayerPrefs.GetFloat("Sensitivity") <= 0)
                    {
                        PlayerPrefs.SetFloat("Sensitivity", 2);
                    }
                    UpdateSensitivity();
                }
                if (weAreAI)
                {
                    Spine2 = BasicFunctions.GetTransformInChildsByName(transform, "Spine2");
                }
                else
                {
                    Spine2 = BasicFunctions.GetTransformInChildsByName(transform, "mixamorig:Spine2");
                }
                // Each rig must contain these bones, since their rest rotations are read straight
                // away.
                Spine2OriginalRotation = Spine2.localRotation;

                if (weAreAI)
                {
                    Spine1 = BasicFunctions.GetTransformInChildsByName(transform, "Spine1");
                }
                else
                {
                    Spine1 = BasicFunctions.GetTransformInChildsByName(transform, "mixamorig:Spine1");
                }
                Spine1OriginalRotation = Spine1.localRotation;

                if (weAreAI)
                {
                    Hips = BasicFunctions.GetTransformInChildsByName(transform, "Hips");
                }
                else
                {
                    Hips = BasicFunctions.GetTransformInChildsByName(transform, "mixamorig:Hips");
                }


                WaterSplash = BasicFunctions.GetTransformInChildsByName(transform, "WaterSplash");
                if (WaterSplash)
                {
                    WaterSplash.gameObject.SetActive(false);
                }

                // stoppingDistance 1 is reused elsewhere. An unarmed AI strikes only within 1.5
                // units in CheckAIControls, and a peaceful AI counts a remaining distance up to
                // 1.2 as arrived.
                mainAgent.angularSpeed = 200;
                mainAgent.stoppingDistance = 1;
                mainAgent.baseOffset = MainDefines.PEDESTRIANS_BASE_OFFSET;

                // An existing child named ManualWeapon is reused; otherwise one is made from
                // ManualWeaponPrefab on the left hand. Its PedestrianKiller gets damage 75 for AI
                // and 10 for the player, damageRandomSplitter 3 and speed 2. The right hand and
                // leg objects below get the same settings.
                ManualWeaponMain = BasicFunctions.GetTransformInChildsByName(transform, "ManualWeapon");
                if (!ManualWeaponMain)
                {
                    Transform leftHand = null;
                    if (weAreAI)
                    {
                        leftHand = BasicFunctions.GetTransformInChildsByName(transform, "LeftHand");
                    }
                    else
                    {
                        leftHand = BasicFunctions.GetTransformInChildsByName(transform, "mixamorig:LeftHand");
                    }


                    if (leftHand)
                    {
                        GameObject ManualWeaponGO = Instantiate(WeaponManager.WEAPON_MANAGER.ManualWeaponPrefab);
                        ManualWeaponGO.name = "ManualWeapon";
                        ManualWeaponGO.transform.parent = leftHand;
                        ManualWeaponGO.transform.localPosition = Vector3.zero;
                        ManualWeaponGO.transform.localRotation = Quaternion.identity;
                        ManualWeaponGO.GetComponent<PedestrianKiller>().damageRandomSplitter = 3;
                        if (weAreAI)
                        {
                            ManualWeaponGO.GetComponent<PedestrianKiller>().damage = 75;
                        }
                        else
                        {
                            ManualWeaponGO.GetComponent<PedestrianKiller>().damage = 10;
                        }
                        ManualWeaponGO.GetComponent<PedestrianKiller>().speed = 2;
                        ManualWeaponGO.GetComponent<PedestrianKiller>().weAreAI = weAreAI;
                        ManualWeaponMain = ManualWeaponGO.transform;
                    }
                }
                // Same as the left hand, on the right hand.
                ManualWeaponSecondary = BasicFunctions.GetTransformInChildsByName(transform, "ManualWeaponSecondary");
                if (!ManualWeaponSecondary)
                {
                    Transform rightHand = null;
                    if (weAreAI)
                    {
                        rightHand = BasicFunctions.GetTransformInChildsByName(transform, "RightHand");
                    }
                    else
                    {
                        rightHand = BasicFunctions.GetTransformInChildsByName(transform, "mixamorig:RightHand");
                    }
                    if (rightHand)
                    {
                        GameObject ManualWeaponSecondaryGO = Instantiate(WeaponManager.WEAPON_MANAGER.ManualWeaponPrefab);
                        ManualWeaponSecondaryGO.name = "ManualWeaponSecondary";
                        ManualWeaponSecondaryGO.transform.parent = rightHand;
                        ManualWeaponSecondaryGO.transform.localPosition = Vector3.zero;
                        ManualWeaponSecondaryGO.transform.localRotation = Quaternion.identity;
                        ManualWeaponSecondaryGO.GetComponent<PedestrianKiller>().damageRandomSplitter = 3;
                        if (weAreAI)
                        {
                            ManualWeaponSecondaryGO.GetComponent<PedestrianKiller>().damage = 75;
                        }
                        else
                        {
                            ManualWeaponSecondaryGO.GetComponent<PedestrianKiller>().damage = 10;
                        }
                        ManualWeaponSecondaryGO.GetComponent<PedestrianKiller>().speed = 2;
                        ManualWeaponSecondaryGO.GetComponent<PedestrianKiller>().weAreAI = weAreAI;
                        ManualWeaponSecondary = ManualWeaponSecondaryGO.transform;
                    }
                }
                if (weAreAI)
                {
                    // Unlike the hands, the leg reference is the found bone itself, not a new hit
                    // object. One is made from the prefab only when this lookup fails and a child
                    // named exactly RightLeg exists.
                    m_ManualRightLeg = BasicFunctions.GetTransformInChildsByName(transform, "RightLeg");
                }
                else
                {
                    m_ManualRightLeg = BasicFunctions.GetTransformInChildsByName(transform, "mixamorig:RightLeg");
                }
                if (!m_ManualRightLeg)
                {
                    Transform rightLeg = BasicFunctions.GetTransformInChildsByName(transform, "RightLeg");
                    if (rightLeg)
                    {
                        GameObject ManualRightLegGO = Instantiate(WeaponManager.WEAPON_MANAGER.ManualWeaponPrefab);
                        ManualRightLegGO.name = "ManualRightLeg";
                        ManualRightLegGO.transform.parent = rightLeg;
                        ManualRightLegGO.transform.localPosition = Vector3.zero;
                        ManualRightLegGO.transform.localRotation = Quaternion.identity;
                        ManualRightLegGO.GetComponent<PedestrianKiller>().damageRandomSplitter = 3;
                        if (weAreAI)
                        {
                            ManualRightLegGO.GetComponent<PedestrianKiller>().damage = 75;
                        }
                        else
                        {
                            ManualRightLegGO.GetComponent<PedestrianKiller>().damage = 10;
                        }
                        ManualRightLegGO.GetComponent<PedestrianKiller>().speed = 2;
                        ManualRightLegGO.GetComponent<PedestrianKiller>().weAreAI = weAreAI;
                        m_ManualRightLeg = ManualRightLegGO.transform;
                    }
                }

                // Either hand's killer marked handWeapon is enough; the leg is not checked.
                if (ManualWeaponMain && ManualWeaponMain.GetComponent<PedestrianKiller>() && ManualWeaponMain.GetComponent<PedestrianKiller>().handWeapon)
                {
                    weHaveAHandWeapon = true;
                }
                if (ManualWeaponSecondary && ManualWeaponSecondary.GetComponent<PedestrianKiller>() && ManualWeaponSecondary.GetComponent<PedestrianKiller>().handWeapon)
                {
                    weHaveAHandWeapon = true;
                }
            }
        }

        
        /// <summary>
        /// Runs after the animator has posed the bones. For the live player, the aim pitch and
        /// recoil rotations are therefore added on top of the animated pose every frame instead of
        /// being overwritten. It also refreshes the interaction animator and the jetpack sound and
        /// bob.
        /// </summary>
        private void LateUpdate()
        {
            if (alive)
            {
                if (!weAreAI)
                {
                    UpdateInteraction();

                    Spine2.Rotate(spine2Rotation);

                   
                    Spine1.Rotate(spine1ExtraRotationSpline.GetActualPoint());


                    // Runs after Update's write to PedBase.localPosition, so while flying the bob,
                    // a tenth of the curve point, replaces that offset for this frame.
                    if (JetPack && JetPackEnabled && !Swimming)
                    {
                        MissionManager.MISSION_MANAGER.PlayJetpackSound(actionJetPackUp, JetPackEnabled);
                        PedBase.localPosition = 0.1f * jetpackMovementSpline.GetActualPoint();
                    }

                    // The sound call still runs with the jetpack off, passing false.
                    if (!JetPackEnabled)
                    {
                        MissionManager.MISSION_MANAGER.PlayJetpackSound(actionJetPackUp, JetPackEnabled);
                    }
                }
              
            }
        }

        public override void CheckActivation()
        {
            // Do nothing
        }

        // Bring to life again the dead pedestrian
        public void Resurrect(Vector3 p)
        {
            // Brings an AI or player back at p. The agent is disabled around the position write so
            // the transform can move freely and the agent reattaches at the new spot. Physics,
            // collider and animator come back, the state returns to idle and peace, fleeing is
            // cleared and life is 100. basePosition becomes p, so wandering restarts around it.
            GetBasics();

            mainAgent.enabled = false;
            transform.position = p;
            mainAgent.enabled = true;

            basePosition = p; // Start position, where the agent will wander around this point
            targetPosition = p; // Target position, the position where the agent is currently wandering to 
            BasicFunctions.DesactivateChildsRigidBody(transform);
            mainRigidBody.isKinematic = weAreAI;
            mainCollider.enabled = true;
            mainAnimator.enabled = true;
            pedState = cPedState.idle;

            AIState = cAIState.peace;

            // Variables
            triyingToScape = false;
            alive = true;
            life = 100;
        }

        public void TurnToKillingState()
        {
            // Ignored for dead pedestrians.
            if (GetAlive())
            {
                // Change AI state
                AIState = cAIState.killing;
            }
        }

        // When the character is hit we update the ped according it
        public bool Hit(Vector3 pos, float speed, float damage, bool freeCashGivers, bool showBlood, bool hideOnDiying, bool giveForce, string zone)
        {
            // Returns true when this call found no hit reaction in progress. It returns false when
            // already dead, when the absolute speed is below 2, or when receivingShoot was already
            // set. An AI loses damage / resistance and the player 0.1 × damage. A surviving AI
            // turns hostile or may flee, and a surviving player shows a blood overlay for hits up
            // to 100. On death it stops the collider, animator and agent and screams, then hides
            // the body far away or leaves a ragdoll, optionally thrown.
            bool exitMethod = false;

            if (alive)
            {
                // Both signs count: speed -3 passes, 1.5 is ignored.
                if (Mathf.Abs(speed) >= 2.0f)
                {

                    // Read before this call can set receivingShoot, so the result reports whether
                    // the character was free when hit.
                    exitMethod = !receivingShoot;

                    // AI take every hit even mid-reaction; the player ignores hits while the
                    // reaction clip plays.
                    if (!receivingShoot || weAreAI)
                    {
                        if (showBlood)
                        {
                            m_Blood.Spawn(pos);
                        }

                        // Lose life
                        if (weAreAI)
                        {

                            detectionDistance = 999999; // We want to hit back immediately
                            life -= damage / resistance;
                        }
                        else
                        {                 
                            // Player damage is scaled by a tenth: damage 75 removes 7.5 life, and
                            // damage 1000 removes 100.
                            life -= 0.1f * damage;
                        }

                        if (life > 0)
                        {
                            if (weAreAI)
                            {
                                if (AICanShoot)
                                {
                                    AIState = cAIState.killing;
                                }
                                else
                                {
                                    // Unarmed AI react by type; girlFriend has no case and only
                                    // loses life.
                                    switch (visualType)
                                    {
                                        case cVisualType.danceBarFemale:
                                        case cVisualType.danceBarMale:
                                            AIState = cAIState.killing; // Violence begins
                                            receivingShoot = true;
                                            break;
                                        case cVisualType.male:
                                        case cVisualType.female:
                                            StartCoroutine(WaitAndChangeAIState(2)); // Violence begins
                                            break;
                                    }
                                }
                            }

                            if (!weAreAI)
                            {
                                // Hits above 100 neither start the hit reaction nor show the
                                // overlay; they only take life.
                                if (damage <= 100)
                                {
                                    receivingShoot = true;
                                    UIManager.Instance.BloodController.ShowBlood();

                                    if (!firstAttack && MissionManager.MISSION_MANAGER.actualEnabledMission == null)
                                    {
                                        firstAttack = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Not living anymore
                            life = 0;

                            if (weAreAI)
                            {
                                // Only kills of unarmed AI whose hit allows cash are rewarded. The
                                // kill counter in PlayerPrefs rises by 1 and 200 cash is paid.
                                if (freeCashGivers && !AICanShoot)
                                {
                                    if (weAreAI)
                                    {
                                        mainRigidBody.isKinematic = false;
                                    }
                                    if (weAreAI)
                                    {
                                        PlayerPrefs.SetInt("Kill", PlayerPrefs.GetInt("Kill") + 1);
                                        UIManager.Instance.RecieveCash(200);
                                    }
                                    
                                }

                                m_AIStateChanged = false;

                                // The kill sound and the firstAttack reset go through the player,
                                // and only while the player is not idling in a car. PlayAudio on
                                // the player is silent if the player is dead.
                                if (!MAIN_PEDESTRIAN.IdleInCar)
                                {
                                    if (!forcePunchFight)
                                    {
                                        MAIN_PEDESTRIAN.PlayAudio(AudioType.KilledPedestrian);
                                    }
                                    // This AI still counts as alive here; alive is cleared only at
                                    // the end of the death branch.
                                    if (alive)
                                    {
                                        MAIN_PEDESTRIAN.firstAttack = false;
                                    }
                                }
                            }
                            else
                            {
                                // Player death: hide the bat, stop physics, undo the spine aim
                                // twist that LateUpdate adds, and start the wasted-screen
                                // sequence. The sound plays now because PlayAudio is silent once
                                // alive turns false.
                                m_BaseBallBat.SetActive(false);
                                mainRigidBody.isKinematic = true;
                                Spine2.localRotation = Spine2OriginalRotation;
                                Spine1.localRotation = Spine1OriginalRotation;
                                StartCoroutine(WaitShowWastedScreen(3.0f));
                                PlayAudio(AudioType.KilledPedestrian);
                            }
                            // All
                            mainCollider.enabled = false;
                            mainAnimator.enabled = false;
                            mainAgent.enabled = false;
                            GetComponent<AudioSource>().PlayOneShot(PedestrianManager.PEDESTRIAN_MANAGER.GetRandomScreamAudio(visualType));

                            // hideOnDiying parks the deactivated object at TOO_FAR_POSITION
                            // instead of leaving a ragdoll. A slap passes true, but at resistance
                            // 1 its damage of 1 kills only a pedestrian with 1 life or less.
                            if (hideOnDiying)
                            {
                                gameObject.SetActive(false);
                                transform.position = BasicDefines.TOO_FAR_POSITION;
                            }
                            else
                            {
                                BasicFunctions.ActivateChildsRigidBody(transform);
                                // dir points from the body toward the hit position. With
                                // giveForce, the hips are launched along it at 100 to 200 units
                                // per second and the body is deactivated 5 seconds later.
                                Vector3 dir = pos - transform.position;
                                dir.Normalize();

                        
                                // Take control of the animator

                                if (giveForce)
                                {
                                    mainAnimator.GetBoneTransform(HumanBodyBones.Hips).GetComponent<Rigidbody>().velocity = dir * Random.Range(100.0f, 200.0f);
                                    StartCoroutine(WaitAndDeactiveGameObject(5.0f));
                                }

                                // Keep the manual weapons kinematic
                                ManualWeaponMain.GetComponent<Rigidbody>().isKinematic = true;
                                // These run after ActivateChildsRigidBody, so they override it for
                                // the three hit objects; all three must exist here.
                                ManualWeaponSecondary.GetComponent<Rigidbody>().isKinematic = true;
                                m_ManualRightLeg.GetComponent<Rigidbody>().isKinematic = true;
                            }
                            // Cleared last so the checks and sound calls above still treat the
                            // pedestrian as alive.
                            alive = false;

                            PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART++;
                        }


                        

                    }
                }
            }

            return exitMethod;
        }

        /// <summary>
        /// A street pedestrian's reaction to being hurt. Random.Range(0, 100) with int arguments
        /// gives 0 to 99, so 0 to 49 turns it hostile at once and 50 to 99 makes it flee after
        /// waitTime seconds. receivingShoot is set at the end: immediately in the first case, after
        /// the wait in the second.
        /// </summary>
        private IEnumerator WaitAndChangeAIState(float waitTime)
        {
            float value = Random.Range(0, 100);

            if (value < 50)
            {
                // Violence
                AIState = cAIState.killing;
            }
            else
            {
                yield return new WaitForSeconds(waitTime);
                // Look Away
                triyingToScape = true;       
            }

            
            receivingShoot = true; // Pedestrian won't do anything until the time is over
        }

        /// <summary>
        /// Removes a thrown ragdoll body after the given delay; Hit passes 5 seconds.
        /// </summary>
        private IEnumerator WaitAndDeactiveGameObject(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// AI movement decisions, called from Update's idle, walkingForward, running and
        /// runningFromUs cases. In killing, an unarmed AI faces the player and, within
        /// detectionDistance, runs toward him or walks closer; outside range it stands. Shooting AI
        /// do nothing here, because CheckToShootPlayer handles them. In peace, an AI flees while
        /// triyingToScape; otherwise it chooses again between standing and wandering when
        /// counterInStates runs out or it has arrived.
        /// </summary>
        private void ChangeStateIfNeededForAI()
        {
            if (weAreAI)
            {
                AICanAttack = false;

                // Weapon management
                if (AIState == cAIState.killing)
                {
                    if (AICanShoot)
                    {
                        
                    }
                    else
                    {
                        // Look rotation to main character
                        mainAgent.transform.LookAt(MainManager.MAIN_MANAGER.mainCharacter.transform);
                        if (distanceToMainCharacter < detectionDistance)
                        {
                            AICanAttack = true;
                            // This branch runs only when AICanShoot is false, so the overrides
                            // below always apply. At 10 units the AI runs at speed 4, at 2 units
                            // it walks at speed 1, and the too-close branch is reached only at
                            // distance 0.
                            float runFromHimValue = 5;
                            float closeValue = 2;
                            if (!AICanShoot)
                            {
                                runFromHimValue = 3;
                                closeValue = 0;
                            }
                            if (!attacking)
                            {
                                // Run toward him!
                                if (distanceToMainCharacter > runFromHimValue) // AI will attack earlier if it has no weapons
                                {
                                    pedState = cPedState.running;
                                    targetPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
                                    mainAgent.SetDestination(targetPosition);
                                    actualAgentSpeed = 4;
                                }
                                else if (distanceToMainCharacter > closeValue)
                                {   
                                    pedState = cPedState.walkingForward;
                                    targetPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
                                    mainAgent.SetDestination(targetPosition);
                                    actualAgentSpeed = 1; // Have low speed
                                }
                                else
                                {
                                    // I am too close to him
                                    if (isPlayerNearBy)
                                    {
                                        CheckPlayerNearBy();
                                    }
                                }
                            }

                            // Back to peace once the player's life reaches zero.
                            if (MAIN_PEDESTRIAN.life <= 0)
                            {
                                // Has killed the pedestrian
                                AIState = cAIState.peace;
                            }
                        }
                        else
                        {
                            // Out of range: an AI the player is facing turns to him; otherwise the
                            // destination follows the player at speed 0, so the AI stands.
                            pedState = cPedState.idle;
                            if (isPlayerNearBy)
                            {
                                CheckPlayerNearBy();
                            }
                            else
                            {
                                // Far away
                                targetPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
                                mainAgent.SetDestination(targetPosition);
                                actualAgentSpeed = 0; // Don't move at all
                            }
                        }
                    }
                }
                else if (AIState == cAIState.peace)
                {
                    // reEvaluateState stays true only when idle and arrived, meaning a remaining
                    // distance within stoppingDistance + 0.2, which is 1.2 with the agent set up
                    // in GetBasics.
                    bool reEvaluateState = true;

                    // Cool, go to peace
                    if (pedState != cPedState.idle)
                    {
                        reEvaluateState = false;
                    }

                    if (mainAgent.remainingDistance > mainAgent.stoppingDistance + 0.2f)
                    {
                        reEvaluateState = false;
                    }

                    // Player attacks the pedestrian
                    if (triyingToScape)
                    {
                        pedState = cPedState.runningFromUs;
                        // The flee point is 4 units from the AI, directly away from the player on
                        // the horizontal plane. It is recomputed on each evaluation, so the AI
                        // keeps moving away.
                        Vector3 dir = MainManager.MAIN_MANAGER.mainCharacter.transform.position - transform.position;
                        dir.y = 0;
                        dir.Normalize();
                        targetPosition = transform.position - 4 * dir;
                        mainAgent.SetDestination(targetPosition);
                        actualAgentSpeed = 4;
                    }
                    else
                    {
                        // Not atacking, player doesn't hit us so we consider he is dumb and let him to wander randomly
                        if (counterInStates <= 0 || reEvaluateState)
                        {
                            // With int arguments this gives 2 to 8 seconds before the next random
                            // choice.
                            counterInStates = Random.Range(2, 9); // Time of wander
                            // 0 to 99: below 50 the AI stands still, otherwise it walks to a
                            // random point.
                            float rand = Random.Range(0, 100);
                            if (rand < 50)
                            {
                                pedState = cPedState.idle;
                                targetPosition = transform.position;
                                mainAgent.SetDestination(targetPosition);
                                actualAgentSpeed = 0; // don't move
                            }
                            else
                            {
                                pedState = cPedState.walkingForward;
                                // The int Random.Range gives offsets from -20 to 19 in x and z:
                                // with basePosition (100, 0, 50), rolls of 5 and -12 target (105,
                                // 0, 38).
                                targetPosition = basePosition + new Vector3(Random.Range(-20, 20), 0, Random.Range(-20, 20)); // Wander in 20 meters radius
                                mainAgent.SetDestination(targetPosition);
                                actualAgentSpeed = 1; // Walk
                            }

                        }
                        else
                        {
                            // Player near by
                            if (isPlayerNearBy)
                            {
                                // Between choices, a pedestrian the player is facing turns toward
                                // him.
                                CheckPlayerNearBy();
                            }

                        }
                    }
                }
            }
        }

        // Is a Human manual, not automatic, it's a PLAYER with the same script !!!
        private void CheckManualControls()
        {
            // Player input for one frame, read only when this is the main character and no pause,
            // special pause or store pause is on. It first sets pedState to falling, to the dance
            // handling, or to idle (keeping energy). It then turns axes and buttons into action
            // flags, and the movement flags later override idle in CheckActions. While swimming,
            // only forward and backward survive, and run follows forward.
            if (alive)
            {
                // Player human
                if (MainManager.MAIN_MANAGER.mainCharacter == this && !weAreAI && !SceneConnector.PAUSE_MODE && !SceneConnector.SPECIAL_PAUSE && !SceneConnector.STORE_PAUSE)
                {
                    if (!m_IsGrounded)
                    {
                        pedState = cPedState.falling;
                    }
                    else
                    {
                        if (m_IsPlayerInsideDanceBar)
                        {
                            UpdatePlayerDance();
                        }
                        else
                        {
                            if (pedState != cPedState.energy)
                            {
                                pedState = cPedState.idle;
                            }
                        }
                    }
                    // Thresholds: vertical above 0.5 walks forward and above 0.75 also runs, so
                    // 0.8 sets both; below -0.5 walks back. Horizontal beyond 0.1 in either
                    // direction strafes.
                    if (CrossPlatformInputManager.GetAxis("Joystick_Vertical") > 0.5f)
                    {
                        actionForward = true;
                    }
                    if (CrossPlatformInputManager.GetAxis("Joystick_Vertical") > 0.75f)
                    {
                        actionRun = true;
                    }
                    if (CrossPlatformInputManager.GetAxis("Joystick_Vertical") < -0.5f)
                    {
                        actionBackward = true;
                    }
                    if (CrossPlatformInputManager.GetAxis("Joystick_Horizontal") < -0.1f)
                    {
                        actionLeft = true;
                    }
                    if (CrossPlatformInputManager.GetAxis("Joystick_Horizontal") > 0.1f)
                    {
                        actionRight = true;
                    }
                    // ChangeWeapon and UseHands use GetButtonDown, so they fire on the press frame
                    // only; the other buttons act on every frame while held.
                    if (CrossPlatformInputManager.GetButtonDown("ChangeWeapon"))
                    {
                        actionChangeWeapon = true;
                    }
                    if (CrossPlatformInputManager.GetButtonDown("UseHands"))
                    {
                        actionUseHands = true;
                    }
                    if (CrossPlatformInputManager.GetButton("Attack1Button"))
                    {
                        actionAttack1 = true;
                    }
                    if (CrossPlatformInputManager.GetButton("TouchButton"))
                    {
                        m_ActionTouch = true;
                    }
                    if (CrossPlatformInputManager.GetButton("Slap"))
                    {
                        m_ActionSlap = true;
                    }
                    if (CrossPlatformInputManager.GetButton("KickButton"))
                    {
                        m_ActionKick = true;
                    }
                    if (CrossPlatformInputManager.GetButton("KissButton"))
                    {
                        m_ActionKiss = true;
                    }
                    if (CrossPlatformInputManager.GetButton("EnterOrExitBuilding"))
                    {
                        m_EnterExitBuilding = true;
                    }
                    if (CrossPlatformInputManager.GetButton("TimerBomb"))
                    {
                        m_IsTimerBomb = true;
                    }
                    if (CrossPlatformInputManager.GetButton("MiddleFinger"))
                    {
                        m_IsShowMiddleFinger = true;
                    }

                    if (CrossPlatformInputManager.GetButton("DanceRequest"))
                    {
                        m_DanceRequest = true;
                    }


                    if (!weAreAI)
                    {
                        MissionManager.MISSION_MANAGER.PlaySwimSound(Swimming && actionForward);
                        if (WaterSplash)
                        {
                            WaterSplash.gameObject.SetActive(Swimming && actionForward);
                        }
                    }
                    
                    if (Swimming)
                    {
                        actionRun = actionForward; // Just residual forward vars
                        actionLeft = false;
                        actionRight = false;
                        actionChangeWeapon = false;
                        actionUseHands = false;
                        actionAttack1 = false;
                        actionJetPackUp = false;
                        actionChangeJetPackState = false;
                        m_ActionKick = false;
                        m_ActionKiss = false;
                        m_ActionSlap = false;
                        m_ActionTouch = false;
                        m_IsTimerBomb = false;
                        m_EnterExitBuilding = false;
                        m_IsShowMiddleFinger = false;
                        m_DanceRequest = false;

                    }
                }

            }

        }

        /// <summary>
        /// Turns an AI's killing state into attack input, and only while AICanAttack holds. The AI
        /// attacks while the player lives and either it can shoot or is within stoppingDistance +
        /// 0.5, which is 1.5 units; it is armed exactly when AICanShoot. In peace, or without
        /// AICanAttack, the flags stay as CheckActions cleared them.
        /// </summary>
        private void CheckAIControls()
        {
            if (alive)
            {
                // Player AI
                if (weAreAI)
                {
                    switch (AIState)
                    { 
                        case cAIState.peace:
                            break;
                        case cAIState.killing:
                            // Attack if we have a clear sight to the player
                            if (AICanAttack)
                            {
                                if (MainManager.MAIN_MANAGER.mainCharacter.GetAlive() && (AICanShoot || distanceToMainCharacter <= (mainAgent.stoppingDistance + 0.5f)))
                                {
                                    actionAttack1 = true;
                                }
                                else
                                {
                                    actionAttack1 = false;
                                }

                                if (AICanShoot)
                                {
                                    weaponState = cWeaponState.armed;
                                }
                                else
                                {
                                    weaponState = cWeaponState.notArmed;
                                }
                            }  
                            break;
                    }
              
                }
            }

        }

        // Weapon list management >>


        public bool WeHaveUnlockedWeapons()
        {
            // Checks only the first weaponList.Count entries of the saved unlock list, so it
            // returns false when weaponList is empty.
            for (int i = 0; i < weaponList.Count; i++)
            {
                if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] == 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when nothing is unlocked, the same index used for punches. Callers therefore
        /// check WeHaveUnlockedWeapons first, as the notArmed branch of CheckActions does.
        /// </summary>
        public int GetFirstUnlockedWeaponIndex()
        {
            for (int i = 0; i < weaponList.Count; i++)
            {
                if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] == 1)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Per-frame action step for every pedestrian. It keeps only vertical velocity, clears all
        /// one-frame flags, gathers player input and AI decisions, runs the weapon state machine,
        /// then turns the movement flags into a rigidbody velocity. Locked states leave the
        /// horizontal velocity at zero: a hit reaction (AI only), attacking, any car phase,
        /// interacting, or being airborne.
        /// </summary>
        private void CheckActions()
        {
            // Velocity update
            Vector3 vel = mainRigidBody.velocity;
            // Horizontal velocity starts at zero, so with no movement input, or while locked, the
            // body stops on the spot while falling speed is kept.
            vel.x = 0;
            vel.z = 0;

            int forwardScale = 0;
            int strafeScale = 0;

            // Reset manual controls
            actionForward = false;
            actionBackward = false;
            actionLeft = false;
            actionRight = false;
            actionRun = false;
            actionChangeWeapon = false;
            actionUseHands = false;
            actionAttack1 = false;
            actionJetPackUp = false;
            actionChangeJetPackState = false;
            m_ActionKick = false;
            m_ActionKiss = false;
            m_ActionSlap = false;
            m_ActionTouch = false;
            m_IsTimerBomb = false;
            m_EnterExitBuilding = false;
            m_IsShowMiddleFinger = false;
            m_DanceRequest = false;

            // Manual and AI checks
            CheckManualControls();
            CheckAIControls();

            // Weapon manual checks
            bool atLockedState = weAreAI && receivingShoot || attacking || openCarDoor || enteringTheCar || leavingTheCar || InsideCar || m_IdleInCar || m_IsInteracting || !m_IsGrounded;

            bool inTheAirJetPackModeEnabled = false;

            // atLockedState above binds && before ||, so receivingShoot locks only AI while every
            // other term locks both. Update sets mouse look again later in the frame; this
            // assignment stands only on the UpdateDanceBar path, which skips that step.
            smoothMouseLook.enabled = !atLockedState;

            // Flying with the jetpack removes running, and keeps arming and disarming from locking
            // movement.
            if (JetPack && JetPackEnabled && !Swimming)
            {
                inTheAirJetPackModeEnabled = true; // Air mode jetpack
                actionRun = false;
            }
            
            switch (weaponState)
            {
                case cWeaponState.armed:
                    // A grenade with a cooldown of 1 second or less can be thrown again at once.
                    // The bazooka timer follows WEAPON_MANAGER.canShootBazooka every frame instead
                    // of counting down.
                    if (CurrentWeapon.type == WeaponType.Grenade && CurrentWeapon.timeBetweenShoots <= 1.0f)
                    {
                        weaponAttackTimer = 0;
                    }
                    if (CurrentWeapon.type == WeaponType.Bazooka)
                    {
                        if (WeaponManager.WEAPON_MANAGER.canShootBazooka)
                        {
                            weaponAttackTimer = 0;
                        } else
                        {
                            weaponAttackTimer = CurrentWeapon.timeBetweenShoots;
                        }
                    }

                    // Firing needs the attack flag, an elapsed cooldown, at least one weapon, and
                    // a weapon not already in use. A thrown grenade stays in use until an armed
                    // movement case in Update clears inUse.
                    if (actionAttack1 && weaponAttackTimer <= 0 && weaponList.Count > 0 && !CurrentWeapon.inUse)
                    {
                        weaponAttackTimer = CurrentWeapon.timeBetweenShoots;
                        WeaponManager.WEAPON_MANAGER.ShootNewPhyBullet(weAreAI, this, CurrentWeapon, "CheckManualControls");
                        switch (CurrentWeapon.type )
                        {
                            case WeaponType.Rifle:
                                // Nothing to do
                                break;
                            case WeaponType.Grenade:
                                CurrentWeapon.inUse = true;
                                actualAnimationName = "GrenadeThrow";
                                break;
                            case WeaponType.Bazooka:
                                //Nothing to do
                                break;
                        }
                        
                        // Restarts the recoil curve that UpdateMainFocus advances and LateUpdate
                        // adds to Spine1.
                        spine1ExtraRotationSpline.Restart(); // Pedestrian hit animation
                    }
                    else if (actionChangeWeapon)
                    {
                        // Advances actualWeaponIndex until the saved unlock list holds 1 there.
                        // With three weapons unlocked as 1, 0, 1 and index 0, the loop stops at 2
                        // and arms that weapon. From 2, the next step reaches 3, which equals
                        // weaponList.Count, so the index wraps to 0 and the player disarms.
                        bool keepLooking = true;
                        bool weaponFound = false;
                        while (keepLooking)
                        {
                            actualWeaponIndex++;
                            if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[actualWeaponIndex] == 1)
                            {
                                keepLooking = false;
                                weaponFound = true;
                                UIManager.Instance.updateWeaponCount(2); // Updating the ammo UI
                            }
                            if (actualWeaponIndex >= weaponList.Count)
                            {
                                keepLooking = false;
                                weaponFound = false;
                                actualWeaponIndex = 0;
                                actionChangeWeapon = false;
                                weaponState = cWeaponState.notArmed; // We didn't found a weapon to change, so we don't have any so we keep unarmed
                                UIManager.Instance.updateWeaponCount(0); // Updating the ammo UI
                            }

                        }
                        if (weaponFound)
                        {
                            // Rifle and bazooka go through the arming clip; a grenade is armed at
                            // once with the idle clip.
                            switch (CurrentWeapon.type)
                            {
                                case WeaponType.Rifle:
                                case WeaponType.Bazooka:
                                    actualAnimationName = "EquipRifle";
                                    weaponState = cWeaponState.arming;
                                    m_IsIdle = false;
                                    break;
                                case WeaponType.Grenade:
                                    actualAnimationName = "vincent@idlenormal";
                                    weaponState = cWeaponState.armed;
                                    m_IsIdle = false;
                                    break;
                            }

                            WeaponManager.WEAPON_MANAGER.gunImage.sprite = CurrentWeapon.gunSprite;
                            WeaponManager.WEAPON_MANAGER.gunImage.SetNativeSize();

                        }
                        else
                        {
                            // The loop ran off the end: show the hand icon and holster, ending in
                            // notArmed when the clip finishes.
                            WeaponManager.WEAPON_MANAGER.gunImage.sprite = WeaponManager.WEAPON_MANAGER.handSprite;
                            WeaponManager.WEAPON_MANAGER.gunImage.SetNativeSize();
                            actualAnimationName = "HolsterRifle";
                            m_IsIdle = false;
                            weaponState = cWeaponState.disarming;
                        }
                    }
                    else if (actionUseHands)
                    {
                        // UseHands drops back to index 0 and holsters whatever is held.
                        actualWeaponIndex = 0; // Punches
                        WeaponManager.WEAPON_MANAGER.gunImage.sprite = WeaponManager.WEAPON_MANAGER.handSprite;
                        WeaponManager.WEAPON_MANAGER.gunImage.SetNativeSize();
                        actualAnimationName = "HolsterRifle";
                        m_IsIdle = false;
                        weaponState = cWeaponState.disarming;
                    }
                    else
                    {
                        // A thrown grenade returns to the idle clip once GrenadeThrow passes 0.99.
                        // Interaction buttons are checked only while no weapon is in use.
                        if (CurrentWeapon.inUse)
                        {
                            AnimatorStateInfo stateInfo = mainAnimator.GetCurrentAnimatorStateInfo(0);
                            switch (CurrentWeapon.type)
                            {
                                case WeaponType.Rifle:
                                    // Nothing to do
                                    break;
                                case WeaponType.Grenade:
                                    if (stateInfo.IsName("GrenadeThrow"))
                                    {
                                        if (stateInfo.normalizedTime > 0.99f)
                                        {
                                            actualAnimationName = "vincent@idlenormal";
                                        }

                                    }
                                    break;
                                case WeaponType.Bazooka:
                                    // Nothing to do
                                    break;
                            }
                        } else if (!m_IsInteracting)
                        {
                            CheckInteraction();
                        }
                        
                    }

                    
                    
                    break;
               

                // Leaves shooting when the current clip passes 0.99.
                case cWeaponState.shooting:

                    // Ended shooting
                    if (mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                    {
                        weaponState = cWeaponState.armed;
                    }

                    break;

                // Unarmed: attack starts one melee swing, and is ignored while a swing is in
                // progress. Change weapon arms the first unlocked weapon and hides the bat.
                // Otherwise the interaction buttons are checked.
                case cWeaponState.notArmed:
                    
                    if (actionAttack1)
                    {
                        if (!attacking)
                        {
                            attacking = true;
                            weCanDoManualAttackNow = true;
                        }
                        
                    } else if (actionChangeWeapon)
                    {
                        if (WeHaveUnlockedWeapons())
                        {
                            // We have at least one weapon
                            actualWeaponIndex = GetFirstUnlockedWeaponIndex();
                            UIManager.Instance.updateWeaponCount(1);

                            m_IsIdle = false;
                            actualAnimationName = "EquipRifle";
                            weaponState = cWeaponState.arming;
                            WeaponManager.WEAPON_MANAGER.gunImage.sprite = CurrentWeapon.gunSprite;
                            WeaponManager.WEAPON_MANAGER.gunImage.SetNativeSize();
                            m_BaseBallBat.SetActive(false);

                        }
                    }
                    else
                    {
                        if (!m_IsInteracting)
                        {
                            CheckInteraction();
                        }
                    }

                  
                    break;

                case cWeaponState.arming:
                    // Ended arming
                    if (mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                    {
                        weaponState = cWeaponState.armed;
                    }
                    // Arming and disarming lock movement unless the character is flying with the
                    // jetpack.
                    atLockedState = !inTheAirJetPackModeEnabled;
                    break;


                case cWeaponState.reloading:

                    break;
                case cWeaponState.disarming:
                    // Ended disarming
                    if (mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                    {
                        weaponState = cWeaponState.notArmed;
                        // Holster finished: the bat reappears.
                        m_BaseBallBat.SetActive(true);
                    }
                    atLockedState = !inTheAirJetPackModeEnabled;
                    break;
            }

            // Movement is taken in the order forward, backward, left, right, so only one applies
            // per frame. Walking gives 2, running 6 and backward -4 units per second along
            // forward; strafing gives 2 along right. jetpackSpeedMultiplier scales only the
            // forward part, so running at multiplier 10 moves at 60.
            if (!atLockedState && (pedState != cPedState.falling && pedState != cPedState.energy))
            {
                if (actionForward)
                {

                    if (actionRun)
                    {
                        forwardScale = 6; // The Run
                        pedState = cPedState.running;
                    }
                    else
                    {
                        pedState = cPedState.walkingForward;
                        forwardScale = 2;
                    }
                }
                else if (actionBackward)
                {
                    pedState = cPedState.walkingBackward;
                    forwardScale = -4;
                }
                else if (actionLeft)
                {
                    pedState = cPedState.strafeLeft;
                    strafeScale = -2;
                }
                else if (actionRight)
                {
                    pedState = cPedState.strafeRight;
                    strafeScale = 2;
                }

                vel = jetpackSpeedMultiplier * forwardScale * transform.forward + strafeScale * transform.right;
                // Vertical speed is kept from physics, so gravity and jetpack lift are not
                // overwritten.
                vel.y = mainRigidBody.velocity.y;
            }

            // Zeroed so collisions cannot leave the body spinning.
            mainRigidBody.angularVelocity = Vector3.zero;

            mainRigidBody.velocity = vel; // Apply the predefined velocity

            // Foot sounds are fed once with the forward scale and once with the strafe scale.
            if (!weAreAI && !Swimming)
            {
                m_PedestrianSound.UpdateFootSounds(forwardScale, m_IsGrounded);
                m_PedestrianSound.UpdateFootSounds(strafeScale, m_IsGrounded);
            }

        }

        /// <summary>
        /// Moves the camera focus toward the shooting anchor or the normal anchor each frame with a
        /// blend factor of 2 × deltaTime. At 60 frames per second that is about 0.033, closing
        /// roughly 3 percent of the gap per frame. While armed it also applies touchpad aim to
        /// spine2Rotation and advances the recoil curve. When unarmed it eases aim and offsets back
        /// to zero.
        /// </summary>
        private void UpdateMainFocus()
        {
            float dalpha = 2.0f * Time.deltaTime;
            if (weaponState != cWeaponState.notArmed)
            {
                // Shooting position/rotation
                mainFocus.transform.position = Vector3.Lerp(mainFocus.transform.position, mainFocusShooting.transform.position + focusOffset, dalpha);
                mainFocus.transform.rotation = Quaternion.Lerp(mainFocus.transform.rotation, mainFocusShooting.transform.rotation, dalpha);

                // Spine rotation on touchpad
                float move = CrossPlatformInputManager.GetAxis("MoveTouchpad_Y");
                // Touchpad Y moves the aim by 1 degree per unit of axis.
                focusOffset.y += 0.01f * move;
                spine2Rotation.z += 1 * move;

                float maxOffset = 30.0f;
                if (MainDefines.FPS_CAMERA)
                {
                    maxOffset = 15.0f;
                }
                // A step that would pass the limit is undone: at 29.5 with move 1 the pitch
                // becomes 30.5, which is over 30, so it returns to 29.5.
                if (spine2Rotation.z > maxOffset || spine2Rotation.z < -maxOffset)
                {
                    focusOffset.y -= 0.01f * move;
                    spine2Rotation.z -= 1 * move;
                }
                

                // The camera look offset scales with sensitivity: sensitivity 2 and pitch 30 give
                // 2 / 50 × 30 = 1.2.
                cameraLookAtExtraOffset.y = (PlayerPrefs.GetFloat("Sensitivity") / 50.0f) * spine2Rotation.z;

                // Allow just normal horizontal rotation
                focusOffset.y = Mathf.Clamp(focusOffset.y, -0.1f, 0.1f);
                focusOffset.y = 0;

                // Spine1 additional hit rotation
                spine1ExtraRotationSpline.UpdateUntilEnd(10000 * Time.deltaTime);
            }
            else
            {

                mainFocus.transform.position = Vector3.Lerp(mainFocus.transform.position, mainFocusNormal.transform.position + focusOffset, dalpha);
                mainFocus.transform.rotation = Quaternion.Lerp(mainFocus.transform.rotation, mainFocusNormal.transform.rotation, dalpha);
                focusOffset = Vector3.Lerp(focusOffset, Vector3.zero, dalpha);


                spine2Rotation = Vector3.Lerp(spine2Rotation, Vector3.zero, dalpha);

                cameraLookAtExtraOffset = Vector3.zero;
            }

        }

         public override bool GetCrossHairEnabled()
        {
            return GetArmed();
        }

        public override bool GetArmed()
        {
            return (weaponState == cWeaponState.armed || weaponState == cWeaponState.shooting);
        }

        /// <summary>
        /// swimmingCounter is set to 0.1 by water contact in OnCollisionStay and reduced every
        /// Update, so this stays true for about 0.1 seconds after the last contact.
        /// </summary>
        public override bool Swimming
        {
            get
            {
                return (swimmingCounter > 0);
            }
        }

        /// <summary>
        /// Does its work only when a JetPack transform is set. While flying with up held, vertical
        /// speed grows by 20 units per second each second below height 220. Above that height,
        /// upward speed decays by 1.5 times itself per second; for example, 10 falls to 9.7 over a
        /// 0.02 second frame. Height is capped at 270 on every frame. Without a jetpack, the speed
        /// multiplier and body tilt are reset.
        /// </summary>
        private void UpdateJetPack()
        {
            if (JetPack)
            {
                Vector3 pos = transform.position;
                Debug.Log(pos + "  " + JetPackEnabled);
                if (JetPackEnabled && !Swimming)
                {
                    if (actionJetPackUp)
                    {
                        Vector3 vel = mainRigidBody.velocity;

                        if (pos.y >= 220)
                        {
                            if (vel.y > 0)
                            {
                                // Air friction
                                vel.y -= 1.5f * vel.y * Time.deltaTime; // Simulates air friction
                            }
                        }
                        else
                        {
                            vel.y += 20.0f * Time.deltaTime;
                        }
                        mainRigidBody.velocity = vel;
                    }

                    // Flame and sound state follow whether up is held; the bob curve runs only
                    // while flying.
                    JetPack.GetComponent<JetPack>().SetState(true, actionJetPackUp);
                    jetpackMovementSpline.Update(1000 * Time.deltaTime);
                }
                else
                {
                    JetPack.GetComponent<JetPack>().SetState(false, false);
                    jetpackMovementSpline.Restart();

                }
               
                if (pos.y >= 270) // Limit!
                {
                    pos.y = 270;
                }

                transform.position = pos;
            }
            else
            {
                jetpackSpeedMultiplier = 1;
                pedBaseRotation.x = 0;
            }

        }

        /// <summary>
        /// Forward speed factor from 1 to 10. Update raises it while flying forward, and
        /// UpdateJetPack resets it when no jetpack exists.
        /// </summary>
        float jetpackSpeedMultiplier = 1;
        /// <summary>
        /// Body tilt in degrees, from 0 to 60; it rises at full jetpack speed and falls otherwise.
        /// </summary>
        Vector3 pedBaseRotation = Vector3.zero;

        /// <summary>
        /// Called every frame. WARNING: Don't declare anything here, everything needs to be declared on Start()
        /// </summary>
        void Update()
        {
            // Runs only once the main manager and its main character exist. Dance-bar and
            // girlfriend pedestrians use UpdateDanceBar alone. For everyone else, it refreshes AI
            // distance and shooting, runs CheckActions and picks the animation from pedState. It
            // then handles jetpack, car, hit, swim, attack and interaction clips and cross-fades.
            // Finally it syncs agent speed, mouse look, camera focus, weapon and hit-object
            // visibility, colliders and the frame timers.
            if (MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
            {
                if (visualType == cVisualType.danceBarFemale ||
                            visualType == cVisualType.danceBarMale ||
                            visualType == cVisualType.girlFriend)
                {
                    UpdateDanceBar();
                } else
                {
                    // For AI the state logic waits until the agent is enabled and on the NavMesh;
                    // the player always proceeds.
                    bool afterNavMesh = true;

                    if (weAreAI)
                    {
                        distanceToMainCharacter = Vector3.Distance(transform.position, MainManager.MAIN_MANAGER.mainCharacter.transform.position);
                        afterNavMesh = mainAgent.isOnNavMesh && mainAgent.isActiveAndEnabled;

                        // After Nav mesh
                        if (AICanShoot)
                        {
                            CheckToShootPlayer();
                        }
                    }


                    // Each frame we check the actions depending if we are main or an ai, first updates if we are IA, then if we are main
                    // This way main transform has priority if we are in the same scene
                    CheckActions();



                    // The FPS camera keeps the player armed whatever CheckActions decided.
                    if (!weAreAI && MainDefines.FPS_CAMERA)
                    {
                        weaponState = cWeaponState.armed;
                    }

                    pedBaseLocalPositionOffset = Vector3.zero;
        
                    // First changes if we are IA, then if we are main
                    // This way main transform has priority if we are in the same scene
                    if (afterNavMesh && !m_IdleInCar)
                    {
                        // Animation by pedState and weapon type. ChangeStateIfNeededForAI is
                        // called only from the idle, walkingForward, running and runningFromUs
                        // cases, and returns at once for the player. The armed movement cases
                        // clear CurrentWeapon.inUse, which is what frees a thrown grenade for the
                        // next throw.
                        switch (pedState)
                        {
                            case cPedState.idle:
                                ChangeStateIfNeededForAI();
                                // Only the player shows armed idle clips. An unarmed player's bat
                                // collider is switched off here.
                                if (weaponState == cWeaponState.armed && !CurrentWeapon.inUse && !weAreAI)
                                {

                                    switch (CurrentWeapon.type)
                                    {
                                        case WeaponType.Rifle:
                                            actualAnimationName = "Rifle_Idle";
                                            m_IsIdle = false;
                                            break;
                                        case WeaponType.Grenade:
                                            actualAnimationName = "vincent@idlenormal";
                                            m_IsIdle = false;
                                            break;
                                        case WeaponType.Bazooka:
                                            actualAnimationName = "RocketLauncherIdle";
                                            m_IsIdle = false;
                                            break;
                                    }
                                }
                                else if (weaponState == cWeaponState.notArmed)
                                {
                                    if (!weAreAI)
                                    {
                                        m_BaseBallBat.GetComponent<Collider>().enabled = false;
                                    }
                                    actualAnimationName = "vincent@idlenormal";
                                    m_IsIdle = true;
                                }
                                break;
                            case cPedState.walkingForward:
                                ChangeStateIfNeededForAI();
                                m_IsIdle = false;
                                if (weaponState == cWeaponState.armed)
                                {
                                    CurrentWeapon.inUse = false;
                                    switch (CurrentWeapon.type)
                                    {
                                        case WeaponType.Rifle:
                                            actualAnimationName = "Rifle_WalkFwdLoop";
                                            break;
                                        case WeaponType.Grenade:
                                            actualAnimationName = "walking 0";
                                            break;
                                        case WeaponType.Bazooka:
                                            actualAnimationName = "Rifle_WalkFwdLoop";
                                            break;
                                    }

                                }
                                else if (weaponState == cWeaponState.notArmed)
                                {
                                    actualAnimationName = "walking 0";
                                }
                                break;
                            case cPedState.walkingBackward:
                                m_IsIdle = false;
                                if (weaponState == cWeaponState.armed)
                                {
                                    CurrentWeapon.inUse = false;
                                    switch (CurrentWeapon.type)
                                    {
                                        case WeaponType.Rifle:
                                            actualAnimationName = "Rifle_WalkBwdLoop 0";
                                            break;
                                        case WeaponType.Grenade:
                                            actualAnimationName = "RunBackward";
                                            break;
                                        case WeaponType.Bazooka:
                                            actualAnimationName = "Rifle_WalkBwdLoop 0";
                                            break;
                                    }
                                }
                                else if (weaponState == cWeaponState.notArmed)
                                {
                                    actualAnimationName = "RunBackward";
                                }
                                break;
                            case cPedState.running:
                                ChangeStateIfNeededForAI();
                                m_IsIdle = false;
                                if (weaponState == cWeaponState.armed)
                                {
                                    CurrentWeapon.inUse = false;
                                    switch (CurrentWeapon.type)
                                    {
                                        case WeaponType.Rifle:
                                            actualAnimationName = "Rifle_RunFwdLoop";
                                            break;
                                        case WeaponType.Grenade:
                                            actualAnimationName = "RunForward";
                                            break;
                                        case WeaponType.Bazooka:
                                            actualAnimationName = "Rifle_RunFwdLoop";
                                            break;
                                    }
                                }
                                else if (weaponState == cWeaponState.notArmed)
                                {
                                    actualAnimationName = "RunForward";
                                }
                                break;
                            case cPedState.strafeLeft:
                                m_IsIdle = false;
                                if (weaponState == cWeaponState.armed)
                                {
                                    CurrentWeapon.inUse = false;
                                    switch (CurrentWeapon.type)
                                    {
                                        case WeaponType.Rifle:
                                            actualAnimationName = "Rifle_StrafeLeftLoop";
                                            break;
                                        case WeaponType.Grenade:
                                            actualAnimationName = "strafeLeft";
                                            break;
                                        case WeaponType.Bazooka:
                                            actualAnimationName = "Rifle_StrafeLeftLoop";
                                            break;
                                    }
                                }
                                else if (weaponState == cWeaponState.notArmed)
                                {
                                    actualAnimationName = "strafeLeft";
                                }
                                break;
                            case cPedState.strafeRight:
                                m_IsIdle = false;
                                if (weaponState == cWeaponState.armed)
                                {
                                    CurrentWeapon.inUse = false;
                                    switch (CurrentWeapon.type)
                                    {
                                        case WeaponType.Rifle:
                                            actualAnimationName = "Rifle_StrafeRightLoop";
                                            break;
                                        case WeaponType.Grenade:
                                            actualAnimationName = "strafeRight";
                                            break;
                                        case    WeaponType.Bazooka:
                                            actualAnimationName = "Rifle_StrafeRightLoop";
                                            break;
                                    }
                                }
                                else if (weaponState == cWeaponState.notArmed)
                                {
                                    actualAnimationName = "strafeRight";
                                }
                                break;
                            case cPedState.runningFromUs:
                                m_IsIdle = false;
                                ChangeStateIfNeededForAI();
                                if (weaponState == cWeaponState.armed)
                                {
                                    CurrentWeapon.inUse = false;
                                    switch (CurrentWeapon.type)
                                    {
                                        case WeaponType.Rifle:
                                            actualAnimationName = "Rifle_StrafeLeftLoop";
                                            break;
                                        case WeaponType.Grenade:
                                            actualAnimationName = "running";
                                            break;
                                        case WeaponType.Bazooka:
                                            actualAnimationName = "Rifle_StrafeLeftLoop";
                                            break;
                                    }
                                }
                                else if (weaponState == cWeaponState.notArmed)
                                {
                                    actualAnimationName = "running";
                                }
                                break;
                            case cPedState.falling:
                                m_IsIdle = false;
                                actualAnimationName = "Falling";
                                break;
                            case cPedState.dancing:
                                m_IsIdle = true;
                                actualAnimationName = "Dancing";
                                break;
                            case cPedState.energy:
                                m_IsIdle = false;
                                break;
                        }

                        // Jetpack speed and tilt. Holding forward while not armed raises the
                        // multiplier by 0.5 per second up to 10, which takes 18 seconds from 1;
                        // once at 10, the body tilts by 60 degrees per second up to 60. Otherwise
                        // backward snaps the multiplier to 1 or it decays by 1 per second, and the
                        // tilt falls by 120 per second.
                        if (JetPack)
                        {
                            bool jumping = false;
                            if (JetPackEnabled && !Swimming)
                            {
                                if (actionForward && weaponState != cWeaponState.armed)
                                {
                                    jetpackSpeedMultiplier += 0.5f * Time.deltaTime;
                                    if (jetpackSpeedMultiplier >= 10)
                                    {
                                        jetpackSpeedMultiplier = 10;
                                    }

                                    if (jetpackSpeedMultiplier >= 10)
                                    {
                                        pedBaseRotation.x += 60 * Time.deltaTime;
                                        if (pedBaseRotation.x >= 60)
                                        {
                                            pedBaseRotation.x = 60;
                                        }
                                    }                                 
                                }
                                else
                                {
                                    if (actionBackward)
                                    {
                                        jetpackSpeedMultiplier = 1;
                                    }
                                    else
                                    {
                                        jetpackSpeedMultiplier -= Time.deltaTime;
                                        if (jetpackSpeedMultiplier <= 1)
                                        {
                                            jetpackSpeedMultiplier = 1;
                                        }
                                    }
                                    
                                    pedBaseRotation.x -= 120 * Time.deltaTime;
                                    if (pedBaseRotation.x <= 0)
                                    {
                                        pedBaseRotation.x = 0;
                                    }

                                   
                                }
                                jumping = true;
                            } else
                            {
                                pedBaseRotation.x -= 120 * Time.deltaTime;
                                if (pedBaseRotation.x <= 0)
                                {
                                    pedBaseRotation.x = 0;
                                }

                                // Jetpack off: the multiplier falls by 13 per second back to 1, so
                                // from 10 it takes under a second.
                                jetpackSpeedMultiplier -= 13 * Time.deltaTime;
                                if (jetpackSpeedMultiplier <= 1)
                                {
                                    jetpackSpeedMultiplier = 1;

                                }
                            }

                            // Update the jump
                            RaycastHit hit = new RaycastHit();
                            // More than 4 units of air below the jetpack counts as jumping, which
                            // replaces the movement clip with an idle clip.
                            if (Physics.Raycast(JetPack.transform.position, -Vector3.up, out hit))
                            {
                                if (hit.distance > 4)
                                {
                                    jumping = true;
                                }
                            }

                            if (jumping)
                            {
                                if (weaponState == cWeaponState.armed && !CurrentWeapon.inUse)
                                {
                                    switch (CurrentWeapon.type)
                                    {
                                        case WeaponType.Rifle:
                                            actualAnimationName = "Rifle_Idle";
                                            break;
                                        case WeaponType.Grenade:
                                            actualAnimationName = "vincent@idlenormal";
                                            break;
                                        case WeaponType.Bazooka:
                                            actualAnimationName = "Rifle_Idle";
                                            break;
                                    }
                                }
                                else if (weaponState == cWeaponState.notArmed)
                                {
                                    actualAnimationName = "vincent@idlenormal";
                                }
                            }
                        }                        
                    }

                    // Animation control
                    mainAnimator.applyRootMotion = false;
                    // Root motion is off, so movement comes only from the agent or the rigidbody
                    // velocity; the animator runs only while alive.
                    mainAnimator.enabled = alive;
                    // Snapshot of attacking, taken before UpdateAttack may clear it, so the
                    // hit-object colliders below follow the state from the start of this frame's
                    // animation step.
                    bool attack = attacking;

                    //Open car door
                    if (openCarDoor || leavingTheCar || enteringTheCar || InsideCar || m_IdleInCar)
                    {
                        // Car phases: open door, enter, a single frame of InsideCar that becomes
                        // m_IdleInCar, and on leaving the exit clip.
                        AnimatorStateInfo stateInfo = mainAnimator.GetCurrentAnimatorStateInfo(0);
                        
                        // Has finished entering the car
                        if (stateInfo.normalizedTime > 0.99f)
                        {
                            // When the entry clip finishes, the held weapon or the bat is hidden
                            // for the ride.
                            if (enteringTheCar)
                            {
                                InsideCar = true; // Enter finished
                                if (weaponState == cWeaponState.armed)
                                {
                                    CurrentWeapon.gameObject.SetActive(false);
                                }
                                else
                                {
                                    m_BaseBallBat.SetActive(false);
                                }
                            }

                            openCarDoor = false;
                            enteringTheCar = false;
                        }

                        if (openCarDoor)
                        {
                            actualAnimationName = "OpenLeftCar";
                            m_IsIdle = false;
                        }
                        if (enteringTheCar)
                        {
                            actualAnimationName = "InLeftCar";
                            m_IsIdle = false;
                        }
                        if (leavingTheCar)
                        {
                            m_IdleInCar = false;
                            m_IsIdle = false;
                            actualAnimationName = "OutLeftCar";

                            // leavingTheCar clears halfway through OutLeftCar; that also restores
                            // the bomb and middle-finger buttons and the interaction ray.
                            if (stateInfo.IsName("OutLeftCar"))
                            {
                                if (stateInfo.normalizedTime > 0.5f)
                                {
                                    leavingTheCar = false;
                                    InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.PlantTimerBomb, true);
                                    InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.ShowMiddleFinger, true);
                                    m_IsInisdeInteractingArea = true;
                                }
                            }

                            if (weaponState == cWeaponState.armed)
                            {
                                CurrentWeapon.gameObject.SetActive(true);
                            }
                            else
                            {
                                m_BaseBallBat.SetActive(true);
                            }
                        }
                        // Animation inside car
                        if (InsideCar)
                        {
                            // InsideCar lasts one frame: it becomes m_IdleInCar, the interaction
                            // ray stops, and only the vehicle button stays.
                            actualAnimationName = "IdleInCar";
                            m_IsIdle = false;
                            InsideCar = false;
                            m_IdleInCar = true;
                            m_IsInisdeInteractingArea = false;
                            InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.PlantTimerBomb, false);
                            InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.ShowMiddleFinger, false);
                            InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, true);
                        }
                    }
                    else
                    {
                        // The hit-reaction clip plays until it passes 0.99; later branches in this
                        // frame may still replace the clip name.
                        if (receivingShoot)
                        {
                            if (mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                            {
                                receivingShoot = false;
                            }
                            m_IsIdle = false;
                            actualAnimationName = "Rifle_Hit_L_2";
                        }

                        // Swimming forces unarmed. Crawling raises PedBase by 1. Floating bobs it
                        // between -0.2 and -0.3, since PingPong of 0.1 × time over 0.1 takes 2
                        // seconds per round trip.
                        if (Swimming)
                        {
                            weaponState = cWeaponState.notArmed;
                            if (actionForward)
                            {
                                actualAnimationName = "Swim_Crawl";
                                pedBaseLocalPositionOffset = 1 * Vector3.up;
                            }
                            else
                            {
                                pedBaseLocalPositionOffset = (-0.2f - Mathf.PingPong(0.1f * Time.time, 0.1f)) * Vector3.up;
                            }
                        } else if (attacking)
                        {
                            // Attacking with the fist
                            UpdateAttack();
                        }
                        else if (m_IsInteracting)
                        {
                            // Clip chosen by interaction type. ChangeAIReaction runs every frame
                            // but provokes the latched AI only once, through m_AIStateChanged. The
                            // dance-bar idle timer restarts.
                            m_IsIdle = false;
                            switch (interactionType)
                            {
                                case InteractionType.PlantTimerBomb:
                                    actualAnimationName = "PlantBombWIthGun";
                                    break;
                                case InteractionType.ShowMiddleFinger:
                                    actualAnimationName = "FingerWithGun";
                                    break;
                                case InteractionType.Slap:
                                    actualAnimationName = "SlapWithGun";
                                    break;
                            }
                            m_DanceIdleTime = 0;
                            ChangeAIReaction(interactionType);
                            if (mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                            {
                                m_IsInteracting = false;
                                interactionType = InteractionType.None;
                            }
                        }
                    }

                    // Apply animations
                    CrossFadeAnimation();

                    // The agent runs only for a live AI; the player is moved by its rigidbody.
                    mainAgent.enabled = weAreAI && alive;
                    if (receivingShoot || attacking)
                    {
                        actualAgentSpeed = 0; // Stop when receiving shoot or attacking
                    }
                    mainAgent.speed = actualAgentSpeed;
                    if (weAreAI)
                    {
                        smoothMouseLook.enabled = false;
                    }
                    else
                    {
                        // Mouse look only for the live main player, and only while no special
                        // camera is active.
                        bool itsMainPedestrian = MainManager.MAIN_MANAGER.mainCharacter.gameObject == this.gameObject;
                        bool goodContext = (!weAreAI && alive && !EnableSpecialCamera);

                        smoothMouseLook.enabled = itsMainPedestrian && goodContext; // Just if the player is in control
                    }
                    
                    UpdateMainFocus();

                    // Disactivate all child weapons of the pedestrian
                    if (weaponState != cWeaponState.disarming && !m_IdleInCar)
                    {
                        // Skipped while disarming, so the held weapon stays visible through the
                        // holster clip, and while idling in a car. Only the weapon at
                        // actualWeaponIndex is shown, and only while weaponState is not notArmed
                        // and the pedestrian is alive.
                        for (int i = 0; i < weaponList.Count; i++)
                        {
                            weaponList[i].gameObject.SetActive(i == actualWeaponIndex && weaponState != cWeaponState.notArmed && GetAlive());
                        }
                        // AI hit objects are active only while unarmed, and their colliders follow
                        // the attack snapshot. Each counter runs only while its own move plays,
                        // clearing weCanDoManualAttackNow after 1 second for the left hand, 0.25
                        // for the right hand and 1 for the leg.
                        if (weAreAI)
                        {
                            if (ManualWeaponMain)
                            {
                                ManualWeaponMain.gameObject.SetActive(weaponState == cWeaponState.notArmed);
                                if (attack && actualInteractiveAnimation == 0)
                                {
                                    counterForManualWeaponMain += Time.deltaTime;
                                    if (counterForManualWeaponMain >= 1)
                                    {
                                        weCanDoManualAttackNow = false;
                                    }

                                }
                                else
                                {
                                    counterForManualWeaponMain = 0;
                                    weCanDoManualAttackNow = false;
                                }

                                ManualWeaponMain.gameObject.GetComponent<Collider>().enabled = attack;
                            }

                            if (ManualWeaponSecondary)
                            {
                                ManualWeaponSecondary.gameObject.SetActive(weaponState == cWeaponState.notArmed);
                                if (attack && actualInteractiveAnimation == 1)
                                {
                                    counterForManualWeaponSecondary += Time.deltaTime;
                                    if (counterForManualWeaponSecondary >= 0.25f)
                                    {
                                        weCanDoManualAttackNow = false;
                                    }

                                }
                                else
                                {
                                    counterForManualWeaponSecondary = 0;
                                    weCanDoManualAttackNow = false;
                                }

                                ManualWeaponSecondary.gameObject.GetComponent<Collider>().enabled = attack;
                            }

                            if (m_ManualRightLeg)
                            {
                                m_ManualRightLeg.gameObject.SetActive(weaponState == cWeaponState.notArmed);
                                if (attack && actualInteractiveAnimation == 2)
                                {
                                    m_CounterRightLeg += Time.deltaTime;
                                    if (m_CounterRightLeg >= 1)
                                    {
                                        weCanDoManualAttackNow = false;
                                    }

                                }
                                else
                                {
                                    m_CounterRightLeg = 0;
                                    weCanDoManualAttackNow = false;
                                }

                                m_ManualRightLeg.gameObject.GetComponent<Collider>().enabled = attack;
                            }
                        } else if (m_BaseBallBat)
                        {
                            // Player bat: the collider turns on once a left-hand attack has run
                            // 0.7 seconds, and stays on until the unarmed idle branch turns it
                            // off.
                            if (attack && actualInteractiveAnimation == 0)
                            {
                                counterForManualWeaponMain += Time.deltaTime;
                                if (counterForManualWeaponMain >= (0.7f)) // 0.9f of bat animation
                                {
                                    m_BaseBallBat.GetComponent<Collider>().enabled = attack; // Don't disable so inmediately
                                    weCanDoManualAttackNow = false;
                                }

                            }
                            else
                            {
                                counterForManualWeaponMain = 0;
                                weCanDoManualAttackNow = false;
                            }

                            
                        }
                    }

                    UpdateJetPack();


                    // The collider is off while dead, in the special camera, or idling in a car.
                    // The player is also kinematic in those cases and while InsideCar.
                    mainCollider.enabled = alive && !EnableSpecialCamera && !m_IdleInCar;

                    if (!weAreAI)
                    {
                        mainRigidBody.isKinematic = (!alive || EnableSpecialCamera || m_IdleInCar || InsideCar);
                        m_PedestrianSound.PlayRandomAudio();
                    } 

                    // Applies the swim offset; LateUpdate may overwrite it while flying.
                    PedBase.localPosition = pedBaseLocalPositionOffset;
                    // Frame timers: the wander counter, the weapon cooldown and the swim contact
                    // all count down here.
                    counterInStates -= Time.deltaTime;
                    weaponAttackTimer -= Time.deltaTime;
                    swimmingCounter -= Time.deltaTime;

                    // With the FPS camera, once the counter runs out, the Generic child is
                    // reparented under Weapons on every later frame; both must exist.
                    if (!weAreAI && MainDefines.FPS_CAMERA)
                    {
                        FPSCameraStabilizationCounter -= Time.deltaTime;
                        if (FPSCameraStabilizationCounter <= 0)
                        {
                            Transform generic = BasicFunctions.GetTransformInChildsByName(transform, "Generic");
                            generic.transform.parent = Weapons.transform;
                        }
                    }
                }
            }    
        }

        /// <summary>
        /// Physics-rate checks for the player: the interaction ray every step, and the ground ray
        /// while alive and not idling in a car.
        /// </summary>
        private void FixedUpdate()
        {
            if (!weAreAI)
            {
                // For interaction
                RaycastInteractionObjects();
            }
            if (!weAreAI && alive && !m_IdleInCar)
            {
                GroundCheck();
            }
        }

        /// <summary>
        /// Applies actualAnimationName. The FPS player overrides it with walking or rifle idle,
        /// slows the animator to 0.1 and plays the clip directly every frame. While swimming, it
        /// cross-fades with zero duration every frame. Otherwise it cross-fades over 0.02 seconds
        /// only when not already in a transition or in that state, so repeating the same name does
        /// not restart the clip.
        /// </summary>
        private void CrossFadeAnimation()
        {
            if(MainDefines.FPS_CAMERA && !weAreAI)
            {
                mainAnimator.speed = 0.1f;
                if (Swimming)
                {
                    actualAnimationName = "walking";

                } else
                {
                    actualAnimationName = "Rifle_Idle";
                }
                mainAnimator.Play(actualAnimationName);
            }
            else if (Swimming)
            {
                mainAnimator.CrossFade(actualAnimationName, 0f);
            }
            else
            {
                AnimatorStateInfo stateInfo = mainAnimator.GetCurrentAnimatorStateInfo(0);
                if (!mainAnimator.IsInTransition(0))
                {
                    if (!stateInfo.IsName(actualAnimationName))
                    {
                        mainAnimator.CrossFade(actualAnimationName, 0.02f);
                    }

                }
            }
        }

        /// <summary>
        /// Runs on each frame of a melee attack. When the clip passes 0.99 it ends the attack and
        /// picks the next move from Random.Range(0, 100): 0 to 9 is a left punch (10 percent), 51
        /// to 99 a right punch (49 percent), and 10 to 50 a kick (41 percent). The clip name then
        /// comes from the hand weapon, the AI's chosen move, or the player's single punch.
        /// </summary>
        private void UpdateAttack()
        {
            if (mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                attacking = false;

                actualInteractiveAnimation = 0;

                int consecutiveHit = Random.Range(0, 100);
                if (consecutiveHit < 10)
                {
                    actualInteractiveAnimation = 0; // LeftHand punch
                }
                else if (consecutiveHit > 50)
                {
                    actualInteractiveAnimation = 1; // Right hand punch
                }
                else
                {
                    actualInteractiveAnimation = 2; // Kick
                }
            }

            // We do not have hands weapon
            if (weHaveAHandWeapon)
            {
                actualAnimationName = "Rifle_Grenade_Throw_Far";
            }
            else
            {
                // Only unarmed AI use the three moves. The player always uses index 0 with the
                // cross punch, so only its bat counter runs.
                if (weAreAI && !AICanShoot)
                {
                    if (actualInteractiveAnimation == 0)
                    {
                        actualAnimationName = "vincent@standing left uppercut punch - loop"; // left
                    }
                    else if (actualInteractiveAnimation == 1)
                    {
                        actualAnimationName = "vincent@a cross punch - loop"; // right
                    }
                    else if (actualInteractiveAnimation == 2)
                    {
                        actualAnimationName = "kick";
                    }
                }
                else if (!weAreAI)
                {
                    actualInteractiveAnimation = 0; // Only I want to do left hand
                    actualAnimationName = "vincent@a cross punch - loop";
                }


                // Let's see if there's some interaction while punching
                if (!m_IsInteracting)
                {
                    // Interaction buttons still work mid-punch for pedestrians without a hand
                    // weapon.
                    CheckInteraction();
                }
            }
        }

        /// <summary>
        /// Passes the current interaction to the player's PedestrianAnimator. LateUpdate calls this
        /// only for the live player, the one pedestrian holding that reference.
        /// </summary>
        protected override void UpdateInteraction()
        {
            m_PedestrianAnimator.UpdateInteraction(interactionType);
        }

        /// <summary>
        /// Player only, while inside an interaction area and alive. It casts forward from
        /// m_InteractionRaycast up to m_InteractionRaycastDistance and shows buttons by the tag it
        /// hits. A human hit latches that AI as m_AIPedestrian and marks it isPlayerNearBy;
        /// vehicles, blast triggers, untagged hits and a miss release it. Police hits show the
        /// people button but keep any latched AI.
        /// </summary>
        private void RaycastInteractionObjects()
        {
            if (m_IsInisdeInteractingArea && alive)
            {
                RaycastHit hit;
                if (Physics.Raycast(m_InteractionRaycast.position, m_InteractionRaycast.forward, out hit, m_InteractionRaycastDistance))
                {
                    switch (hit.transform.tag)
                    {
                        case Tag.HUMAN_AREA:
                            // Objects tagged HUMAN_AREA must carry a Pedestrian.
                            Pedestrian hitObject = hit.transform.GetComponent<Pedestrian>();
                            switch (hitObject.visualType)
                            {
                                case cVisualType.male:
                                case cVisualType.female:
                                    InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.People, hitObject.alive);
                                    InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.Dance, false);
                                    break;
                                case cVisualType.danceBarFemale:
                                case cVisualType.danceBarMale:
                                    InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.People, hitObject.alive);
                                    InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.Dance, true);
                                    break;
                                case cVisualType.girlFriend:
                                    InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.People, false);
                                    break;
                                    
                            }
                            // A new AI is latched only when none is held, so turning straight from
                            // one human to another keeps the first. A greeting plays when that AI
                            // is peaceful and not fleeing.
                            if(m_AIPedestrian == null)
                            {
                                m_AIStateChanged = false;
                                m_AIPedestrian = hit.transform.GetComponent<Pedestrian>();
                                if (!m_AIPedestrian.triyingToScape && m_AIPedestrian.AIState == cAIState.peace)
                                {
                                    m_AIPedestrian.PlayAudio(AudioType.PlayerNearBy);
                                }
                                
                                m_AIPedestrian.isPlayerNearBy = true;
                            }
                            m_IsInteractingWithHuman = true;
                            break;
                        case Tag.VEHICLE:
                        case Tag.VEHICLE_AREA:
                            GenericVehicle vehicle = hit.transform.GetComponent<GenericVehicle>();
                            if (vehicle != null)
                            {
                                // Helicopters and cycles hide the bomb and middle-finger buttons;
                                // cars, motorcycles, boats and blastable objects show them. The
                                // vehicle button shows for either vehicle tag, even without a
                                // GenericVehicle component.
                                switch (vehicle.controllableType)
                                {
                                    case GenericControllable.cControllableType.helicopter:
                                    case GenericControllable.cControllableType.cycle:
                                        InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.PlantTimerBomb, false);
                                        InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.ShowMiddleFinger, false);
                                        break;
                                    case GenericControllable.cControllableType.car:
                                    case GenericControllable.cControllableType.motorcycle:
                                    case GenericControllable.cControllableType.boat:
                                    case GenericControllable.cControllableType.blastableObj:
                                        InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.PlantTimerBomb, true);
                                        InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.ShowMiddleFinger, true);
                                        break;
                                }
                            }
                            InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, true);

                            if (m_AIPedestrian != null)
                            {
                                m_AIPedestrian.isPlayerNearBy = false;
                                m_AIPedestrian = null;
                            }
                            m_IsInteractingWithHuman = false;
                            break;
                        case Tag.BLAST_TRIGGER:
                            InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Blast, true);
                            if (m_AIPedestrian != null)
                            {
                                m_AIPedestrian.isPlayerNearBy = false;
                                m_AIPedestrian = null;
                            }
                            m_IsInteractingWithHuman = false;
                            break;
                        case Tag.UNTAGGED:
                            InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.None, false);
                            if (m_AIPedestrian != null)
                            {
                                m_AIPedestrian.isPlayerNearBy = false;
                                m_AIPedestrian = null;
                            }
                            m_IsInteractingWithHuman = false;
                            break;
                        case Tag.POLICE_AI:
                            InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.People, true);
                            InputManager.INPUT_MANAGER.ToggleSubInteractionButton(InteractionType.Dance, false);
                            break;
                    }
                }
                else
                {
                    InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.None, false);
                    if (m_AIPedestrian != null)
                    {
                        m_AIPedestrian.isPlayerNearBy = false;
                        m_AIPedestrian = null;
                    }
                    m_IsInteractingWithHuman = false;
                }

                
            }
        }

        /// <summary>
        /// Player only: a purchase trigger opens the gun store and hides the game UI, and building
        /// doors play the trigger sound.
        /// </summary>
        private void OnTriggerEnter(Collider collider)
        {
            if (!weAreAI && alive)
            {
                switch (collider.tag)
                {
                    case Tag.PURCHASE:
                        purchasingGun = true;
                        UIManager.Instance.ToggleScreen(ScreenType.GunStore, true);
                        UIManager.Instance.ToggleScreen(ScreenType.GameUI, false);
                        break;
                    case Tag.ENTER_BUILDING:
                    case Tag.EXIT_BUILDING:
                        PlayAudio(AudioType.TriggerEnter);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs on every physics step inside a trigger. It sets the interaction ray's reach and the
        /// area flag. On the enter or exit building button it moves the player through the
        /// building's positions. Regular buildings also count the visit and show the girlfriend,
        /// gun stores open the purchase trigger, and dance bars only show the entry screen and
        /// store the building for EnterDanceBar.
        /// </summary>
        private void OnTriggerStay(Collider collider)
        {
            if (!weAreAI && alive)
            {
                switch (collider.tag)
                {
                    case Tag.HUMAN_AREA:
                        m_InteractionRaycastDistance = 2.5f;
                        if (!m_IsInisdeInteractingArea)
                        {
                            m_IsInisdeInteractingArea = true;
                        }
                        break;
                    case Tag.VEHICLE_AREA:
                        m_InteractionRaycastDistance = 1.5f;
                        m_IsInisdeInteractingArea = true;
                        break;
                    case Tag.ENTER_BUILDING:
                        if (m_EnterExitBuilding)
                        {
                            // Door triggers must be children of an object with a Building.
                            Building enterBuilding = collider.transform.parent.GetComponent<Building>();
                            switch (enterBuilding.Type)
                            {
                                case InteractionButtonType.Building:
                                    UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);
                                    enterBuilding.ToggleBuilding(true);
                                    transform.position = enterBuilding.EnterPosition;
                                    enterBuilding.TogglePurchaseTrigger(true);
                                    PlayerPrefs.SetInt("EnteredRoofTop", PlayerPrefs.GetInt("EnteredRoofTop") + 1);
                                    PedestrianManager.PEDESTRIAN_MANAGER.girlFriend.SetActive(true);
                                    break;
                                case InteractionButtonType.GunStore:
                                    UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);
                                    enterBuilding.ToggleBuilding(true);
                                    transform.position = enterBuilding.EnterPosition;
                                    enterBuilding.TogglePurchaseTrigger(true);
                                    break;
                                case InteractionButtonType.DanceBar:
                                    UIManager.Instance.ToggleScreen(ScreenType.DanceBarEntry, true);
                                    m_DanceBar = enterBuilding;
                                    break;
                            }
                        }
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(collider.transform.parent.GetComponent<Building>().Type, true);
                        break;
                    case Tag.POLICE_AI:
                        m_InteractionRaycastDistance = 2.5f;
                        if (!m_IsInisdeInteractingArea)
                        {
                            m_IsInisdeInteractingArea = true;
                        }
                        break;
                    case Tag.EXIT_BUILDING:
                        if (m_EnterExitBuilding)
                        {
                            UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);
                            Building exitBuilding = collider.transform.parent.GetComponent<Building>();
                            transform.position = exitBuilding.ExitPosition;
                            exitBuilding.ToggleBuilding(false);
                            switch (exitBuilding.Type)
                            {
                                case InteractionButtonType.DanceBar:
                                    m_IsPlayerInsideDanceBar = false;
                                    m_IsIdle = false;
                                    m_DanceIdleTime = 0;
                                    InputManager.INPUT_MANAGER.goToDanceBarButton.SetActive(true);
                                    break;
                                case InteractionButtonType.GunStore:
                                    purchasingGun = false;
                                    break;
                                case InteractionButtonType.Building:
                                    PedestrianManager.PEDESTRIAN_MANAGER.girlFriend.SetActive(false);
                                    break;
                            }
                        }
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(collider.transform.parent.GetComponent<Building>().Type, true);
                        break;
                    case Tag.BLAST_TRIGGER:
                        m_InteractionRaycastDistance = 1.5f;
                        m_IsInisdeInteractingArea = true;
                        break;
                    // An untagged trigger turns off the interaction ray and hides every
                    // interaction button.
                    case Tag.UNTAGGED:
                        m_IsInisdeInteractingArea = false;
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, false);
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.People, false);
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Building, false);
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.GunStore, false);
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Restaurant, false);
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Blast, false);
                        break;
                }
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            if (!weAreAI && alive)
            {
                // Any exit clears the area flag first, whatever the tag.
                m_IsInisdeInteractingArea = false;
                switch (collider.tag)
                {
                    case Tag.HUMAN_AREA:
                        if (m_AIPedestrian != null)
                        {
                            m_AIPedestrian.isPlayerNearBy = false;
                            m_AIPedestrian = null;
                        }
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.People, false);
                        break;
                    case Tag.VEHICLE:
                    case Tag.VEHICLE_AREA:
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, false);
                        break;
                    case Tag.ENTER_BUILDING:
                    case Tag.EXIT_BUILDING:
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Building, false);
                        PlayAudio(AudioType.TriggerExit);
                        break;
                    case Tag.BLAST_TRIGGER:
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Blast, false);
                        break;
                    case Tag.UNTAGGED:
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, false);
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.People, false);
                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Building, false);
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the building stored by OnTriggerStay, then clears it, so a second call does nothing
        /// until a door is used again. Entering counts the visit in PlayerPrefs, reports it to
        /// analytics, and marks the player idle so UpdatePlayerDance starts counting.
        /// </summary>
        public void EnterDanceBar()
        {
            if (m_DanceBar!= null)
            {
                UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);
                m_DanceBar.ToggleBuilding(true);
                transform.position = m_DanceBar.EnterPosition;
                m_DanceBar.TogglePurchaseTrigger(true);
                m_IsPlayerInsideDanceBar = true;
                m_IsIdle = true;
                PlayerPrefs.SetInt("EnteredDanceBar", PlayerPrefs.GetInt("EnteredDanceBar") + 1);
                AnalyticsManager.Instance.OnDanceBarEntry();
                m_DanceBar = null;
            }
        }

        /// <summary>
        /// Falls back to the object tagged DANCE_BAR when no door was used, then enters.
        /// </summary>
        public void EnterDanceBarOnWatchVideo()
        {
            if (m_DanceBar == null)
            {
                m_DanceBar = GameObject.FindGameObjectWithTag(Tag.DANCE_BAR).GetComponent<Building>();
            }
            EnterDanceBar();
        }

        /// <summary>
        /// Stops the pedestrian and turns it toward the main character on the horizontal plane. The
        /// slerp factor is deltaTime × m_LookRotationSpeed, so with speed 5 at 60 frames per second
        /// each frame closes about 8 percent of the remaining angle.
        /// </summary>
        private void CheckPlayerNearBy()
        {
            if (alive)
            {
                actualAgentSpeed = 0;
                pedState = cPedState.idle;

                Vector3 lookDir = (MainManager.MAIN_MANAGER.mainCharacter.transform.position - transform.position).normalized;
                lookDir.y = 0;
                Quaternion lookRot = Quaternion.LookRotation(lookDir);

                transform.rotation = Quaternion.Slerp(transform.rotation,lookRot, Time.deltaTime * m_LookRotationSpeed);
            }
        }

        /// <summary>
        /// Starts at most one interaction per call, in the order timer bomb, middle finger, slap,
        /// dance request; the first pressed flag wins. A middle finger always plays the abuse
        /// sound, a slap only when facing a human.
        /// </summary>
        private void CheckInteraction()
        {
            if (m_IsTimerBomb)
            {
                interactionType = InteractionType.PlantTimerBomb;
                m_IsInteracting = true;
            }
            else if (m_IsShowMiddleFinger)
            {
                interactionType = InteractionType.ShowMiddleFinger;
                m_IsInteracting = true;
                PlayAudio(AudioType.Abuse);
            }
            else if (m_ActionSlap)
            {
                interactionType = InteractionType.Slap;
                m_IsInteracting = true;
                if (m_IsInteractingWithHuman)
                {
                    PlayAudio(AudioType.Abuse);
                }
            }
            else if (m_DanceRequest)
            {
                interactionType = InteractionType.Dance;
                m_IsInteracting = true;
            }
        }

        /// <summary>
        /// Heavy damage at the pedestrian's own position. For AI it is 100, which kills from full
        /// life at resistance 1 and pays cash for unarmed AI. For the player it is 1000, which
        /// costs 100 life.
        /// </summary>
        public override void DisableOnDamage()
        {
            if (weAreAI)
            {
                if (Hit(transform.position, 5.0f, 100f, true, true, false, false, "Heavy Weapon"))
                {
                }
              
            } else
            {
                if (Hit(transform.position, 5.0f, 1000, false, true, false, false, "Heavy Weapon"))
                {
                }
              
            }
           
        }

        /// <summary>
        /// Invoked by name 2 seconds after a middle-finger gesture, and acts on whichever AI is
        /// latched at that moment. Dance-bar types turn hostile; street types flip a coin between
        /// fighting (0 to 49) and fleeing (50 to 99); both are then released. A girlfriend has no
        /// case and stays latched.
        /// </summary>
        private void ChangeAIState()
        {
            if (m_AIPedestrian == null)
            {
                return;
            }
            switch (m_AIPedestrian.visualType)
            {
                case cVisualType.danceBarFemale:
                case cVisualType.danceBarMale:
                    m_AIPedestrian.AIState = cAIState.killing;
                    m_AIPedestrian = null;
                    break;
                case cVisualType.male:
                case cVisualType.female:
                    float value = Random.Range(0, 100);
                    if (value < 50)
                    {
                        // Violence
                        m_AIPedestrian.AIState = cAIState.killing;
                    }
                    else
                    {
                        m_AIPedestrian.triyingToScape = true;
                    }
                    m_AIPedestrian = null;
                    break;
            }
        }

        /// <summary>
        /// Provokes the latched AI once, while it is peaceful and not fleeing. A middle finger
        /// schedules ChangeAIState. A slap hits it for damage 1, which removes 1 life at resistance
        /// 1 and starts the same reactions as any other hit. A dance request makes the AI dance and
        /// ends the interaction at once, every time.
        /// </summary>
        private void ChangeAIReaction(InteractionType interactionType)
        {
            if (m_AIPedestrian != null)
            {
                if (m_AIPedestrian.AIState == cAIState.peace && !m_AIPedestrian.triyingToScape && !m_AIStateChanged)
                {
                    switch (interactionType)
                    {
                        case InteractionType.ShowMiddleFinger:
                            Invoke("ChangeAIState", 2.0f);
                            break;
                        case InteractionType.Slap:
                            if (m_AIPedestrian.Hit(m_AIPedestrian.transform.position, 5.0f, 1, false, false, true, false, "Slap"))
                            {
                            }
                            break;
                    }
                    m_AIStateChanged = true;
                }

                if (interactionType == InteractionType.Dance)
                {
                    m_AIPedestrian.actualAnimationName = "Dancing";
                    m_IsInteracting = false;
                    this.interactionType = InteractionType.None;
                }
                
            }
        }

        /// <summary>
        /// Casts rays down from the interaction origin. Ground within 10 units means grounded and
        /// resets the fall timer. Ground between 10 and 100 units, unless it is the ocean, means
        /// falling, and after more than 1 second of that the fall becomes a suicide. Nothing within
        /// 100 means falling without the timer, and an ocean hit leaves the flags as they were.
        /// Once suicide is set, only the falling state is kept until the ground hit in
        /// OnCollisionStay.
        /// </summary>
        private void GroundCheck()
        {
            if(!m_IsSuicide)
            {
                RaycastHit hit;
                float distanceToGroundNoFall = 10;
                if (Physics.Raycast(m_InteractionRaycast.position, -transform.up, out hit, distanceToGroundNoFall))
                {
                    m_IsGrounded = true;
                    if(m_GroundTimer > 0)
                    {
                        m_GroundTimer = 0;
                    }
                }
                else if (Physics.Raycast(m_InteractionRaycast.position, -transform.up, out hit, 100f))
                {
                    if(! hit.collider.CompareTag(Tag.OCEAN))
                    {
                        pedState = cPedState.falling;
                        m_IsGrounded = false;
                        if (m_GroundTimer > 1)
                        {
                            m_IsSuicide = true;
                            m_GroundTimer = 0;
                        }
                        else
                        {
                            m_GroundTimer += Time.deltaTime;
                        }
                    }
                }
                else
                {
                    pedState = cPedState.falling;
                    m_IsGrounded = false;
                }
            } else if(m_IsSuicide)
            {
                pedState = cPedState.falling;
            }
        }

        /// <summary>
        /// Shooting AI only, each frame. In killing within 25 units it plays rifle idle and turns
        /// to the player. Unless reacting to a hit or the player is dead, it also marks attacking
        /// and fires when the cooldown allows and it has a weapon. Beyond 25 units it stops
        /// attacking. In peace it only idles.
        /// </summary>
        private void CheckToShootPlayer()
        {
            if (alive)
            {
                switch (AIState)
                {
                    case cAIState.killing:

                        float distanceFromPlayer = Vector3.Distance(transform.position, MainManager.MAIN_MANAGER.mainCharacter.transform.position);
                        if (distanceFromPlayer < 25)
                        {
                            actualAnimationName = "Rifle_Idle";
                            CheckPlayerNearBy();
                            if (!receivingShoot && MainManager.MAIN_MANAGER.mainCharacter.GetAlive())
                            {
                                attacking = true;

                                // Otherwise we will shoot him
                                if (weaponAttackTimer <= 0 && weaponList.Count > 0)
                                {
                                    weaponAttackTimer = CurrentWeapon.timeBetweenShoots;
                                    WeaponManager.WEAPON_MANAGER.ShootNewPhyBullet(weAreAI, this, CurrentWeapon, "AI Shoot");
                                }
                            }
                                
                        }
                        else
                        {
                            attacking = false;
                            actualAnimationName = "vincent@idlenormal";
                        }

                        break;

                    case cAIState.peace:
                        actualAnimationName = "vincent@idlenormal";
                        break;
                }
            }
        }

        /// <summary>
        /// Player death sequence: hide the game UI, show the wasted screen after waitTime, then
        /// after another waitTime swap it for the med-pack offer. Hit passes 3, so these happen at
        /// 3 and 6 seconds.
        /// </summary>
        private IEnumerator WaitShowWastedScreen(float waitTime)
        {
            UIManager.Instance.ToggleScreen(ScreenType.GameUI, false);

            yield return new WaitForSeconds(waitTime);

            InputManager.INPUT_MANAGER.Wasted();
            yield return new WaitForSeconds(waitTime);
            UIManager.Instance.ToggleScreen(ScreenType.BuyMedPack, true);
            UIManager.Instance.ToggleScreen(ScreenType.Wasted, false);
        }

        /// <summary>
        /// An AI is resurrected where it lies and faces its stored rotation. The player is moved to
        /// the hospital spawn point and gets the same resets as Resurrect without the agent
        /// teleport, plus UI, health, crime and main-character resets. The hit objects are put back
        /// on their bones, and the bat is shown unless armed.
        /// </summary>
        public void Respawn()
        {
            if (weAreAI)
            {
                Resurrect(transform.position);
                transform.rotation = m_OriginalRotation;
            } else
            {
                
                MainManager.MAIN_MANAGER.lastRealVehicle = null;

                transform.position = MainManager.MAIN_MANAGER.HospitalSpawnPoint.position;
                transform.rotation = MainManager.MAIN_MANAGER.HospitalSpawnPoint.rotation;
                InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.None, false);
                m_IsPlayerInsideDanceBar = false;

                InsideCar = false;
                m_IdleInCar = false;
                m_IsIdle = true;
                m_DanceIdleTime = 0;

                // Re-activating the mini-map
                UIManager.Instance.ToggleScreen(ScreenType.MiniMap, true);

                MainManager.MAIN_MANAGER.SetMainCharToPlayer();

                Spine2.localRotation = Spine2OriginalRotation;
                Spine1.localRotation = Spine1OriginalRotation;

                // Enabled here, but Update turns the agent off again for the player on its next
                // run.
                mainAgent.enabled = true;
                BasicFunctions.DesactivateChildsRigidBody(transform);
                mainRigidBody.isKinematic = weAreAI;
                mainCollider.enabled = true;
                mainAnimator.enabled = true;
                pedState = cPedState.idle;
                AIState = cAIState.peace;

                // Variables
                triyingToScape = false;
                alive = true;
                life = 100;
                MainManager.MAIN_MANAGER.mainHealth.getLifeFull();
                MainManager.MAIN_MANAGER.mainHealth.alive = true;
                 MainManager.MAIN_MANAGER.crimeRate.ResetCrime();

                ManualWeaponMain.transform.localPosition = Vector3.zero;
                ManualWeaponMain.transform.localRotation = Quaternion.identity;
                ManualWeaponSecondary.transform.localPosition = Vector3.zero;
                ManualWeaponSecondary.transform.localRotation = Quaternion.identity;
                m_ManualRightLeg.transform.localPosition = Vector3.zero;
                m_ManualRightLeg.transform.localRotation = Quaternion.identity;
                if (weaponState == cWeaponState.armed)
                {
                    m_BaseBallBat.SetActive(false);
                } else
                {
                    m_BaseBallBat.SetActive(true);
                }
            }
         
        }

        /// <summary>
        /// Silent once the pedestrian is dead or has no PedestrianSound, which is why Hit plays the
        /// player's death sound before clearing alive.
        /// </summary>
        public void PlayAudio(AudioType audioType)
        {
            if (alive && m_PedestrianSound)
            {
                m_PedestrianSound.PlayAudio(audioType);
            }
        }

        /// <summary>
        /// Inside the dance bar, the player dances after 5 seconds idle, unarmed and flagged idle;
        /// at 60 frames per second that is about 300 frames of standing still. Any non-idle frame
        /// resets the timer, and a dancing player stays dancing.
        /// </summary>
        private void UpdatePlayerDance()
        {
            if(pedState == cPedState.idle && weaponState == cWeaponState.notArmed && m_IsIdle)
            {
                if (m_DanceIdleTime >= 5)
                {
                    pedState = cPedState.dancing;
                }
                else
                {
                    m_DanceIdleTime += Time.deltaTime;
                    pedState = cPedState.idle;
                }
            } else if(!m_IsIdle)
            {
                pedState = cPedState.idle;
                m_DanceIdleTime = 0;
            } else
            {
                if (pedState != cPedState.dancing)
                {
                    pedState = cPedState.idle;
                }
                 
                m_DanceIdleTime = 0;
            }
        }

        /// <summary>
        /// Update path for dance-bar and girlfriend pedestrians, with no NavMesh movement. A dancer
        /// stays peaceful and turns back to its stored rotation until the player faces it, then
        /// stops and idles. An idle one faced by the player turns to him and, if hostile, keeps
        /// attacking with the right hand and leg colliders on. When the player looks away, it picks
        /// dance 0 or 1 and dances again with those colliders off.
        /// </summary>
        private void UpdateDanceBar()
        {
            if (alive)
            {
                CheckActions();
                CrossFadeAnimation();
                switch (pedState)
                {
                    case cPedState.dancing:
                        if (isPlayerNearBy)
                        {
                            pedState = cPedState.idle;
                            actualAnimationName = "vincent@idlenormal";
                        }
                        else
                        {
                            actionAttack1 = false;
                            AIState = cAIState.peace;
                            transform.rotation = Quaternion.Slerp(transform.rotation, m_OriginalRotation, Time.deltaTime * m_LookRotationSpeed);
                        }
                        break;
                    case cPedState.idle:
                        if (isPlayerNearBy)
                        {
                            CheckPlayerNearBy();
                            if (AIState == cAIState.killing) 
                            {
                                actionAttack1 = true;
                                attacking = true;
                                UpdateAttack();
                                ManualWeaponSecondary.GetComponent<Collider>().enabled = true;
                                m_ManualRightLeg.GetComponent<Collider>().enabled = true;
                            }
                        }
                        else
                        {
                            int random = Random.Range(0, 2);
                            mainAnimator.SetFloat("RandomDance", random);
                            pedState = cPedState.dancing;
                            actualAnimationName = "Dancing";
                            AIState = cAIState.peace;
                            ManualWeaponSecondary.GetComponent<Collider>().enabled = false;
                            m_ManualRightLeg.GetComponent<Collider>().enabled = false;
                        }
                        break;
                }
                
            }
        }

        public void UpdateSensitivity()
        {
            // The stored sensitivity is halved for the mouse look, so 2 becomes 1.
            smoothMouseLook.sensitivity = PlayerPrefs.GetFloat("Sensitivity") / 2;
        }

        /// <summary>
        /// Detaches from any parent and turns on child rigidbodies, then applies DisableOnDamage's
        /// heavy damage, which kills from full life.
        /// </summary>
        public void DieForcefully()
        {

            transform.parent = null;
            Debug.Log("DieForceFully");
            // Not living anymore
            BasicFunctions.ActivateChildsRigidBody(transform);
            DisableOnDamage();
        }

        /// <summary>
        /// Needs a non-empty weaponList with actualWeaponIndex inside it. Update reads it whenever
        /// the pedestrian is armed, not only when firing.
        /// </summary>
        public GenericWeapon CurrentWeapon
        {
            get
            {
                return weaponList[actualWeaponIndex];
            }
        }
        #endregion

        #region Common Functions
        public bool IsSuicide
    {
        get
        {
            return m_IsSuicide;
        }
    }

    /// <summary>
    /// Setting false also clears InsideCar, so Update cannot turn a pending InsideCar back into
    /// idling in the car.
    /// </summary>
    public bool IdleInCar
        {
            get
            {
                return m_IdleInCar;
            }

            set
            {
                m_IdleInCar = value;
                if (!value)
                {
                    InsideCar = false;
                }
            }
        }
        #endregion
    }
}
