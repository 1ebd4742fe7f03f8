/*
 * Plays rewarded videos and reports when one has been watched. One instance lives in the scene;
 * Awake makes it Instance. adType tells the screens which ad network to use: with Amazon they
 * call PlayVideo, with IronSource they go through the IronSource agent.
 * PlayVideo(cash, type) plays a video for videoLength seconds of game time. It then raises the
 * static OnVideoFinished(cash, type) once, so each subscribed screen hands out its own reward.
 * A call while a video is playing is ignored. A video cut short by disabling this object never
 * finishes. A screen that shows a video through the IronSource agent names its reward with
 * RewardWhenIronSourceVideoWatched: OnVideoFinished raises it once IronSource reports the video
 * watched, and a video closed early pays nothing.
 */
using System.Collections;
using UnityEngine;

public class StreamVideo : MonoBehaviour
{
	public delegate void VideoFinishedHandler(int cash, RewardedVideoType rewardedVideoType);
	public static event VideoFinishedHandler OnVideoFinished;

	public static StreamVideo Instance = null;

	public AdType adType = AdType.Amazon;
	public float videoLength = 2;

	private bool m_IsPlaying = false;

	private static int s_IronSourceCash;
	private static RewardedVideoType s_IronSourceType;

	void Awake()
	{
		Instance = this;
	}

	void OnDisable()
	{
		m_IsPlaying = false;
	}

	public void PlayVideo(int cash, RewardedVideoType rewardedVideoType)
	{
		if (m_IsPlaying)
		{
			return;
		}
		m_IsPlaying = true;
		StartCoroutine(PlayingVideo(cash, rewardedVideoType));
	}

	private IEnumerator PlayingVideo(int cash, RewardedVideoType rewardedVideoType)
	{
		yield return new WaitForSeconds(videoLength);

		m_IsPlaying = false;
		VideoFinishedHandler handler = OnVideoFinished;
		if (handler != null)
		{
			handler(cash, rewardedVideoType);
		}
	}

	public static void RewardWhenIronSourceVideoWatched(int cash, RewardedVideoType rewardedVideoType)
	{
		s_IronSourceCash = cash;
		s_IronSourceType = rewardedVideoType;
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnIronSourceVideoRewarded;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += OnIronSourceVideoRewarded;
	}

	private static void OnIronSourceVideoRewarded(IronSourcePlacement placement)
	{
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnIronSourceVideoRewarded;
		VideoFinishedHandler handler = OnVideoFinished;
		if (handler != null)
		{
			handler(s_IronSourceCash, s_IronSourceType);
		}
	}
}
