/*
 * Moves the object around its starting local position along a looping spline, scaling each point
 * by oscilationRange and advancing by oscilationSpeed per second.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class Oscilator : MonoBehaviour 
	{
		public float oscilationSpeed = 400;
		public float oscilationRange = 0.1f;

		Vector3 basePosition;
		GenericSplineFunction oscilationSpline;

		void Start()
		{
			basePosition = transform.localPosition;
			oscilationSpline = new GenericSplineFunction ();
			// The points run from the origin through the four corners (±1, ±1) in the z = 0 plane
			// and back to the origin.
			oscilationSpline.AddPoint (new Vector3 (0, 0, 0), false);
			oscilationSpline.AddPoint (new Vector3 (1, 1, 0), false);
			oscilationSpline.AddPoint (new Vector3 (-1, 1, 0), false);
			oscilationSpline.AddPoint (new Vector3 (-1, -1, 0), false);
			oscilationSpline.AddPoint (new Vector3 (1, -1, 0), false);
			oscilationSpline.AddPoint (new Vector3 (0, 0, 0), true);
		}

		void Update()
		{
			transform.localPosition = basePosition + oscilationRange * oscilationSpline.GetActualPoint ();
			oscilationSpline.Update (oscilationSpeed * Time.deltaTime);
		}
	}
}
