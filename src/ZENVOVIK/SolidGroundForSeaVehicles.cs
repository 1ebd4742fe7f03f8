/*
 * Marker component; driven SeaVehicles keep forward speed when hitting objects carrying it.
 */
using UnityEngine;

namespace ZENVOVIK
{
public class SolidGroundForSeaVehicles : MonoBehaviour
{
}
}
