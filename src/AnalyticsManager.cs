/*
 * Reports Unity Analytics events. Instance lazily finds and caches the scene's AnalyticsManager,
 * and Start logs a game start. Each event method builds a parameter dictionary with the device
 * identifier, plus a mission number where relevant, and calls CustomEvent, while purchases go to
 * Analytics.Transaction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
	private static AnalyticsManager m_Instance;

	/// <summary>
	/// The first access searches the scene and caches the result, and it stays null if no
	/// AnalyticsManager exists.
	/// </summary>
	public static AnalyticsManager Instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = FindObjectOfType<AnalyticsManager>();
			return m_Instance;
		}
	}

	void Start ()
	{
		GameStart ();
	}

	public void GameStart()
	{
		string name = "Game Started";
		Dictionary<string, object> Parameters = new Dictionary<string, object>();
		// Every custom event carries SystemInfo.deviceUniqueIdentifier.
		Parameters.Add ("device ID", SystemInfo.deviceUniqueIdentifier);
		Analytics.CustomEvent(name , Parameters);

	}
	/// <summary>
	/// Product id, amount and currency code are passed through unchanged.
	/// </summary>
	public void OnProductPurchase(string productId, decimal amount, string currency)
	{
		Analytics.Transaction(productId, amount, currency);
	}

	public void OnShareScreenShot()
	{
		string name = "Screenshot shared";
		Dictionary<string, object> Parameters = new Dictionary<string, object> ();
		Parameters.Add ("device ID", SystemInfo.deviceUniqueIdentifier);
		Analytics.CustomEvent (name , Parameters);
	}

	public void OnMissionStarted(int missionNo)
	{
		// Event names are sent verbatim as analytics event keys, so editing one starts a new event
		// series.
		string name = "Mission Started";
		Dictionary<string, object> Parameters = new Dictionary<string, object>();
		Parameters.Add ("device ID", SystemInfo.deviceUniqueIdentifier);
		Parameters.Add ("Mission No.", missionNo);
		Analytics.CustomEvent(name , Parameters);
	}

	public void OnMissionOver(int missionNo)
	{
		string name = "Mission Over";
		Dictionary<string, object> Parameters = new Dictionary<string, object>();
		Parameters.Add ("device ID", SystemInfo.deviceUniqueIdentifier);
		Parameters.Add ("Mission No.", missionNo);
		Analytics.CustomEvent(name, Parameters);
	}

	public void OnDanceBarEntry()
	{
		string name = "Dacen Bar Entered";
		Dictionary<string, object> Parameters = new Dictionary<string, object>();
		Parameters.Add ("device ID", SystemInfo.deviceUniqueIdentifier);
		Analytics.CustomEvent(name, Parameters);
	}
}
