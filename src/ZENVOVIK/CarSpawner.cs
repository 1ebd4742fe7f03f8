/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class CarSpawner : MonoBehaviour 
	{
	}
}
