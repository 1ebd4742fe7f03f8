/*
 * Deactivates its own game object as soon as Start runs, with no condition checked.
 */
using UnityEngine;


namespace ZENVOVIK.MISANOR.OneClickCarCreator
{
	public class DeactivableOnLowQualityMode : MonoBehaviour
	{
        // Use this for initialization
        void Start ()
		{
			gameObject.SetActive(false);
		}
	}
}
