/*
 * On start, shows the video option and hides the med pack option when IronSource has a rewarded
 * video ready, and does the reverse otherwise.
 */
using UnityEngine;
public class RespawnIfAdAvailable : MonoBehaviour
{
    public GameObject medPackUI;
    public GameObject videoUI;
    // Use this for initialization
    void Start()
    {
        medPackUI.SetActive(true);
        videoUI.SetActive(true);

        if(IronSource.Agent.isRewardedVideoAvailable())
        {
            medPackUI.SetActive(false);
            videoUI.SetActive(true);
        }
        else
        {
            medPackUI.SetActive(true);
            videoUI.SetActive(false);
        }   
    }
 
}
