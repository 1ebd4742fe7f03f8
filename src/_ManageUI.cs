/*
 * Main menu controller that shows the saved cash total, loads the game scene, opens ads and
 * sharing, and offers rewarded videos for cash. GiveReward is subscribed to
 * StreamVideo.OnVideoFinished only while the menu is enabled, so rewards that arrive while it is
 * disabled are not applied here. Awake loads the config before reading cash, and GiveReward
 * updates, displays and saves the new total.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class _ManageUI : MonoBehaviour
{
    [SerializeField] private Text       m_CashText;
    [SerializeField] private GameObject m_CongratsPopUp;
    [SerializeField] private EasyTween  m_CashRecievedTween;
    [SerializeField] private AudioSource m_CashAudio;
    /// <summary>
    /// Paired with OnDisable so the static event does not keep calling a disabled or destroyed
    /// menu.
    /// </summary>
    private void OnEnable()
    {
        StreamVideo.OnVideoFinished+=GiveReward;
    }
    private void OnDisable()
    {
        StreamVideo.OnVideoFinished-=GiveReward;
    }
    private void Awake()
    {
        ZENVOVIK.ConfigSaver.LoadIfNotExists();
        m_CashText.text="$ "+ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
    }
    public void LoadTheGame()
    {
        SceneManager.LoadScene("Loading");

    }
    public void RateTheUs()
    {
    }
    public void MoreGames()
    {
        GameFoot.Ad.InHouseAd.Instance.SendAdRequest();
    }
    public void FacebookLikes()
    {
		SunShineNativeShare.ShareText ("Hey, Checkout 2018 best San Andreas Angry Granny Open World Action Game. Download now. https://play.google.com/store/apps/details?id=com.examplestudio.sanandreasamgrygranny", "San Andreas Angry Granny");
    }
    public void OnAchievementClick()
    {
    }
    public void OnLeaderboardClick()
    {
    }

    /// <summary>
    /// The reward amount and type are registered right after the video is requested; the cash
    /// itself is added later in GiveReward, when the finished event fires.
    /// </summary>
    public void OnWatchVideo()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
            StreamVideo.RewardWhenIronSourceVideoWatched(1000, RewardedVideoType.CashPurchase);
        }
    }
    public void OnWatchVideox2()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
            StreamVideo.RewardWhenIronSourceVideoWatched(1000, RewardedVideoType.CashPurchase);
        }
    }
    public void OnClickFloat1()
    {
    }

    /// <summary>
    /// Ignores reward types other than CashPurchase. The congrats popup shows only for amounts
    /// under 2500, so the 1000 from the video buttons shows it; the tween and sound play either
    /// way.
    /// </summary>
    private void GiveReward(int cash, RewardedVideoType rewardedVideoType)
    {
        if (rewardedVideoType == RewardedVideoType.CashPurchase)
        {
            ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash+=cash;
            
            m_CashText.text="$ "+ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
            if (cash<2500)
            {
                m_CongratsPopUp.SetActive(true);
            }
            else
            {
                m_CongratsPopUp.SetActive(false);
            }
            m_CashRecievedTween.OpenCloseObjectAnimation();
            m_CashAudio.Play();
            ZENVOVIK.ConfigSaver.CONFIG_SAVER.SaveConfig();
        }


    }

}
