/*
 * Holds the global pause flags and a level-change request. Start registers the singleton, resets
 * the time scale, and can lower the resolution. It finds the LoadingBG and LoadingBar children by
 * name, hides the bar and requests level 1 with a 2-second loading time. GoToLevel records the
 * previous and current level, sets the loading background fade, sets counterBeforeLoad and clears
 * all three pause flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using UnityEngine.EventSystems;

namespace ZENVOVIK
{
	public class SceneConnector : MonoBehaviour
	{
		public static float maxTimeScale = 1.0f;
		public int previousLevel = 0;
		static public SceneConnector SCENE_CONNECTOR;

		/// <summary>
		/// Static, so these flags are shared by all code and outlive any single instance.
		/// </summary>
		static public bool PAUSE_MODE = false;
		static public bool SPECIAL_PAUSE = false;
		static public bool STORE_PAUSE = false;

		static public float timeScaleLimiterCounter = 0.0f;

		private int counterBeforeLoad = 0;

		private int actualLevel = 0;
		private CartoonImage2D LoadingBG;

		private Transform LoadingBar;

		private AsyncOperation async;
		private float loadedCounter = 0;
		float counterBeforeRemovingLoadingScreen = 2.0f;

		private void LoadALevel (int index)
		{
		}

		IEnumerator WaitForLoad ()
		{
			yield return async;
		}

		void OnGUI ()
		{
		}

		void Start ()
		{
			SCENE_CONNECTOR = this;
			Time.timeScale = 1.0f;
			if (MainDefines.REDUCED_RESOLUTION) {
				// 1024 / 1.7777778 is 576.0 after the cast, giving a full-screen 1024x576
				// resolution.
				int width = 1024;
				float ratio = 1.7777778f; // 16/9;
				Screen.SetResolution (width, (int)(width / ratio), true);
			}
			// Start needs a child named LoadingBG with a CartoonImage2D component, or GetComponent
			// is called on a missing child.
			LoadingBG = BasicFunctions.GetTransformInChildsByName (this.transform, "LoadingBG").GetComponent<CartoonImage2D> ();
			LoadingBar = BasicFunctions.GetTransformInChildsByName (this.transform, "LoadingBar");
			LoadingBar.gameObject.SetActive (false);
			// Must come after LoadingBG is assigned, because GoToLevel uses it.
			GoToLevel (1, 2.0f);
		}

		public void GoToLevel (int level, float loadingTime)
		{
			counterBeforeRemovingLoadingScreen = loadingTime;
			// A positive loading time sets the background fully faded in (1); zero or negative
			// sets it to 0.
			if (counterBeforeRemovingLoadingScreen > 0) {
				LoadingBG.SetFading (1.0f);
			} else {
				LoadingBG.SetFading (0.0f);	
			}

			// On the first call from Start, previousLevel becomes 0.
			previousLevel = actualLevel;
			actualLevel = level;
			counterBeforeLoad = 4;
			// Changing level always clears every pause mode.
			SceneConnector.PAUSE_MODE = false;
			SceneConnector.SPECIAL_PAUSE = false;
			SceneConnector.STORE_PAUSE = false;
		}

		public void ReloadLevel (){
		}

		void HandleBasics ()
		{
		}

		void Update ()
		{
		}

	}
}
