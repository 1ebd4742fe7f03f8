/*
 * Continue button handler that loads the scene named "_GBA", which must be listed in the build
 * settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
	

	public void OnContinueClick() {
		SceneManager.LoadScene (Constant.GAME_SCENE);
	}
}
