/*
 * A reward dialog that survives scene loads. Pressing OK closes the reward canvas, reopens the
 * menu, plays a sound and adds 1000 to the saved cash total.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DailyRewards : MonoBehaviour {

public Canvas menuCanvas;
private Canvas rewardCanvas;

public Button okayButton;

void  Awake ()
{   
    DontDestroyOnLoad (transform.gameObject);
}

//when ok button pressed
public void okayPressed()
{
    menuCanvas.enabled = true;
    rewardCanvas.enabled = false;
    AudioSource audio = GetComponent<AudioSource>();
    audio.Play();
       
    // Makes sure the saved config is loaded before the cash total is changed and written back.
    ZENVOVIK.ConfigSaver.LoadIfNotExists();
		ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += 1000;

    ZENVOVIK.ConfigSaver.CONFIG_SAVER.SaveConfig();
   
}

void  Start (){
    rewardCanvas = GetComponent<Canvas>();
}
}
