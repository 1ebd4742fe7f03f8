/*
 * An indicable object that MiniMapManager can follow with a special marker. It adds the marker's
 * colour and whether the marker stays on the minimap while the object's game object is inactive.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericObject : IndicableObject
	{
		/// <summary>
		/// Colour given to the marker's material when MiniMapManager creates it.
		/// </summary>
		public Color indicatorColor = Color.red;

		/// <summary>
		/// When false, the minimap hides the marker while this game object is inactive.
		/// </summary>
		public bool indicatorEnabledEvenWithGameObjectDisabled = false;
	}
}
