/*
 * Cash store screen whose watch-video button gives a 1000-cash reward through the configured ad
 * network. It listens to StreamVideo's finish event only while enabled. A finished cash-purchase
 * video opens the purchase success screen for the reported amount.
 */
using UnityEngine;
using ZENVOVIK;

public class IAPScreen : MonoBehaviour
{
    [SerializeField]
    private PurchaseSuccess m_PurchaseSuccess;

    private void OnEnable()
    {
        // Subscribing in OnEnable and removing the handler in OnDisable keeps a single handler
        // attached, and only while the screen is open.
        StreamVideo.OnVideoFinished += OnVideoAdFinished;
    }

    private void OnDisable()
    {
        StreamVideo.OnVideoFinished -= OnVideoAdFinished;
    }

    public void On1000CashClick()
    {

    }

    public void On4999CashClick()
    {

    }

    public void On10000CashClick()
    {

    }
    


    public void OnWatchVideoClick()
    {
        // The ad network is chosen by StreamVideo's adType. For IronSource, nothing happens when
        // no rewarded video is ready, and any other type is ignored.
        if (StreamVideo.Instance.adType == AdType.Amazon)
        {
            StreamVideo.Instance.PlayVideo(1000,RewardedVideoType.CashPurchase);
        }
        else if(StreamVideo.Instance.adType == AdType.IronSource)
        {
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                IronSource.Agent.showRewardedVideo();
                StreamVideo.RewardWhenIronSourceVideoWatched(1000, RewardedVideoType.CashPurchase);
            }
        }
    }

    private void OnVideoAdFinished(int cash, RewardedVideoType rewardedVideoType)
    {

        // The event is shared with other reward types, so only cash purchases are handled here.
        // The amount comes from the event rather than being fixed at 1000.
        if (rewardedVideoType == RewardedVideoType.CashPurchase)
        {

            m_PurchaseSuccess.OnPurchaseSuccess(cash);
            UIManager.Instance.ToggleScreen(ScreenType.PurchaseSuccess, true);
            // Sets the "ads" PlayerPrefs key to 1 after each rewarded cash video.
            PlayerPrefs.SetInt("ads", 1);
        }
    }

}
