/*
 * The kind of a GenericMission, set in the inspector. GunStore.OnPurchaseSuccessClick finishes
 * the active mission when it is a PurchaseWeapon mission. A mission whose kind was never set
 * holds 0, which is no kind, so only a mission set to PurchaseWeapon is finished that way.
 */
namespace ZENVOVIK
{
	public enum MissionType
	{
		PurchaseWeapon = 1
	}
}
