// Stand-in for the legacy Standard Assets image effects: plain camera components.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour { }
    public class NoiseAndScratches : MonoBehaviour { }
}
