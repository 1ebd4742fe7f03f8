/*
 * A trigger under a CashGiver that pays the main character a random cash amount when it enters on
 * foot, then hides the parent pickup.
 */
using UnityEngine;
namespace ZENVOVIK
{ 
	public class CashGiverBase : MonoBehaviour 
	{
		CashGiver cashGiver;

		void Start()
		{
			cashGiver = transform.parent.gameObject.GetComponent<CashGiver> ();
		}

		void OnTriggerEnter(Collider col)
		{
			if (MainManager.MAIN_MANAGER) {
				if (MissionManager.MISSION_MANAGER) {
					if (col.gameObject == MainManager.MAIN_MANAGER.mainCharacter.gameObject) {
						if (MainManager.MAIN_MANAGER.mainCharacter.GetComponent <GenericControllable> ().controllableType == GenericControllable.cControllableType.pedestrian) {
							MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound ();
							cashGiver.gameObject.SetActive (false);
							int cash = 0;
							// Random.Range with integers excludes 100, so the odds are 40% for
							// 100, 30% for 200, 20% for 300 and 10% for 500, averaging 210.
							int cashProbability = Random.Range (0, 100);
							if (cashProbability < 40) {
								cash = 100;
							} else if (cashProbability < 70) {
								cash = 200;
							} else if (cashProbability < 90) {
								cash = 300;
							} else {
								cash = 500;
							}
							MainManager.MAIN_MANAGER.AddNewCash (cash);
						}
					}
				}
			}
		}
	}
}
