/*
 * Sets a light's intensity to 3 times the average of the last 40 random values, so it flickers
 * smoothly between 0 and 3, near 1.5 on average.
 */
using UnityEngine;

public class Flickering_Light : MonoBehaviour {

    public Light flickerLight;
    public float flickerSpeed = 60; 

    private float[] smoothing = new float[40]; 

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < smoothing.Length; i++)
        {
            smoothing[i] = 0;
        }
    }

    // Update is called once per frame
    void Update()
    { 
        float sum = 0; 

        // Shifts the window one slot left each frame, dropping the oldest value and summing as it
        // goes; the new random value fills the last slot.
        for (int i = 1; i < smoothing.Length; i++)
        {
            smoothing[i - 1] = smoothing[i];
            sum += smoothing[i - 1];
        }

        smoothing[smoothing.Length - 1] = Random.value; 
        sum += smoothing[smoothing.Length - 1] ;   

        flickerLight.intensity = 3 * (sum / smoothing.Length);
    }
}
