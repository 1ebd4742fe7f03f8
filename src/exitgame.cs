/*
 * Exit dialog: the exit canvas is hidden at start and shown when exit is pressed, and the No
 * button quits the application.
 */
using UnityEngine;

public class exitgame : MonoBehaviour {

 public  Canvas exitCanvas;



void Start ()
  {
        exitCanvas = exitCanvas.GetComponent<Canvas>();
        exitCanvas.enabled =false;
    }

public void OnExitPressed()
    {
        exitCanvas.enabled = true;
    }

public void YesPressed()
    {
    }

public void LikePressed()
    {
    }

/// <summary>
/// Application.Quit has no effect when running in the editor.
/// </summary>
public void NoPressed()
    {
        Application.Quit();
    }

     

}
