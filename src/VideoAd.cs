/*
 * Rewarded video panel: when ironSource reports a rewarded video ready, the click shows it; once
 * the video has been watched, it credits 2000 cash and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VideoAd : MonoBehaviour
{
	[SerializeField] private Text m_Cash;

	private void OnEnable()
	{       
		StreamVideo.OnVideoFinished += OnVideoAdFinished;
	}

	private void OnDisable()
	{
		StreamVideo.OnVideoFinished -= OnVideoAdFinished;
	}

	public void OnMoneyPackClick()
	{
		UIManager.Instance.ToggleScreen(ScreenType.InApp, true);
	}

	public void RateUs()
	{
	}

	public void OnWatchVidoClick()
	{
		if (IronSource.Agent.isRewardedVideoAvailable ()) {
			IronSource.Agent.showRewardedVideo ();
			StreamVideo.RewardWhenIronSourceVideoWatched(VideoAdReward.video_Ad_Reward, RewardedVideoType.Money);
		}
	}

	private void OnVideoAdFinished(int cash, RewardedVideoType rewardedVideoType)
	{
		if (rewardedVideoType == RewardedVideoType.Money) {
			gameObject.SetActive (false);
			UIManager.Instance.RecieveCash (cash);
		}
	}
}
