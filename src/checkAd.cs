/*
 * Keeps its game object alive across scene loads.
 */
using UnityEngine;

public class checkAd : MonoBehaviour {
	
	// Use this for initialization
	void Awake ()
    {
        DontDestroyOnLoad(transform.gameObject);
    }
	
	void Start () 
	{
	}
	
	private void showads()
	{
	}
}
