/*
 * A property for sale in the store: the component on each store button "PropertyButton_N". It
 * holds the name, description and price the store shows and charges. As an ImageExtended it
 * also has the SetFading the store uses to light up the selected button.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericProperty : ImageExtended
	{
		public string fullName = string.Empty;
		public int price = 0;

		[SerializeField]
		private string m_DescriptionText = string.Empty;

		public string DescriptionText
		{
			get { return m_DescriptionText; }
		}
	}
}
