/*
 * Turns the object every frame to face the main camera, if one exists.
 */
using UnityEngine;


namespace ZENVOVIK
{
	public class FaceToCamera : MonoBehaviour
	{
		// Update is called once per frame
		void Update ()
		{
			if(Camera.main)
			{
				transform.LookAt(Camera.main.transform);
			}
		}
	}
}
