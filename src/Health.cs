/*
 * Runs the player's stamina and the meal shop that refills it. Update drains currentLife at a rate
 * set by movement, adds any queued damage and shows the result; at zero, checkAlive opens the meal
 * panel, puts the pedestrian in the energy state and freezes the police. A meal button calls
 * GetHealth, which picks a price and an energy value and opens a confirm panel; FinalDeal then
 * pays, refills, saves and resumes play. setChartValues fills the buttons from MealStatic through
 * mealChartPropertise and ButtonValue.
 */
using UnityEngine;
using System.Collections;
using ZENVOVIK;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// UI slots of one meal button; setValue copies a meal record into them, with a dollar sign before
/// the price.
/// </summary>
[System.Serializable]
public class mealPropertise
{
    public Image mealImage;
    public Text mealPrice;
    public Text mealName;
    public Text mealCalorie;

    public void setValue(mealChartPropertise mcp)
    {
        mealImage.sprite = mcp.mealSprite;
        mealPrice.text = " $ " + mcp.MealPrice;
        mealName.text = mcp.MealName;
        mealCalorie.text = string.Empty + mcp.MealCalorie;
    }
}

public class ButtonValue : MonoBehaviour
{
    public mealPropertise meal1 = new mealPropertise();

    public void SetMealChart(mealChartPropertise mcp)
    {
        meal1.setValue(mcp);
    }
}

/// <summary>
/// One meal's data; setChartValues overwrites every field at start from MealStatic and mealSprite,
/// so values set in the inspector do not last.
/// </summary>
[System.Serializable]
public class mealChartPropertise
{
    public Sprite mealSprite;
    public int MealPrice;
    public string MealName;
    public int MealCalorie;
}

public class Health : MonoBehaviour
{
    /// <summary>
    /// Stamina on a 0 to 100 scale; FinalDeal clamps into that range, while the drain in Update can
    /// push it below zero until checkAlive resets it to 0.
    /// </summary>
    public float currentLife = 100f;
    private float HealthDownRate = 1f;
    public mealChartPropertise[] m_mealChartPropertise = new mealChartPropertise[0];
    public Sprite[] mealSprite;
    public List<ButtonValue> _buttonValue;
    public GameObject MealChartPanel;

    private int mealIndex;
    private int energy;
    private float waitTime = 1f;
    public bool alive;
    private int mealPrice;
    /// <summary>
    /// True while the meal panel is open; it stops the drain in Update and keeps checkAlive from
    /// starting twice.
    /// </summary>
    private bool MealChart;
    public GameObject videoAdPanel;
    /// <summary>
    /// Extra stamina loss queued by other code; Update subtracts it once on top of the frame's
    /// drain and then clears it.
    /// </summary>
    public float damage;

    [SerializeField] private GameObject closeButton;
    [SerializeField] private GameObject FinalDealOnMeal;
    [SerializeField] private GameObject RateUsPanel;

	// Use this for initialization
	void Start ()
    {
        setChartValues();
   }
	
	// Update is called once per frame
	void Update ()
    {
        // The drain runs only while the pedestrian is alive and not in the energy state, which
        // checkAlive sets and FinalDeal's path clears.
        if (Pedestrian.MAIN_PEDESTRIAN.pedState != Pedestrian.cPedState.energy && Pedestrian.MAIN_PEDESTRIAN.alive)
        {
            if (Pedestrian.MAIN_PEDESTRIAN.Life > 0 && !MealChart)
            {
                if (MainManager.MAIN_MANAGER.lastRealVehicle != null && !MainManager.MAIN_MANAGER.lastRealVehicle.alive)
                {
                    MainManager.MAIN_MANAGER.lastRealVehicle.alive = true;
                }

                if (Pedestrian.MAIN_PEDESTRIAN != null)
                {
                    // Rates are per second: running (actionRun with any of the four directions)
                    // costs 2; walking in any direction costs 1; standing still with a
                    // lastRealVehicle set costs 0.5, otherwise 0.4. Running for 10 seconds costs
                    // 20 of the 100.
                    if(Pedestrian.MAIN_PEDESTRIAN.actionRun && (Pedestrian.MAIN_PEDESTRIAN.actionForward || Pedestrian.MAIN_PEDESTRIAN.actionBackward || Pedestrian.MAIN_PEDESTRIAN.actionLeft || Pedestrian.MAIN_PEDESTRIAN.actionRight))
                    {
                        HealthDownRate = Meal.RunRate;
                    }
                    else if (Pedestrian.MAIN_PEDESTRIAN.actionForward || Pedestrian.MAIN_PEDESTRIAN.actionBackward || Pedestrian.MAIN_PEDESTRIAN.actionLeft || Pedestrian.MAIN_PEDESTRIAN.actionRight)
                    {
                        HealthDownRate = Meal.WalkRate;
                    }
                    else if (MainManager.MAIN_MANAGER.lastRealVehicle != null)
                    {
                        HealthDownRate = Meal.CarRate;
                    }
                    else
                    {
                        HealthDownRate = Meal.IdealRate;
                    }                    
                }
                currentLife -= (Time.deltaTime * HealthDownRate) + this.damage;
                UIManager.Instance.ShowStamina(currentLife);
                this.damage = 0;
            }

            // Stamina at or below zero opens the panel only when the public alive flag is set and
            // the panel is not already open, so checkAlive starts once per exhaustion.
            if (currentLife <= 0 && !MealChart && alive)
            {
                StartCoroutine(checkAlive());
            }
        }
    }

    private IEnumerator checkAlive()
    {
        MealChart = true;
        currentLife = 0;
        Pedestrian.MAIN_PEDESTRIAN.pedState = Pedestrian.cPedState.energy;
        if (MainManager.MAIN_MANAGER.lastRealVehicle == null)
        {
            Pedestrian.MAIN_PEDESTRIAN.actualAnimationName = "Exhausted_Anim_01";
            StartCoroutine(setAnimationStat());
        }
  
        MealChartPanel.SetActive(true);
        MainManager.MAIN_MANAGER.crimeRate.PauseAi(false);
        // Called after currentLife is set to 0, so the close button is hidden and the panel cannot
        // be dismissed without eating.
        closeBttnStat();
        yield return new WaitForSeconds(0.5f);
    }

    private IEnumerator setAnimationStat()
    {
        yield return new WaitForSeconds(0.5f);
        setSeconStage();
    }

    /// <summary>
    /// After a meal on foot, two more animation stages play half a second apart, then the idle
    /// state returns 1.3 seconds later, about 2.3 seconds after the purchase.
    /// </summary>
    private IEnumerator setAnimationStatThree()
    {
        yield return new WaitForSeconds(0.5f);
        setThirdStage();
        yield return new WaitForSeconds(0.5f);
        setForthStage();
        yield return new WaitForSeconds(1.3f);
        Pedestrian.MAIN_PEDESTRIAN.pedState = Pedestrian.cPedState.idle;
    }

    public void setSeconStage()
    {
        Pedestrian.MAIN_PEDESTRIAN.actualAnimationName = "Exhausted_Anim_02";
    }

    public void setThirdStage()
    {
        Pedestrian.MAIN_PEDESTRIAN.actualAnimationName = "Exhausted_Anim_03";
    }

    public void setForthStage()
    {
        Pedestrian.MAIN_PEDESTRIAN.actualAnimationName = "Feelin_Energetic";
    }

    public void closeBttnStat()
    {
        if (currentLife <= 0)
        {
            closeButton.SetActive(false);
        }
        else
            closeButton.SetActive(true);
    }

    //BUTTON EVENT
    public void GetHealth(string mealType)
    {
        MainManager.MAIN_MANAGER.soundManager.clickSound();
        closeBttnStat();
        // Prices charged here come from this switch, not from the MealStatic values shown on the
        // buttons. An unknown name sets energy to 0 but leaves mealPrice from the previous pick.
        switch (mealType)
        {
            case Meal.FRENCH_FRIES:
                mealPrice = Meal.FRENCH_FRIES_MRP;
                energy = Meal.FRENCH_FRIES_ENERGY;
                mealIndex = 0;
                break;
            case Meal.SANDWICH:
                mealPrice = Meal.SANDWICH_MRP;
                energy = Meal.SANDWICH_ENERGY;
                mealIndex = 1;
                break;
            case Meal.TOCO:
                mealPrice = Meal.TOCO_MRP;
                energy = Meal.TOCO_ENERGY;
                mealIndex = 2;
                break;
            case Meal.HOT_DOG:
                mealPrice = Meal.HOT_DOG_MRP;
                energy = Meal.HOT_DOG_ENERGY;
                mealIndex = 3;
                break;
            case Meal.BURGER:
                mealPrice = Meal.BURGER_MRP;
                energy = Meal.BURGER_ENERGY;
                mealIndex = 4;
                break;
            case Meal.PIZZA:
                mealPrice = Meal.PIZZA_MRP;
                energy = Meal.PIZZA_ENERGY;
                mealIndex = 5;
                break;
            default:
                energy = 0;
                break;
        }

        // With enough cash, the confirm panel opens only if stamina is below 100; with full
        // stamina nothing happens. Without enough cash, the player is offered a rewarded video if
        // IronSource has one available, otherwise the rate-us panel.
        if (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= mealPrice)
        {
            if (currentLife < 100)
            {
                FinalDealOnMeal.SetActive(true);
            }
        }
        else
        {
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                videoAdPanel.SetActive(true);
            }
            else
            {
                RateUsPanel.SetActive(true);
            }
        }  
    }

    public void MealChartToggle(bool toggleState)
    {
        MealChart = toggleState;
    }

    public void getLifeFull()
    {
        currentLife = 100;
    }

    public void setChartValues()
    {
        // Buttons are appended in the panel's child order, after any already in the inspector
        // list, and that order decides which meal each button shows.
        foreach (Transform tr in MealChartPanel.transform)
        {
            if (tr.GetComponent<ButtonValue>())
            {
                _buttonValue.Add(tr.GetComponent<ButtonValue>());
            }
        }
        
        // Meal i takes entry i of the three MealStatic arrays and of mealSprite and goes to button
        // i, so all of these must be at least as long as m_mealChartPropertise.
        for (int i = 0; i < m_mealChartPropertise.Length; i++)
        {
            m_mealChartPropertise[i].MealName = MealStatic.mealNameContainer[i];
            m_mealChartPropertise[i].MealPrice = MealStatic.mealPriceContainer[i];
            m_mealChartPropertise[i].MealCalorie = MealStatic.mealEnergy[i];
            m_mealChartPropertise[i].mealSprite = mealSprite[i];
            _buttonValue[i].SetMealChart(m_mealChartPropertise[i]);
        }
    }

    public void FinalDeal()
    {
        // The refill is capped at 100 but the full price is still paid: at 70 stamina a burger
        // (80) leaves 100 and takes 1000 cash.
        currentLife = Mathf.Clamp(currentLife + energy, 0, 100);
        ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= mealPrice;
        ConfigSaver.CONFIG_SAVER.SaveConfig();
        UIManager.Instance.UpdateCash();
        MainManager.MAIN_MANAGER.soundManager.FoodFeed();
        if (MainManager.MAIN_MANAGER.lastRealVehicle == null)
        {
            StartCoroutine(setAnimationStatThree());
        }
        else
        {
            Pedestrian.MAIN_PEDESTRIAN.pedState = Pedestrian.cPedState.idle;
        }

        FinalDealOnMeal.SetActive(false);
        MealChartPanel.SetActive(false);
        // Clearing MealChart lets Update drain again, and PauseAi(true) lets the police move
        // again.
        MealChart = false;
        MainManager.MAIN_MANAGER.crimeRate.PauseAi(true);
    }
}
