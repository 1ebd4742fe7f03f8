using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK
{
	/// <summary>
	/// Spawns the player character and keeps a small pool of pedestrians attached to spawners near
	/// the main character. Awake creates the player from m_PlayerPed at the spawn point. Start
	/// schedules UpdatePeds every 2 seconds, collects and hides every active PedestrianSpawner, and
	/// creates one pooled pedestrian per prefab, parked at TOO_FAR_POSITION and inactive.
	/// UpdatePeds gives a free pooled pedestrian to each spawner within 40 units and takes
	/// pedestrians back from spawners farther away. The spawner's linkedPedestrian and the
	/// pedestrian's LinkedSpawner must be set and cleared together, because GetFreePedestrian
	/// treats a null LinkedSpawner as free. With one pooled pedestrian per prefab, spawners beyond
	/// the pool size stay empty.
	/// </summary>
	public class PedestrianManager : MonoBehaviour
	{

		public static PedestrianManager PEDESTRIAN_MANAGER = null;

		public List<Pedestrian> pedestrianPrefabList = new List<Pedestrian>();
		public List<AudioClip> maleScreamAudioList = new List<AudioClip>();
		public List<AudioClip> femaleScreamAudioList = new List<AudioClip>();
		public static int KILLED_PEOPLE_SINCE_LAST_RESTART = 0;

		[SerializeField]
		private Pedestrian[] m_PlayerPed;
		[SerializeField]
		private Transform m_PlayerSpawnPoint;

		List<Pedestrian> pedestrianList = new List<Pedestrian>();
		List<PedestrianSpawner> spawnerList = new List<PedestrianSpawner> ();

		public GameObject girlFriend;

		void Awake ()
		{
			PEDESTRIAN_MANAGER = this;

			//Forzar selección

			PlayerPrefs.SetInt("Player", 0);
			// Reads back the 0 written just above, so m_PlayerPed[0] is always the prefab used.
			int arrayID = PlayerPrefs.GetInt("Player");
			Pedestrian mainPedestrian =  Instantiate(m_PlayerPed[arrayID],m_PlayerSpawnPoint.position, m_PlayerSpawnPoint.rotation);
			mainPedestrian.transform.name = "MainPedestrian";
		}

		// Use this for initialization
		void Start ()
		{
			InvokeRepeating ("UpdatePeds", 0, 2.0f);
			
			// FindObjectsOfType returns only active objects, so spawners that are already disabled
			// are never collected.
			PedestrianSpawner[] tempList = FindObjectsOfType<PedestrianSpawner> ();
			for (int s = 0; s < tempList.Length; s++) {
				// Spawners are hidden; only their positions are used afterwards.
				tempList [s].gameObject.SetActive (false);
				spawnerList.Add (tempList [s]);
			}

			GameObject pedestrianContainer = BasicFunctions.CreateContainerIfNotExists ("_PEDESTRIANS");

			for (int p = 0; p < pedestrianPrefabList.Count; p++) {
				GameObject tempGO = Instantiate (pedestrianPrefabList [p].gameObject);
				tempGO.transform.parent = pedestrianContainer.transform;
				Pedestrian tempPed = tempGO.GetComponent<Pedestrian> ();
				// Each pooled pedestrian is loaded at a distant position and stays inactive until
				// a spawner claims it.
				tempPed.Load (BasicDefines.TOO_FAR_POSITION);	
				tempPed.gameObject.SetActive (false);
				tempPed.gameObject.name = pedestrianPrefabList [p].gameObject.name;
				pedestrianList.Add (tempPed.GetComponent<Pedestrian> ());
			}
		}

		/// <summary>
		/// Any other visual type returns null, and the matching clip list must not be empty or the
		/// index is out of range.
		/// </summary>
		public AudioClip GetRandomScreamAudio(Pedestrian.cVisualType visualType)
		{
			switch (visualType) {
			case Pedestrian.cVisualType.male:
			case Pedestrian.cVisualType.danceBarMale:
				return maleScreamAudioList [UnityEngine.Random.Range (0, maleScreamAudioList.Count)];
			case Pedestrian.cVisualType.female:
			case Pedestrian.cVisualType.danceBarFemale:
				return femaleScreamAudioList [UnityEngine.Random.Range (0, femaleScreamAudioList.Count)];
			}
			return null;
		}
		/// <summary>
		/// The strings must exactly match the enum names, including case.
		/// </summary>
		public AudioClip GetRandomScreamAudio(string visualType)
		{
			switch (visualType) {
			case "male":
			case "danceBarMale":
				return maleScreamAudioList [UnityEngine.Random.Range (0, maleScreamAudioList.Count)];
			case "female":
			case "danceBarFemale":
				return femaleScreamAudioList [UnityEngine.Random.Range (0, femaleScreamAudioList.Count)];
			}
			return null;
		}

		void UpdatePeds ()
		{
			for (int s = 0; s < spawnerList.Count; s++) {
				
				Vector3 actualPosition = spawnerList [s].transform.position;
				// Replaces the height, so the distance is horizontal; a spawner 30 units away and
				// 20 units lower still counts as 30.
				actualPosition.y = MainManager.MAIN_MANAGER.mainCharacter.transform.position.y;
				float distanceToMainPedestrian = Vector3.Distance (MainManager.MAIN_MANAGER.mainCharacter.transform.position, actualPosition);

				// Beyond 40 units the pedestrian is released; exactly 40 keeps it.
				if (distanceToMainPedestrian > 40) {
					if (spawnerList [s].linkedPedestrian) {
						spawnerList [s].linkedPedestrian.gameObject.SetActive (false);
						// Clears both sides of the link so GetFreePedestrian treats this
						// pedestrian as free again.
						spawnerList [s].linkedPedestrian.LinkedSpawner = null;
						spawnerList [s].linkedPedestrian = null;
					}
				} else {
					if (!spawnerList [s].linkedPedestrian) {
						// Returns null when the pool is used up; the spawner tries again on the
						// next 2-second tick.
						spawnerList [s].linkedPedestrian = GetFreePedestrian ();
						if (spawnerList [s].linkedPedestrian) {
							spawnerList [s].linkedPedestrian.LinkedSpawner = spawnerList [s];
							spawnerList [s].linkedPedestrian.gameObject.SetActive (true);
							spawnerList [s].linkedPedestrian.Resurrect (spawnerList [s].transform.position);
						}
					} 
				}
			}
		}

		Pedestrian GetFreePedestrian ()
		{
			// Range(0, 100) gives 0 to 99, so half the time the search runs from the end of the
			// pool and half the time from the start.
			if (UnityEngine.Random.Range (0, 100) < 50) {
				for (int p = pedestrianList.Count - 1; p >= 0; p--) {
					if (!pedestrianList [p].LinkedSpawner) {
						return pedestrianList [p];
					}
				}
			} else {
				for (int p = 0; p < pedestrianList.Count; p++) {
					if (!pedestrianList [p].LinkedSpawner) {
						return pedestrianList [p];
					}
				}
			}
			return null;
		}

	}
}
