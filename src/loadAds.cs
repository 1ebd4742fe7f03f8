/*
 * Every 180 seconds, starting 5 seconds after Start, shows an IronSource interstitial if one is
 * ready and then requests the next one.
 */
using UnityEngine;

public class loadAds : MonoBehaviour {

	// Use this for initialization
	void Start () {

		InvokeRepeating ("DisplayAds", 5f, 180f);
	}

	void DisplayAds()
	{
		if (IronSource.Agent.isInterstitialReady()) 
		{
			IronSource.Agent.showInterstitial ();
		}
		IronSource.Agent.loadInterstitial();
	}
}
