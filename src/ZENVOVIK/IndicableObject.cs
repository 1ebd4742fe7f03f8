/*
 * Base of every object that can carry a minimap indicator. It holds the indicator's type and the
 * two flags that missions and properties use to force the indicator off or on, whatever the
 * object's own state. Subclasses hook into the engine's messages through AwakeExtended and
 * UpdateExtended, which Awake and Update call; a subclass that declares its own Awake or Update
 * replaces these, as in the engine.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class IndicableObject : MonoBehaviour
	{
		/// <summary>
		/// Which kind of indicator this object shows (BoughtProperty sets bought).
		/// </summary>
		public IndicatorType indicatorType;

		/// <summary>
		/// True hides the indicator even while the object is active; IndicatorForcedToEnable wins
		/// over it when both are set.
		/// </summary>
		[HideInInspector]
		public bool IndicatorForcedToDisable = false;

		/// <summary>
		/// True shows the indicator even while the object is hidden or forced off.
		/// </summary>
		[HideInInspector]
		public bool IndicatorForcedToEnable = false;

		void Awake()
		{
			AwakeExtended();
		}

		void Update()
		{
			UpdateExtended();
		}

		/// <summary>
		/// Called from Awake; empty here.
		/// </summary>
		protected virtual void AwakeExtended()
		{
		}

		/// <summary>
		/// Called once per frame from Update; empty here.
		/// </summary>
		protected virtual void UpdateExtended()
		{
		}
	}
}
