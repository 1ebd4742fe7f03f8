/*
 * Forces the owned-property indicator on when the saved unlock flag at propertyIndex equals 1, and
 * off otherwise, including when the index is −1 or no config saver exists.
 */
using UnityEngine;

namespace ZENVOVIK
{	
	public class BoughtProperty : IndicableObject
	{
		public int propertyIndex = -1;

		protected override void AwakeExtended()
		{
			indicatorType = IndicatorType.bought;
		}

		protected override  void UpdateExtended()
		{
			bool bought = false;
			if (propertyIndex != -1 && ConfigSaver.CONFIG_SAVER != null && ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[propertyIndex] == 1) {
				bought = true;
			}
			if (bought) {
				IndicatorForcedToDisable = false;
				IndicatorForcedToEnable = true;
			} else {
				IndicatorForcedToDisable = true;
				IndicatorForcedToEnable = false;
			}
		}
	}
}
