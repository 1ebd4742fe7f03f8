/*
 * The ad network StreamVideo.adType selects. With Amazon the screens play the video through
 * StreamVideo.PlayVideo; with IronSource they go through the IronSource agent. The value
 * IronSource shares its name with the SDK class, so it is always written AdType.IronSource.
 */
public enum AdType
{
	Amazon,
	IronSource
}
