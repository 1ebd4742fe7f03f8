/*
 * The kind of a GenericMission, set in the inspector. GunStore.OnPurchaseSuccessClick finishes
 * the active mission when it is a PurchaseWeapon mission.
 */
namespace ZENVOVIK
{
	public enum MissionType
	{
		PurchaseWeapon
	}
}
