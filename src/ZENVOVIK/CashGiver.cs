/*
 * Deactivates the pickup once the main character is more than 40 units away, checked every frame.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class CashGiver : MonoBehaviour 
	{
		void Update()
		{
			if (MainManager.MAIN_MANAGER) {
				if (MainManager.MAIN_MANAGER.mainCharacter) {
					float lDistance = Vector3.Distance (MainManager.MAIN_MANAGER.mainCharacter.transform.position, transform.position);
					if (lDistance > 40) {
						gameObject.SetActive (false);
					}
				}
			}
		}
	}
}
