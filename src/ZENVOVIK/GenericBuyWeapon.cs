/*
 * Declares a mission type that adds nothing to GenericMission.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericBuyWeapon : GenericMission
	{

	

	}
}
