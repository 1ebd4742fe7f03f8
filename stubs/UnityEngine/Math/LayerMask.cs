// Stand-in for the Unity engine: LayerMask value type.
namespace UnityEngine
{
    public struct LayerMask
    {
        private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
    }
}
