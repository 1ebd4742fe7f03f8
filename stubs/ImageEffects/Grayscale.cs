// Stand-in for the Grayscale image effect of Unity's standard assets (ImageEffects): a camera
// effect whose enabled flag the game toggles; nothing is rendered here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour
    {
    }
}
