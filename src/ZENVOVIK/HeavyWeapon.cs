/*
 * Fires a projectile that explodes on contact and also when m_DestroyTime runs out. Awake caches
 * the body and trail, and Shoot schedules the timed blast and the delayed collider. Both the
 * collision and the timer go through DisableWeapon, which spawns m_Explosion and calls
 * DisableOnDamage on every GenericControllable within m_ExplosionRadius. The first collision
 * cancels the timed blast, and later collisions do nothing.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class HeavyWeapon : GenericWeapon
	{
		protected Rigidbody m_RigidBody;
		protected TrailRenderer m_TrailRenderer;
		protected bool m_IsDisabled;
		[SerializeField]
		protected float m_ExplosionRadius;
		[SerializeField]
		protected float m_DestroyTime;
		[SerializeField]
		protected Transform m_Explosion;
		
		protected virtual void Awake ()
		{
			m_RigidBody = GetComponent<Rigidbody>(); 
			m_TrailRenderer = GetComponent<TrailRenderer>(); 
		}
		
		protected virtual void Shoot (Vector3 targetPosition)
		{
			Invoke("DisableWeapon",m_DestroyTime);
			// The collider is switched on only 0.2 s after launch, through Invoke by method name.
			Invoke("EnableCollider",0.2f);
			m_TrailRenderer.enabled = true; 
		}
		
		protected virtual Vector3 GetForce (Vector3 targetPosition)
		{
			return targetPosition;
		}
		
		protected void OnCollisionEnter (Collision collision)
		{
			if (m_IsDisabled)
			{
				return;
			}
			CancelInvoke("DisableWeapon");
			DisableWeapon();
			m_IsDisabled = true;
		}
		
		protected virtual void DisableWeapon ()
		{
			m_Explosion.Spawn (transform.position);
			Collider[] cols = Physics.OverlapSphere(transform.position,m_ExplosionRadius);
			foreach(Collider col in cols)
			{				
				Debug.Log("Die : "+ col.name + "  " + col.transform.root.name);
				// Looks on the collider first and then on its root, so a hit on a child collider
				// still reaches the owning controllable.
				if(col.GetComponent<GenericControllable>())
				{
					col.GetComponent<GenericControllable>().DisableOnDamage();
				}
				else if(col.transform.root.GetComponent<GenericControllable>())
				{
					col.transform.root.GetComponent<GenericControllable>().DisableOnDamage();
				}
			}
			m_TrailRenderer.enabled = false;
			
			inUse = false; 
		}
		
		protected virtual void EnableCollider ()
		{
			GetComponent<Collider>().enabled = true;
		}
	}
}
