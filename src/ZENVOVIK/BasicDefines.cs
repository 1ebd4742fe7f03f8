/*
 * Holds shared static constants, including a distant sentinel position.
 */
using UnityEngine;


namespace ZENVOVIK
{
	public class BasicDefines
	{
		public static string LIBRARY_VERSION = "1.1.2.5";
		
		public static string NOT_DEFINED = "NOT_DEFINED";
		public static Vector3 TOO_FAR_POSITION = 99999 * Vector3.one;
	}
}
