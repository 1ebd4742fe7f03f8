/*
 * Makes the object's scale pulse continuously from its start scale.
 */
using UnityEngine;


namespace ZENVOVIK
{
	public class AutoScaler : MonoBehaviour
	{
		private Vector3 baseScale;
		
		// Use this for initialization
		void Start ()
		{
			baseScale = transform.localScale;
		}
		
		// Update is called once per frame
		void Update ()
		{
			// PingPong(t, 0.25) rises from 0 to 0.25 and back, so the scale swings between 1 and
			// 1.25.
			float scale = 1 + Mathf.PingPong(Time.time,0.25f);
			transform.localScale = scale*baseScale;
		}
	}
}
