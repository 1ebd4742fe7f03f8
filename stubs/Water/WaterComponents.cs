// Stand-in for the water components of Unity's standard assets (Water): WaterBase,
// SpecularLighting, PlanarReflection and GerstnerDisplace. The game only adds them to its water
// tiles; nothing is rendered here, so they are empty components.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class WaterBase : MonoBehaviour
    {
    }

    public class SpecularLighting : MonoBehaviour
    {
    }

    public class PlanarReflection : MonoBehaviour
    {
    }

    public class GerstnerDisplace : MonoBehaviour
    {
    }
}
