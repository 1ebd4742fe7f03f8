/*
 * Drives a small health bar on a 0 to 10 scale that can be attached under a given transform and
 * detached when it empties.
 */
using UnityEngine;
using UnityEngine.UI;


public class CarHealth : MonoBehaviour
{
    [SerializeField]
    private Slider healthSlider;
    [SerializeField]
    private GameObject healthCanvas;

    private int currentHealth;
    private Transform parentTrans;

	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        
    }

    /// <summary>
    /// The argument counts hits taken: 3 leaves 7 on the slider, and 10 or more empties it, which
    /// detaches and hides the bar.
    /// </summary>
    public void SetPlayerHealth(int healthStatus)
    {
        currentHealth = Constant.MAX_VEHICLE_DAMAGE - healthStatus;
        healthSlider.value = currentHealth;
        if (currentHealth <= 0)
        {
            RemoveParent();
        }
    }

    public void ResetHealthSlider()
    {
        currentHealth = Constant.MAX_VEHICLE_DAMAGE;
        healthSlider.value = Constant.MAX_VEHICLE_DAMAGE;
    }

    public void DisableCanvas()
    {
        healthCanvas.SetActive(false);
    }

    public void EnableCanvas()
    {
        healthCanvas.SetActive(true);
    }

    /// <summary>
    /// Both branches leave parentTrans equal to parentT; the bar then snaps to the parent's origin
    /// with no local rotation and is shown.
    /// </summary>
    public void SetParent(Transform parentT)
    {
        if (transform.parent != null)
        {
            if (parentTrans != parentT)
            {
                parentTrans = parentT;
            }
        }
        else
        {
            parentTrans = parentT;
        }

        transform.parent = parentTrans;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        EnableCanvas();
    }

    public void RemoveParent()
    {
        currentHealth = 0;
        transform.parent = null;
        DisableCanvas();
    }
}
