/*
 * One of the 40 bullets WeaponManager pools under PHY_BULLETS and fires for rifles.
 * Shoot puts the bullet on the weapon's launch zone. It sends the bullet along the zone's
 * forward axis, spread at random by WeaponManager.GetActualWeaponDispersion times the weapon's
 * dispersionFactor. Shoot also sets up the bullet's PedestrianKiller as a bullet: the shooter is
 * its killer, and it gets weAreABullet, bulletDirection, the weapon's damage and the bullet speed.
 * Every physics step the bullet moves speed * m_SpeedScale units per second, up to m_Range units.
 * It casts a ray over each step, so it never passes through what it meets. The ray ignores
 * triggers and the shooter's own colliders.
 * On a hit the bullet moves to the hit point and hands the collider to its PedestrianKiller, as
 * if it had entered it. That hurts a Pedestrian through Pedestrian.Hit and skips AI shots at AI.
 * A player's bullet also passes its damage to the Shake of a building tagged BuildingDestroy
 * (hitByBullet), and kills a police officer tagged PoliceAI (EnemyController.Die).
 * The bullet then deactivates itself, as it does at the end of its range. Its own colliders stay
 * off, so physics never adds a second trigger hit.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericPhyBullet : MonoBehaviour
	{
		[SerializeField]
		private float m_Range = 100;
		[SerializeField]
		private float m_SpeedScale = 50; // Shoot's speed 4 flies 200 units per second

		private PedestrianKiller m_PedestrianKiller;
		private TrailRenderer m_TrailRenderer;

		private GameObject m_Shooter;
		private bool m_AIShoot;
		private float m_Damage;
		private float m_Speed;
		private Vector3 m_Direction = Vector3.forward;
		private float m_TravelledDistance;
		private bool m_Flying = false;

		void Awake()
		{
			m_PedestrianKiller = GetComponent<PedestrianKiller>();
			if (!m_PedestrianKiller)
			{
				m_PedestrianKiller = gameObject.AddComponent<PedestrianKiller>();
			}
			m_TrailRenderer = GetComponent<TrailRenderer>();

			// Hits are found by the ray
			foreach (Collider col in GetComponentsInChildren<Collider>(true))
			{
				col.enabled = false;
			}
		}

		void OnDisable()
		{
			m_Flying = false;
		}

		public void Shoot(bool AIShoot, GameObject shooter, GenericWeapon weapon, float speed)
		{
			Transform launchZone = weapon.GetActualWeaponLaunchZone();

			float dispersion = 0;
			if (WeaponManager.WEAPON_MANAGER)
			{
				dispersion = WeaponManager.WEAPON_MANAGER.GetActualWeaponDispersion() * weapon.dispersionFactor;
			}
			m_Direction = (launchZone.forward + dispersion * Random.insideUnitSphere).normalized;

			m_Shooter = shooter;
			m_AIShoot = AIShoot;
			m_Damage = weapon.damage;
			m_Speed = speed;
			m_TravelledDistance = 0;
			m_Flying = true;

			transform.position = launchZone.position;
			transform.rotation = Quaternion.LookRotation(m_Direction);
			if (m_TrailRenderer)
			{
				m_TrailRenderer.Clear();
			}

			m_PedestrianKiller.killer = shooter;
			m_PedestrianKiller.weAreAI = AIShoot;
			m_PedestrianKiller.weAreABullet = true;
			m_PedestrianKiller.bulletDirection = m_Direction;
			m_PedestrianKiller.damage = weapon.damage;
			m_PedestrianKiller.speed = speed; // Pedestrian.Hit needs at least 2
			m_PedestrianKiller.affectsToMainCharacter = AIShoot;
			m_PedestrianKiller.handWeapon = false;
		}

		void FixedUpdate()
		{
			if (!m_Flying)
			{
				return;
			}

			float step = Mathf.Min(m_Speed * m_SpeedScale * Time.deltaTime, m_Range - m_TravelledDistance);

			RaycastHit hit;
			if (CastStep(step, out hit))
			{
				transform.position = hit.point;
				HitObject(hit.collider);
				Finish();
				return;
			}

			transform.position += step * m_Direction;
			m_TravelledDistance += step;
			if (m_TravelledDistance >= m_Range)
			{
				Finish();
			}
		}

		// Nearest collider over this step that is not a trigger and not part of the shooter
		private bool CastStep(float step, out RaycastHit nearestHit)
		{
			nearestHit = new RaycastHit();
			bool found = false;
			if (step <= 0)
			{
				return false;
			}

			RaycastHit[] hits = Physics.RaycastAll(transform.position, m_Direction, step, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);
			foreach (RaycastHit hit in hits)
			{
				if (m_Shooter && hit.collider.transform.IsChildOf(m_Shooter.transform))
				{
					continue;
				}
				if (!found || hit.distance < nearestHit.distance)
				{
					nearestHit = hit;
					found = true;
				}
			}
			return found;
		}

		private void HitObject(Collider col)
		{
			// The killer checks the shooter, AI against AI and the main character itself, then
			// calls Pedestrian.Hit with the bullet's damage at the bullet's position.
			m_PedestrianKiller.SendMessage("OnTriggerEnter", col, SendMessageOptions.DontRequireReceiver);

			if (m_AIShoot)
			{
				return;
			}

			if (col.CompareTag(Tag.BUILDING_DESTROY))
			{
				Shake shake = col.GetComponent<Shake>();
				if (!shake && col.transform.parent)
				{
					shake = col.transform.parent.GetComponent<Shake>();
				}
				if (shake && shake.alive)
				{
					shake.hitByBullet(Mathf.RoundToInt(m_Damage));
				}
			}
			else if (col.CompareTag(Tag.POLICE_AI))
			{
				EnemyController officer = col.GetComponent<EnemyController>();
				if (!officer && col.transform.parent)
				{
					officer = col.transform.parent.GetComponent<EnemyController>();
				}
				if (officer && officer.alive && officer.agent)
				{
					officer.Die(transform);
				}
			}
		}

		private void Finish()
		{
			m_Flying = false;
			gameObject.SetActive(false);
		}
	}
}
