/*
 * At start, initializes IronSource and requests an interstitial, showing it at once if it is
 * already ready and otherwise showing a rewarded video if one is available.
 */
using UnityEngine;

public class loadInhouse : MonoBehaviour {

    static bool created = false;
    // Use this for initialization
    void Awake()
    {	
        // The static flag makes only the first instance persist across scenes; later copies stay
        // bound to their scene but still run Start and initialize again.
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
    }
	
	void Start () 
	{
		IronSource.Agent.init ("YOUR_IRONSOURCE_APP_KEY");
		IronSource.Agent.loadInterstitial();
		if (IronSource.Agent.isInterstitialReady ())
		{
			IronSource.Agent.showInterstitial ();
			IronSource.Agent.loadInterstitial();
		} 
		else if (IronSource.Agent.isRewardedVideoAvailable ())
		{
			IronSource.Agent.showRewardedVideo ();
		}
    }
}
