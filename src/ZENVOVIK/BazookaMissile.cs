/*
 * The bazooka's missile. WeaponManager keeps a single copy under PHY_BULLETS. For each bazooka
 * shot it puts the copy on the bazooka's launch zone, activates it and calls ShootNow. ShootNow
 * aims at a point m_Range units ahead along the launch direction. It clears the old flight,
 * switches the collider off and starts HeavyWeapon's timed blast, delayed collider and trail
 * through Shoot. It then pushes the body with GetForce, m_Speed units per second towards that
 * point. The first blast, on impact or when the timer runs out, explodes the missile once
 * through HeavyWeapon.DisableWeapon. It then stops the missile and hides it until the next shot.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class BazookaMissile : HeavyWeapon
	{
		[SerializeField]
		private float m_Speed = 60;
		[SerializeField]
		private float m_Range = 200;

		public override void ShootNow()
		{
			// A new shot replaces a missile still in flight
			CancelInvoke();
			m_IsDisabled = false;
			inUse = true;

			Collider missileCollider = GetComponent<Collider>();
			if (missileCollider)
			{
				missileCollider.enabled = false; // HeavyWeapon switches it on 0.2 s after launch
			}
			if (m_TrailRenderer)
			{
				m_TrailRenderer.Clear();
			}

			m_RigidBody.isKinematic = false;
			m_RigidBody.velocity = Vector3.zero;
			m_RigidBody.angularVelocity = Vector3.zero;

			Vector3 targetPosition = transform.position + transform.forward * m_Range;
			Shoot(targetPosition);
			m_RigidBody.AddForce(GetForce(targetPosition), ForceMode.VelocityChange);
		}

		protected override Vector3 GetForce(Vector3 targetPosition)
		{
			return (targetPosition - transform.position).normalized * m_Speed;
		}

		protected override void DisableWeapon()
		{
			// Impact and timer both end up here: only the first one explodes
			if (m_IsDisabled)
			{
				return;
			}
			m_IsDisabled = true;
			CancelInvoke();

			base.DisableWeapon();

			m_RigidBody.velocity = Vector3.zero;
			m_RigidBody.angularVelocity = Vector3.zero;
			gameObject.SetActive(false);
		}
	}
}
