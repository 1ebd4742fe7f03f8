/*
 * Central game UI controller, reached through a lazily found singleton. It switches named screens
 * on and off, shows the stamina bar, the crime level, the weapon ammo count and the
 * city-destruction percentage. It also plays the cash-received pop-up. RecieveCash is the main
 * cash entry point: it may open the rate-us prompt, forwards the amount to the crime rate and the
 * main manager, and animates the pop-up. CashSuccesfullyRecieved hides the pop-up again and plays
 * the money sound.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;
using ConfigSaver = ZENVOVIK.ConfigSaver;

public class UIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_GameUI, m_FadeBG, m_WastedBG,  m_MedPack,  m_MiniMap,  m_InApp, m_PurchaseSuccess, m_DanceBarEntry,m_RateUs;   

    [SerializeField]
    private GunStore m_GunStore;

    [SerializeField]
    private Text m_WeaponCount, m_CityDistructionPer;

   public GameObject hintButton;
    /// <summary>
    /// totalBuilding is recounted in Start, so its initial 100 only matters if a building is
    /// destroyed before Start runs.
    /// </summary>
    private float destroyedBuilding = 0, totalBuilding = 100;


    [SerializeField]
    private BloodController m_BloodController;

    [SerializeField]
    private MissionUI m_MissionUI;

    [SerializeField]
    private RectTransform m_CashRecieved;

    [SerializeField]
    private Text m_CashRecievedAmount;

    [SerializeField]
    private EasyTween m_CashRecievedTween;

    [SerializeField]
    private CrimeRate crimeRate;

    public CarHealth carhealth;

    [SerializeField]
    private Slider staminaBar;


    private static UIManager m_Instance;

    public static UIManager Instance
    {
        get
        {
            // Searches the scene on first access and caches the result. Later calls are cheap
            // until the cached object is destroyed.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<UIManager>();
            }
            return m_Instance;
        }
    }

    GameObject[] gos;

    [SerializeField]
    private Transform crimeBar;

    void Start()
    {

        // Only objects tagged for destruction that also carry a Shake component count toward the
        // city total.
        gos = GameObject.FindGameObjectsWithTag(Tag.BUILDING_DESTROY);
        totalBuilding = 0;

        for (int i = 0; i < gos.Length; i++)
        {
            if (gos[i].GetComponent<Shake>())
            {
                totalBuilding++;

            }

        }

    }

    public void RateUs()
    {
        PlayerPrefs.SetInt("RateUs", 1);
        m_RateUs.SetActive(true);
    }



    public void BuildingDistructionStatus()
    {
        destroyedBuilding++;
        // The percentage is truncated, not rounded: 3 of 12 gives 25, and 1 of 3 gives 33.
        m_CityDistructionPer.text = (int)((destroyedBuilding / totalBuilding) * 100) + " % CITY DESTROYED";
    }

    public void ShowStamina(float currentStamina = 0)
    {
        staminaBar.value = currentStamina;
    }



    //Show crime rate controller

    public void ShowCrime(int currentCrime = 0)
    {
        for (int i = 0; i < crimeBar.childCount; i++)
        {
            // Lights the first currentCrime children of the bar. With 5 children and a crime of 3,
            // children 0 to 2 are shown and 3 to 4 are hidden.
            crimeBar.GetChild(i).gameObject.SetActive(currentCrime > i ? true : false);
        }


    }

    public void updateWeaponCount(int weaponType = 0)
    {
        // 0 clears the count, 1 shows the bazooka stock and 2 shows the grenade stock from
        // PlayerPrefs. Any other value only logs a message.
        if (weaponType == 0)
        {
            m_WeaponCount.text = string.Empty;

        }
        else if (weaponType == 1)
        {

            m_WeaponCount.text = PlayerPrefs.GetInt("bazooka").ToString();
        }
        else if (weaponType == 2)
        {
            m_WeaponCount.text = PlayerPrefs.GetInt("grenade").ToString();
        }
        else
        {
            Debug.Log("No Match Found");
        }
    }

    /// <summary>
    /// ScreenType.None and any type without a case do nothing. The gun store, med pack, in-app and
    /// purchase-success screens also play the pop-up sound when opened.
    /// </summary>
    public void ToggleScreen(ScreenType screenType, bool toggle)
    {
        switch (screenType)
        {

            case ScreenType.MiniMap:
                m_MiniMap.SetActive(toggle);
                break;

            case ScreenType.GameUI:
                m_GameUI.SetActive(toggle);
                break;

            case ScreenType.GunStore:
                m_GunStore.gameObject.SetActive(toggle);

                if (toggle)
                {
                    SoundManager.Instance.PlayPopUpAudio();
                }
                break;

            case ScreenType.DanceBarEntry:
                m_DanceBarEntry.SetActive(toggle);
                break;

            case ScreenType.Wasted:
                m_WastedBG.SetActive(toggle);
                break;

            case ScreenType.FadeBG:
                m_FadeBG.SetActive(toggle);
                break;

            case ScreenType.BuyMedPack:
                m_MedPack.SetActive(toggle);
                if (toggle)
                {
                    SoundManager.Instance.PlayPopUpAudio();
                }
                break;

            case ScreenType.InApp:
                m_InApp.SetActive(toggle);
                if (toggle)
                {
                    SoundManager.Instance.PlayPopUpAudio();
                }
                break;

            case ScreenType.PurchaseSuccess:
                m_PurchaseSuccess.SetActive(toggle);
                if (toggle)
                {
                    // The med pack object must carry a MedPack component, because CheckCash is
                    // called on it even while that screen is hidden.
                    m_MedPack.GetComponent<MedPack>().CheckCash();

                    SoundManager.Instance.PlayPopUpAudio();
                }
                break;

            case ScreenType.None:
                break;
        }
    }

    public void UpdateCash()
    {
        // Writes the total balance into the same text field the cash-received pop-up uses for the
        // amount received.
        m_CashRecievedAmount.text = "$\t" + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
    }

    public void RecieveCash(int amount)
    {

        // The balance is checked before the new amount is added below. Above 10000 the prompt
        // opens once, until the flag is cleared. Below 10000 the flag is cleared, so crossing
        // 10000 again reopens it. At exactly 10000 neither branch runs.
        if (PlayerPrefs.GetInt("RateUs") == 0 && ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash > 10000)
        {
            RateUs();

        }
       
        else if (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash < 10000)
            PlayerPrefs.SetInt("RateUs", 0);

        crimeRate.checkCrime(amount);
        m_CashRecievedAmount.text = "$\t" + amount;
        // Puts the pop-up back at the tween's start position before activating it, so each receipt
        // animates from the same place.
        m_CashRecieved.anchoredPosition = m_CashRecievedTween.animationParts.PositionPropetiesAnim.StartPos;
        m_CashRecieved.gameObject.SetActive(true);
        m_CashRecievedTween.OpenCloseObjectAnimation();
        MainManager.MAIN_MANAGER.AddNewCash(amount);
    }

    public void CashSuccesfullyRecieved()
    {
        m_CashRecieved.gameObject.SetActive(false);
        // Records the tween as closed to match the now hidden object.
        m_CashRecievedTween.animationParts.ObjectState = UITween.AnimationParts.State.CLOSE;
        MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound();
    }


    public GunStore GunStore
    {
        get
        {
            return m_GunStore;
        }
    }

    public BloodController BloodController
    {
        get
        {
            return m_BloodController;
        }
    }

    public MissionUI Mission
    {
        get
        {
            return m_MissionUI;
        }
    }




}
