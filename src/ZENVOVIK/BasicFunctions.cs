/*
 * Small helpers shared by the whole game: finding a descendant by name, getting or creating a
 * named container object, switching a character's ragdoll on and off, and finding the vehicle or
 * controllable that a transform belongs to.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public static class BasicFunctions
	{
		/// <summary>
		/// The first descendant of parent (children first, then their children, depth first,
		/// inactive ones included) named name; null when there is none. parent itself is not
		/// tested.
		/// </summary>
		public static Transform GetTransformInChildsByName(Transform parent, string name)
		{
			if (parent == null)
			{
				return null;
			}

			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if (child.name == name)
				{
					return child;
				}

				Transform found = GetTransformInChildsByName(child, name);
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}

		/// <summary>
		/// The active object with this name, or a new empty one with it.
		/// </summary>
		public static GameObject CreateContainerIfNotExists(string name)
		{
			GameObject container = GameObject.Find(name);
			if (!container)
			{
				container = new GameObject(name);
			}
			return container;
		}

		/// <summary>
		/// Ragdoll on: every Rigidbody below t (not t's own) stops being kinematic, and the solid
		/// colliders on those bodies are enabled. Trigger colliders are left as they are.
		/// </summary>
		public static void ActivateChildsRigidBody(Transform t)
		{
			SetChildsRigidBody(t, true);
		}

		/// <summary>
		/// Ragdoll off: every Rigidbody below t (not t's own) becomes kinematic, and the solid
		/// colliders on those bodies are disabled, so the animated body does not collide with
		/// itself. Trigger colliders are left as they are.
		/// </summary>
		public static void DesactivateChildsRigidBody(Transform t)
		{
			SetChildsRigidBody(t, false);
		}

		private static void SetChildsRigidBody(Transform t, bool active)
		{
			if (t == null)
			{
				return;
			}

			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);

				Rigidbody childRigidbody = child.GetComponent<Rigidbody>();
				if (childRigidbody)
				{
					childRigidbody.isKinematic = !active;

					Collider[] colliders = child.GetComponents<Collider>();
					for (int c = 0; c < colliders.Length; c++)
					{
						if (!colliders[c].isTrigger)
						{
							colliders[c].enabled = active;
						}
					}
				}

				SetChildsRigidBody(child, active);
			}
		}

		/// <summary>
		/// The GenericVehicle on t or on the nearest of its parents; null when there is none.
		/// </summary>
		public static GenericVehicle GetParentGenericVehicle(this Transform t)
		{
			while (t != null)
			{
				GenericVehicle vehicle = t.GetComponent<GenericVehicle>();
				if (vehicle)
				{
					return vehicle;
				}
				t = t.parent;
			}
			return null;
		}

		/// <summary>
		/// The GenericControllable on t or on the nearest of its parents; null when there is none.
		/// </summary>
		public static GenericControllable GetParentGenericControllable(Transform t)
		{
			while (t != null)
			{
				GenericControllable controllable = t.GetComponent<GenericControllable>();
				if (controllable)
				{
					return controllable;
				}
				t = t.parent;
			}
			return null;
		}
	}
}
