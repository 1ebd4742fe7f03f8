using UnityEngine;

namespace ZENVOVIK
{
	/// <summary>
	/// Bundle configurator class.
	/// </summary>
	[ExecuteInEditMode]
	public class BundleConfigurator : MonoBehaviour
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BundleConfigurator"/> class.
		/// </summary>
		public BundleConfigurator()
		{}
	}
}
