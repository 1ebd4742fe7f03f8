/*
 * Builds a square grid of water tiles under a container, adds the Standard Assets water effects to
 * the first tile only and colours every tile. Each frame it then moves the container to this
 * object's position.
 */
using UnityEngine;
using System.Collections.Generic;
namespace ZENVOVIK
{
	public class WaterManager : MonoBehaviour 
	{
		public int tileNumber = 128;
		public Color waterColor = Color.white;
		List<GameObject> tileList = new List<GameObject>();
		public GameObject waterTile;
		public bool changeColorInRealtimeAllowed;
		GameObject waterContainer;

		void Start ()
		{
			// The manager's own renderer is hidden, so only the spawned tiles draw.
			GetComponent<Renderer> ().enabled = false;
			waterContainer = BasicFunctions.CreateContainerIfNotExists ("_WATER");
			// With tileNumber 128, extent is 64 and the indices run −64..63, giving 128 × 128 =
			// 16384 tiles 2500 units apart; an odd count such as 5 gives 4 × 4.
			int extent = tileNumber / 2;
			for (int i = -extent; i < extent; i++) {
				for (int j = -extent; j < extent; j++) {
					GameObject instance = Instantiate (waterTile);
					instance.transform.localPosition = new Vector3 (2500*i, 0, 2500*j);
					instance.transform.localScale = new Vector3 (50, 1, 25);
					// Parenting after placement keeps the position set above; Update then shifts
					// the whole grid by moving the container.
					instance.transform.parent = waterContainer.transform;
					tileList.Add (instance);
				}
			}
			for (int i = 0; i < tileList.Count; i++) {
				if (i == 0) {
					tileList [i].AddComponent<UnityStandardAssets.Water.WaterBase> ();
					tileList [i].AddComponent<UnityStandardAssets.Water.SpecularLighting> ();
					tileList [i].AddComponent<UnityStandardAssets.Water.PlanarReflection> ();
					tileList [i].AddComponent<UnityStandardAssets.Water.GerstnerDisplace> ();
				}
				tileList [i].GetComponent<Renderer>().material.SetColor ("_BaseColor", waterColor);
				tileList [i].GetComponent<Renderer>().material.SetColor ("_ReflectionColor", waterColor);	
				tileList [i].GetComponent<Renderer>().material.SetColor ("_SpecularColor", waterColor);	
			}
		}

		void Update()
		{
			if (waterContainer.transform.position != transform.position) {
				waterContainer.transform.position = transform.position;
			}
			// With the flag set, all three colours are reapplied to every tile each frame, so
			// waterColor edits show at run time.
			if(changeColorInRealtimeAllowed)
			{
				for (int i = 0; i < tileList.Count; i++) {
					tileList [i].GetComponent<Renderer>().material.SetColor ("_BaseColor", waterColor);
					tileList [i].GetComponent<Renderer>().material.SetColor ("_ReflectionColor", waterColor);	
					tileList [i].GetComponent<Renderer>().material.SetColor ("_SpecularColor", waterColor);	
				}
			}
		}
	}
}
