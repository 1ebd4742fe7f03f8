/*
 * A weapon a pedestrian carries, one child of its WeaponsContainer. It holds the stats the gun
 * store, the pause menu and the shooting read (type, name, sprite, price, damage, accuracy,
 * dispersion, time between shots and bullets per shot) and the inUse and isUnlocked flags.
 * GetActualWeaponLaunchZone returns the point every shot leaves from: the child named
 * "LaunchZone", or the weapon itself when it has none.
 * ShootNow fires the weapon. A rifle or a bazooka fires through WeaponManager.ShootNewPhyBullet
 * for the GenericControllable that carries it. A grenade is not handled by WeaponManager; it
 * waits for the throw animation. Its ShootNow throws a copy of the grenade from the launch zone.
 * When the copy is a HeavyWeapon, HeavyWeapon.Shoot starts its fuse, delayed collider and trail.
 * Once the copy has blown up (HeavyWeapon sets inUse back to false), or after m_ThrowLifeTime
 * seconds, it frees the grenade in the hand (inUse = false) and removes itself.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericWeapon : MonoBehaviour
	{
		public WeaponType type;
		public string gunName;
		public Sprite gunSprite;
		public int price;
		public float damage = 25;
		public float accuracy;
		// Multiplies WeaponManager.GetActualWeaponDispersion for the spread of every bullet.
		public float dispersionFactor = 1;
		public float timeBetweenShoots = 0.2f;
		public int numberOfBullesPerShoot = 1;

		[HideInInspector]
		public bool inUse = false;
		[HideInInspector]
		public bool isUnlocked = false;

		// Grenade throw
		[SerializeField]
		private float m_ThrowSpeed = 15;
		[SerializeField]
		private float m_ThrowLifeTime = 10;

		private Transform m_LaunchZone;
		private GenericWeapon m_ThrownFrom; // On a thrown copy: the grenade in the hand it was thrown from
		private bool m_Thrown = false;
		private float m_ThrownCounter = 0;

		public Transform GetActualWeaponLaunchZone()
		{
			if (!m_LaunchZone || !m_LaunchZone.IsChildOf(transform))
			{
				m_LaunchZone = BasicFunctions.GetTransformInChildsByName(transform, "LaunchZone");
				if (!m_LaunchZone)
				{
					m_LaunchZone = transform;
				}
			}
			return m_LaunchZone;
		}

		public virtual void ShootNow()
		{
			switch (type)
			{
				case WeaponType.Grenade:
					ThrowCopy();
					break;
				case WeaponType.Rifle:
				case WeaponType.Bazooka:
					GenericControllable shooter = GetComponentInParent<GenericControllable>();
					if (shooter && WeaponManager.WEAPON_MANAGER)
					{
						Pedestrian pedestrian = shooter as Pedestrian;
						bool AIShoot = pedestrian != null && pedestrian.weAreAI;
						WeaponManager.WEAPON_MANAGER.ShootNewPhyBullet(AIShoot, shooter, this, "ShootNow");
					}
					else
					{
						Debug.Log("NOTE -> " + name + " has no shooter or no WeaponManager to fire through");
					}
					break;
			}
		}

		private void ThrowCopy()
		{
			Transform launchZone = GetActualWeaponLaunchZone();
			Vector3 throwVelocity = (launchZone.forward + 0.5f * Vector3.up).normalized * m_ThrowSpeed;

			GenericWeapon thrown = Instantiate(this, launchZone.position, launchZone.rotation);
			thrown.transform.parent = null;
			thrown.transform.localScale = transform.lossyScale;
			thrown.m_ThrownFrom = this;
			thrown.m_Thrown = true;
			thrown.m_ThrownCounter = m_ThrowLifeTime;
			thrown.inUse = true;
			thrown.gameObject.SetActive(true);

			Rigidbody body = thrown.GetComponent<Rigidbody>();
			if (body)
			{
				body.isKinematic = false;
				body.useGravity = true;
				body.velocity = throwVelocity;
				body.angularVelocity = Vector3.zero;
			}

			if (thrown is HeavyWeapon)
			{
				// HeavyWeapon switches the collider on 0.2 s after launch, so the copy leaves the
				// hand before it can hit anything.
				Collider thrownCollider = thrown.GetComponent<Collider>();
				if (thrownCollider)
				{
					thrownCollider.enabled = false;
				}
				// HeavyWeapon.Shoot is protected, so it is reached by name, the way HeavyWeapon
				// reaches its own EnableCollider and DisableWeapon.
				thrown.SendMessage("Shoot", launchZone.position + throwVelocity, SendMessageOptions.DontRequireReceiver);
			}
		}

		private void Update()
		{
			if (m_Thrown)
			{
				m_ThrownCounter -= Time.deltaTime;
				if (!inUse || m_ThrownCounter <= 0)
				{
					m_Thrown = false;
					if (m_ThrownFrom)
					{
						m_ThrownFrom.inUse = false;
					}
					m_ThrownFrom = null;
					Destroy(gameObject);
				}
			}
		}
	}
}
