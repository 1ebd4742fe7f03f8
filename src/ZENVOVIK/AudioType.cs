/*
 * The voice lines PedestrianSound plays through Pedestrian.PlayAudio. It is meant to hide
 * UnityEngine.AudioType inside namespace ZENVOVIK. The values follow the order of the cases in
 * PedestrianSound.PlayAudio.
 */
namespace ZENVOVIK
{
	public enum AudioType
	{
		FallFromBuilding,
		PlayerNearBy,
		StealingCar,
		KilledPedestrian,
		Abuse,
		ProvokePedestrian,
		TriggerEnter,
		TriggerExit
	}
}
