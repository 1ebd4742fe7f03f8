/*
 * Tracks which controllable the player is driving, either the pedestrian or a vehicle, and moves
 * control between them through two frame-by-frame state machines. Update reads the enter/exit
 * button once per frame and, depending on the current character's controllableType, advances the
 * entering machine (on foot), the leaving machine (in a vehicle) or a direct bicycle exit. The two
 * machines share mainCharacter, lastRealVehicle and MainPedestrian, and each one resets the
 * other's state whenever it runs. Start must find scene objects named "MainPedestrian" and
 * "RaceCamera" before the first Update, which dereferences both.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{
    public class MainManager : MonoBehaviour
    {
        /// <summary>
        /// Singleton reference assigned in Awake and read by other managers; if several instances
        /// exist, the last one to wake wins.
        /// </summary>
        public static MainManager MAIN_MANAGER = null;

        /// <summary>
        /// Currently controlled object; its controllableType decides which branch Update runs, and
        /// the race camera targets it every frame.
        /// </summary>
        public GenericControllable mainCharacter;
        public Health mainHealth;
        public WeaponM weaponM;
        public SoundManagerA soundManager;
        public CrimeRate crimeRate;

        /// <summary>
        /// Cached in Start and handed back to mainCharacter whenever the player leaves a vehicle or
        /// bicycle.
        /// </summary>
        GenericControllable MainPedestrian;

        RaceCamera RaceCamera;

        /// <summary>
        /// True only on the frame the button goes down, because Update clears it before polling.
        /// </summary>
        bool actionEnterOrExitVehicle = false;

        /// <summary>
        /// Advanced only by UpdateWalking; UpdateInsideAVehicle puts it back to
        /// positionateCorrectVehicle, so every entry starts from the first step.
        /// </summary>
        enum EnteringVehicleState
        {
            positionateCorrectVehicle = 0,
            positionatePlayer = 1,
            openDoor = 2,
            enterTheCar = 3,
            closeDoor = 4,
            allDone = 5,
        }
        EnteringVehicleState enteringVehicleState = EnteringVehicleState.positionateCorrectVehicle;

        /// <summary>
        /// Advanced only by UpdateInsideAVehicle; UpdateWalking puts it back to catchingAction, so
        /// every exit starts by waiting for input.
        /// </summary>
        enum LeavingVehicleState
        {
            catchingAction = 0,
            openDoor = 1,
            leaveTheCar = 2,
            closeDoor = 3,
            positionatePlayer = 4,
            allDone = 5,
        }
        LeavingVehicleState leavingVehicleState = LeavingVehicleState.catchingAction;

        /// <summary>
        /// Vehicle being entered, driven or left; when the player enters an impostor, this is
        /// swapped for the real traffic vehicle.
        /// </summary>
        public GenericVehicle lastRealVehicle;

        /// <summary>
        /// Set when a bicycle is mounted in UpdateWalking and cleared in ExitBicycle.
        /// </summary>
        BicycleCode m_CurrentBicycle;

        [SerializeField]
        Transform m_HospitalSpawnPoint;

        [Header("Buildings")]
        public GameObject danceBar;

        [HideInInspector]
        public bool vibrationOnOff = true;

        private void Awake()
        {
            MAIN_MANAGER = this;

            // PlayerPrefs.GetFloat returns 0 for a missing key, so on first run the sensitivity is
            // stored as 1.
            if (PlayerPrefs.GetFloat("Sensitivity") == 0)
            {
                PlayerPrefs.SetFloat("Sensitivity", 1);
            }

            Time.timeScale = 1;
            // -1 equals SleepTimeout.NeverSleep and keeps the device screen on.
            Screen.sleepTimeout = -1; //SleepTimeout.NeverSleep;
        }

        // Use this for initialization
        void Start()
        {
            // Makes sure the saved parameters exist before AddNewCash writes to them.
            ConfigSaver.LoadIfNotExists();

            // GameObject.Find returns null when no object has this name, and GetComponent then
            // throws, so the scene must contain it.
            MainPedestrian = GameObject.Find("MainPedestrian").GetComponent<GenericControllable>();

            RaceCamera = GameObject.Find("RaceCamera").GetComponent<RaceCamera>();

            // Play starts on foot, so the first Update runs UpdateWalking.
            mainCharacter = MainPedestrian; //at start
        }

        /// <summary>
        /// Hands control straight to v with no door animation; the next Update sees a vehicle type
        /// and runs UpdateInsideAVehicle, which resets the entering state.
        /// </summary>
        public void ForceVehicle(GenericVehicle v){
			mainCharacter = v;
			lastRealVehicle = v;
		}

        /// <summary>
        /// Adds prize to the persisted total and saves at once; a negative prize lowers the total.
        /// </summary>
        public void AddNewCash(int prize)
        {
            ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += prize;
            ConfigSaver.CONFIG_SAVER.SaveConfig();
        }

        /// <summary>
        /// True when the current character allows leaving and is either a vehicle, or a pedestrian
        /// with a VehicleManager that reports a nearby vehicle; a pedestrian with no vehicle nearby
        /// gets false.
        /// </summary>
        public bool GetEnterOrExitVehicleButtonPosible()
        {
            if (mainCharacter.WeCanLeaveIt())
            {
                if (mainCharacter.controllableType == GenericControllable.cControllableType.pedestrian)
                {
                    if (VehicleManager.VEHICLE_MANAGER && VehicleManager.VEHICLE_MANAGER.GetVehicleNearMainPedestrian()) //there are vehicles
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Leaving state machine, run each frame while a vehicle type is controlled. It either
        /// exits at once (teleport and deactivate the vehicle) or steps through openDoor,
        /// leaveTheCar, closeDoor and positionatePlayer, waiting on animation flags between steps.
        /// </summary>
        void UpdateInsideAVehicle()
        {
            enteringVehicleState = EnteringVehicleState.positionateCorrectVehicle;

            switch (leavingVehicleState)
            {
                case LeavingVehicleState.catchingAction:

                    // A swimming vehicle forces the exit without any button press.
                    if (actionEnterOrExitVehicle || lastRealVehicle.Swimming)
                    {
                        lastRealVehicle = mainCharacter.GetComponent<GenericVehicle>();

                        // Keeps only yaw so the player leaves an upright vehicle; for example, a
                        // pitch of 10 and yaw of 90 become (0, 90, 0).
                        mainCharacter.transform.rotation = Quaternion.Euler(0, mainCharacter.transform.eulerAngles.y, 0);

                        // Marks the impostor as replaced, zeroes both near counters and drops the
                        // link, so the pair no longer refer to each other.
                        if (lastRealVehicle.ReplacedImpostor != null) //tenemos un impostor asociado, actualizarlo al estado del real
                        {
                            lastRealVehicle.ReplacedImpostor.ReplacedByReal = true;

                            lastRealVehicle.MainPedestrianNearCounter = 0;
                            lastRealVehicle.ReplacedImpostor.MainPedestrianNearCounter = 0;
                            lastRealVehicle.ReplacedImpostor = null;
                        }

                        //Check if we have to play special animation of entering or leaving the car
                        if (MainDefines.ENTERING_CAR_ANIMATIONS && (!lastRealVehicle.Swimming) && lastRealVehicle.GetHasDoors() && (lastRealVehicle.WeCanLeaveIt()))
                        {
                            Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = true;
                            lastRealVehicle.EnableSpecialCamera = true;

                            leavingVehicleState = LeavingVehicleState.openDoor;
                        }
                        else
                        {
                            // Instant exit: the pedestrian is placed at the vehicle's leaving
                            // position, freed from its parent and given control, and the vehicle
                            // object is deactivated.
                            Pedestrian.MAIN_PEDESTRIAN.LeavingTheCar = true;

                            MainPedestrian.transform.position = mainCharacter.GetBasicLeavingPosition();
                            lastRealVehicle.isPlayerSitting = false;
                            MainPedestrian.transform.SetParent(null);
                            mainCharacter = MainPedestrian;
                            // Undoes the FPS camera parenting that Update applies to vehicles.
                            RaceCamera.transform.parent = null;
                            lastRealVehicle.gameObject.SetActive(false);
                        }

                    }
                    break;

                case LeavingVehicleState.openDoor:

                    // Checked every frame until the pedestrian's OpenCarDoor flag is clear and the
                    // vehicle's OpenCarDoor call returns true.
                    if (!Pedestrian.MAIN_PEDESTRIAN.OpenCarDoor && lastRealVehicle.OpenCarDoor())
                    {
                        Pedestrian.MAIN_PEDESTRIAN.LeavingTheCar = true;

                        // Starts the walk-out from the seat transform and unparents the pedestrian
                        // so it can move independently of the vehicle.
                        Pedestrian.MAIN_PEDESTRIAN.transform.position = lastRealVehicle.GetPlayerTransformToSitInsideTheCar().position;
                        Pedestrian.MAIN_PEDESTRIAN.transform.rotation = lastRealVehicle.GetPlayerTransformToSitInsideTheCar().rotation;
                        lastRealVehicle.isPlayerSitting = false;
                        MainPedestrian.transform.SetParent(null);

                        lastRealVehicle.musicAudioSource.Stop();
                        lastRealVehicle.openDoorAudioSource.Play();

                        leavingVehicleState = LeavingVehicleState.leaveTheCar;
                    }
                    break;

                case LeavingVehicleState.leaveTheCar:
                    Vector3 dest = Pedestrian.MAIN_PEDESTRIAN.transform.position;

                    // Fallback exit point 2.5 units to the vehicle's left and 0.5 below its
                    // origin, used when the vehicle has no leave transform.
                    Vector3 end = lastRealVehicle.transform.position - 2.5f * lastRealVehicle.transform.right - 0.5f * Vector3.up;

                    if (lastRealVehicle.GetPlayerTransformToLeaveTheCar())
                    {
                        end = lastRealVehicle.GetPlayerTransformToLeaveTheCar().position;
                    }

                    // Each frame covers a 2·deltaTime fraction of the remaining gap; at 60 fps
                    // that is about 3.3%, so the pedestrian eases out and never exactly arrives.
                    dest = Vector3.Lerp(dest, end, 2f * Time.deltaTime);

                    Pedestrian.MAIN_PEDESTRIAN.transform.position = dest;

                    //Arrive
                    if (!Pedestrian.MAIN_PEDESTRIAN.LeavingTheCar)
                    {
                        leavingVehicleState = LeavingVehicleState.closeDoor;
                    }
                    break;

                case LeavingVehicleState.closeDoor:

                    // Polled each frame until the vehicle reports that its door is closed.
                    if (lastRealVehicle.CloseCarDoor())
                    {
                        lastRealVehicle.closeDoorAudioSource.Play();

                        leavingVehicleState = LeavingVehicleState.positionatePlayer;
                    }

                    break;

                // Restores the normal cameras and gives control back to the pedestrian; the next
                // Update then runs UpdateWalking.
                case LeavingVehicleState.positionatePlayer:
                    Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = false;

                    lastRealVehicle.EnableSpecialCamera = false;

                    lastRealVehicle = null;
                    mainCharacter = MainPedestrian;
                    leavingVehicleState = LeavingVehicleState.allDone;
                    break;

                case LeavingVehicleState.allDone:
                    Pedestrian.MAIN_PEDESTRIAN.IdleInCar = false;
                    break;
            }
        }

        /// <summary>
        /// Entering state machine, run each frame while on foot. On a button press it picks the
        /// nearest vehicle, swaps an impostor for its real vehicle, then either takes control at
        /// once or animates door, entry and door close before handing over control.
        /// </summary>
        void UpdateWalking()
        {
            leavingVehicleState = LeavingVehicleState.catchingAction;

            switch (enteringVehicleState)
            {
                case EnteringVehicleState.positionateCorrectVehicle:
                    if (actionEnterOrExitVehicle)
                    {
                        // VEHICLE_MANAGER is non-null here because Update only calls this when it
                        // exists.
                        GenericVehicle vehicle = VehicleManager.VEHICLE_MANAGER.GetVehicleNearMainPedestrian();

                        if (vehicle)
                        {
                            lastRealVehicle = vehicle;

                            // An impostor is replaced by the pooled real vehicle at the same
                            // position and rotation, with the same driver index; the impostor is
                            // hidden and a driver is spawned in the real one.
                            if (vehicle.Impostor)
                            {
                                GenericVehicle replacedVehicle = vehicle;

                                replacedVehicle.ReplacedByReal = true;

                                // Selects which real traffic vehicle VehicleManager returns for
                                // this impostor.
                                int index = vehicle.GetComponent<VehicleImpostor>().realTrafficVehicleIndex;
                                VehicleImpostor impostor = vehicle.GetComponent<VehicleImpostor>();

                                lastRealVehicle = VehicleManager.VEHICLE_MANAGER.GetRealRealVehicleByIndex(index).GetComponent<GenericVehicle>();
                                lastRealVehicle.ReplacedImpostor = replacedVehicle;

                                lastRealVehicle.transform.position = vehicle.transform.position;
                                lastRealVehicle.transform.rotation = vehicle.transform.rotation;
                                lastRealVehicle.GetComponent<AIDriver>().driverIndex = replacedVehicle.GetComponent<AIDriver>().driverIndex;

                                replacedVehicle.gameObject.SetActive(false);
                                lastRealVehicle.gameObject.SetActive(true);
                                lastRealVehicle.GetComponent<AIDriver>().SpawnDriver();
                                lastRealVehicle.GetBasics();
                                Pedestrian.MAIN_PEDESTRIAN.PlayAudio(AudioType.StealingCar);

                                //For missions
                                if(impostor.timerBomb != null)
								{
                                    impostor.timerBomb.transform.SetParent(lastRealVehicle.transform);
                                    impostor.timerBomb.BlastNow();
                                    impostor.timerBomb = null;
                                }
                            }

                            // The Impostor and helicopter checks use the originally found vehicle,
                            // while the door and leave checks use the real one.
                            if (MainDefines.ENTERING_CAR_ANIMATIONS && lastRealVehicle.GetHasDoors() && ((lastRealVehicle.WeCanLeaveIt() || vehicle.Impostor || vehicle.controllableType == GenericControllable.cControllableType.helicopter)))
                            {
                                Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = true;

                                lastRealVehicle.EnableSpecialCamera = true;

                                enteringVehicleState = EnteringVehicleState.positionatePlayer;
                            }
                            else
                            {
                                // Instant entry: control switches right away and
                                // enteringVehicleState stays at its first step, except for
                                // bicycles, which go to allDone.
                                mainCharacter = lastRealVehicle;

                                switch (lastRealVehicle.controllableType)
                                {
                                    // The pedestrian is parented to the bike and deactivated, and
                                    // the bike's rider model is shown; from then on Update only
                                    // checks the exit button.
                                    case GenericControllable.cControllableType.cycle:
                                        enteringVehicleState = EnteringVehicleState.allDone;
                                        UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);

                                       
                                        m_CurrentBicycle = lastRealVehicle.GetComponent<BicycleCode>();
                                        Pedestrian.MAIN_PEDESTRIAN.transform.SetParent(m_CurrentBicycle.transform);
                                        Pedestrian.MAIN_PEDESTRIAN.gameObject.SetActive(false);

                                        m_CurrentBicycle.isPlayerRiding = true;
                                        m_CurrentBicycle.currentCycleRider.SetActive(true);

                                        // The Vehicle interaction button is turned off and then on
                                        // again in the same frame.
                                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, false);
                                        InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, true);


                                        //Analitycs
                                        PlayerPrefs.SetInt("CycleRide", PlayerPrefs.GetInt("CycleRide") + 1);
                                        break;
                                    case GenericControllable.cControllableType.car:
                                        PlayerPrefs.SetInt("CarSteel", PlayerPrefs.GetInt("CarSteel") + 1);
                                        break;
                                    case GenericControllable.cControllableType.helicopter:
                                        PlayerPrefs.SetInt("FlyCopter", PlayerPrefs.GetInt("FlyCopter") + 1);
                                        break;
                                }
                            }
                        }
                    }
                    break;
                // Snaps the pedestrian to the door transform and starts its door-opening flag;
                // this step always advances on the next frame.
                case EnteringVehicleState.positionatePlayer:

                    Pedestrian.MAIN_PEDESTRIAN.transform.position = lastRealVehicle.GetPlayerTransformToOpenDoor().position;
                    Pedestrian.MAIN_PEDESTRIAN.transform.rotation = lastRealVehicle.GetPlayerTransformToOpenDoor().rotation;

                    Pedestrian.MAIN_PEDESTRIAN.OpenCarDoor = true;

                    enteringVehicleState = EnteringVehicleState.openDoor;
                    break;

                case EnteringVehicleState.openDoor:
                    // Waits until the pedestrian clears the OpenCarDoor flag set in the previous
                    // step and the vehicle's door call returns true.
                    if (!Pedestrian.MAIN_PEDESTRIAN.OpenCarDoor && lastRealVehicle.OpenCarDoor())
                    {
                        // Only cars have their AI driver removed when the door opens.
                        if(lastRealVehicle.controllableType == GenericControllable.cControllableType.car)
                        {
                            lastRealVehicle.GetComponent<AIDriver>().RemoveDriver(); //Quitamos al conductor cuando abrimos la puerta                        

                        }

                        Pedestrian.MAIN_PEDESTRIAN.EnteringTheCar = true;

                        enteringVehicleState = EnteringVehicleState.enterTheCar;

                        lastRealVehicle.openDoorAudioSource.Play();

                        crimeRate.DelayShoot();

                        
                    }
                    break;

                case EnteringVehicleState.enterTheCar:
                    Vector3 dest = Pedestrian.MAIN_PEDESTRIAN.transform.position;

                    // Same easing as when leaving, but toward the seat: 2·deltaTime of the
                    // remaining gap per frame.
                    dest = Vector3.Lerp(dest, lastRealVehicle.GetPlayerTransformToSitInsideTheCar().position, 2f * Time.deltaTime);

                    Pedestrian.MAIN_PEDESTRIAN.transform.position = dest;

                    //Arrive
                    if (!Pedestrian.MAIN_PEDESTRIAN.EnteringTheCar)
                    {
                        enteringVehicleState = EnteringVehicleState.closeDoor;
                        lastRealVehicle.isPlayerSitting = true;
                        // Parenting to the seat with a zero local position keeps the pedestrian
                        // riding with the vehicle.
                        MainPedestrian.transform.SetParent(lastRealVehicle.GetPlayerTransformToSitInsideTheCar());
                        MainPedestrian.transform.localPosition = Vector3.zero;
                    }
                    break;

                case EnteringVehicleState.closeDoor:

                    // On the animated path, control reaches the vehicle only here, so Update keeps
                    // running UpdateWalking until the door is closed.
                    if (lastRealVehicle.CloseCarDoor())
                    {
                        Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = false;

                        lastRealVehicle.EnableSpecialCamera = false;

                        mainCharacter = lastRealVehicle;

                        lastRealVehicle.closeDoorAudioSource.Play();
                        lastRealVehicle.PlayRandomMusic();
						lastRealVehicle.bulletHitCount = 0;

                        enteringVehicleState = EnteringVehicleState.allDone;

                        crimeRate.DelayShoot();

                        UIManager.Instance.carhealth.RemoveParent();

                    }
                    break;

                // Stays here until UpdateInsideAVehicle or ExitBicycle resets the state.
                case EnteringVehicleState.allDone:
                    break;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (VehicleManager.VEHICLE_MANAGER)
            {
                // Cleared every frame so a press triggers exactly one step.
                actionEnterOrExitVehicle = false;

                if (CrossPlatformInputManager.GetButtonDown("EnterOrExitVehicle"))
                {
                    actionEnterOrExitVehicle = true;
                }

                // Types not listed here get no enter or exit handling.
                switch (mainCharacter.controllableType)
                {
                    case GenericControllable.cControllableType.car:
                    case GenericControllable.cControllableType.motorcycle:
                    case GenericControllable.cControllableType.plane:
                    case GenericControllable.cControllableType.helicopter:
                    case GenericControllable.cControllableType.boat:
                    case GenericControllable.cControllableType.animal:

                        UpdateInsideAVehicle();

                        break;
                    case GenericControllable.cControllableType.pedestrian:

                        UpdateWalking();

                        break;
                    case GenericControllable.cControllableType.cycle:
                        if (actionEnterOrExitVehicle)
                        {
                            ExitBicycle();
                        }
                        break;
                }

                // The camera target is refreshed every frame, so it follows any change of
                // mainCharacter made above.
                RaceCamera.target = MAIN_MANAGER.mainCharacter.GetMainFocus();

                if (MainDefines.FPS_CAMERA)
                {
                    if (MAIN_MANAGER.mainCharacter.controllableType != GenericControllable.cControllableType.pedestrian)
                    {
                        // Parents the race camera to the vehicle's frontal transform each frame;
                        // the instant exit path unparents it again.
                        RaceCamera.transform.parent = MAIN_MANAGER.mainCharacter.FrontalCameraTransform;
                    }
                }
            }
        }

        /// <summary>
        /// Only swaps the reference; neither state machine is reset.
        /// </summary>
        public void SetMainCharToPlayer()
        {
            mainCharacter = MainPedestrian;
        }

        /// <summary>
        /// Expects m_CurrentBicycle to have been set when the bike was mounted in UpdateWalking. It
        /// levels the bike to its yaw, puts the pedestrian back at pedExit, stops the bike and
        /// resets the entering state so the next press can start a new entry.
        /// </summary>
        public void ExitBicycle()
        {
            UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);

            SetMainCharToPlayer();
            m_CurrentBicycle.transform.localEulerAngles =
                new Vector3(0f, m_CurrentBicycle.transform.localEulerAngles.y, 0f);

            Pedestrian.MAIN_PEDESTRIAN.transform.SetParent(null);
            Pedestrian.MAIN_PEDESTRIAN.transform.position = m_CurrentBicycle.pedExit.position;
            Pedestrian.MAIN_PEDESTRIAN.gameObject.SetActive(true);

            m_CurrentBicycle.currentCycleRider.SetActive(false);
            m_CurrentBicycle.bikeSpeed = 0f;
            m_CurrentBicycle.isPlayerRiding = false;

            m_CurrentBicycle = null;
            lastRealVehicle = null;
            enteringVehicleState = EnteringVehicleState.positionateCorrectVehicle;
        }


        public Transform HospitalSpawnPoint
        {
            get { return m_HospitalSpawnPoint; }
        }
    }
}
