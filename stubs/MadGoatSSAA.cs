// Replacement for MadGoat SSAA's main component (MadGoat_SSAA.MadGoatSSAA): the settings that
// DebugData reads and MadGoatSSAA_Adv inherits; it renders nothing.
using UnityEngine;

namespace MadGoat_SSAA
{
    public class MadGoatSSAA : MonoBehaviour
    {
        public Mode renderMode = Mode.SSAA;
        public float multiplier = 1f;
        public bool ssaaUltra;
    }
}
