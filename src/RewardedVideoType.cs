/*
 * What a rewarded video pays for. StreamVideo.PlayVideo takes one and hands it back through
 * StreamVideo.OnVideoFinished, so each subscribed screen rewards only its own videos.
 */
public enum RewardedVideoType
{
	CashPurchase,
	MedPack,
	Money,
	MissionOver,
	DanceBar
}
