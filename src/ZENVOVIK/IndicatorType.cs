/*
 * The kind of indicator an IndicableObject shows. BoughtProperty marks owned properties as
 * bought.
 */
namespace ZENVOVIK
{
	public enum IndicatorType
	{
		bought
	}
}
