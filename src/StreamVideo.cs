/*
 * Plays rewarded videos and reports when one has been watched. One instance lives in the scene;
 * Awake makes it Instance. adType tells the screens which ad network to use: with Amazon they
 * call PlayVideo, with IronSource they go through the IronSource agent.
 * PlayVideo(cash, type) plays a video for videoLength seconds of game time. It then raises the
 * static OnVideoFinished(cash, type) once, so each subscribed screen hands out its own reward.
 * A call while a video is playing is ignored. A video cut short by disabling this object never
 * finishes.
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
}
