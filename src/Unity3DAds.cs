/*
 * Fetches a text flag from a web service at start and stores 1 in the IN player pref only if the
 * reply is exactly yes. The pref is reset to 0 first, so an error or any other reply leaves 0.
 */
using UnityEngine;
using System.Collections;
public class Unity3DAds : MonoBehaviour {
	private WWW wwwText; 
	public string baseUrl="http://gameservice.example/files/gameservicessa.php";
	IEnumerator Start()
	{
		wwwText = new WWW(baseUrl);
		PlayerPrefs.SetInt ("IN", 0);
		yield return wwwText;
		if(wwwText.error != null)
		{
		}
		else
		{
			if(wwwText.text != null)
			{
				string ch = wwwText.text;

				if(ch == "yes")
				{
					PlayerPrefs.SetInt ("IN", 1);
				}	
			}
		}
	}
}
