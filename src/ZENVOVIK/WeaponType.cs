/*
 * The kind of a GenericWeapon, which decides how it fires (WeaponManager.ShootNewPhyBullet,
 * GenericWeapon.ShootNow) and which camera preset RaceCamera uses. None is for a weapon that
 * does not shoot.
 */
namespace ZENVOVIK
{
	public enum WeaponType
	{
		None,
		Rifle,
		Grenade,
		Bazooka
	}
}
