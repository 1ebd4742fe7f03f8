/*
 * Runs the revive panel shown when the player dies. CheckCash either pays 1000 from the saved cash
 * total and respawns, or, below 1000, shows a watch-ad option when ironSource has a rewarded video
 * ready and a rate-us option otherwise. Every path that respawns turns on the fade background,
 * calls Respawn on the main pedestrian and then shows the game UI, in that order.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedPack : MonoBehaviour
{
    [SerializeField]
    private GameObject m_NotEnoughMoney;
    [SerializeField]
    private GameObject m_RateUs;
    [SerializeField]
    private GameObject m_WatchVideo;
    [SerializeField]
    private Text m_Cash;

    private void OnEnable()
    {
        m_Cash.text = "$\t" + ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
        StreamVideo.OnVideoFinished += OnVideoAdFinished;
    }

    private void OnDisable()
    {
        StreamVideo.OnVideoFinished -= OnVideoAdFinished;
    }

    /// <summary>
    /// Called on med pack click
    /// </summary>
    public void OnMedPackClick()
    {
        // There is no balance check here; CheckCash calls this only at 1000 or more, so 2500
        // becomes 1500.
        ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= 1000;
        m_Cash.text = "$\t" + ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
        UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);
        ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.Respawn();
        UIManager.Instance.ToggleScreen(ScreenType.GameUI, true);

    }

    /// <summary>
    /// Watch ad button
    /// </summary>
    public void OnWatchVidoClick()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
            StreamVideo.RewardWhenIronSourceVideoWatched(0, RewardedVideoType.MedPack);
        }
    }

    /// <summary>
    /// Immplemenatation  for iron src ads
    /// </summary>
    void OnVideoAdFinished(int cash, RewardedVideoType rewardedVideoType)
    {
        if (rewardedVideoType == RewardedVideoType.MedPack)
        {
            UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);
            gameObject.SetActive(false);
            ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.Respawn();
            UIManager.Instance.ToggleScreen(ScreenType.GameUI, true);
            // Only the MedPack reward type acts here, and the cash argument is not read.
            PlayerPrefs.SetInt("ads", 1);
        }
    }

    /// <summary>
    /// Check whether there is enough cash for player to play ad or not
    /// </summary>
    public void CheckCash()
    {
        m_Cash.text = "$\t" + ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
        // With 600 cash the panel stays open and only one of the two options is switched on.
        if (ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash < 1000)
        {
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                m_WatchVideo.SetActive(true);
            }
            else
            {
                m_RateUs.SetActive(true);
            }

            return;
        }
        else if (ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= 1000)
        {
            OnMedPackClick();
            gameObject.SetActive(false);
        }
    }
}
