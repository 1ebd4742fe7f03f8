/*
 * Holds the cash reward value, 2000, for a watched video ad.
 */
using UnityEngine;

public class VideoAdReward 
{
    public const int video_Ad_Reward = 2000;
}
