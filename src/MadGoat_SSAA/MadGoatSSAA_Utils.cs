/*
 * Holds a camera-cloning helper that redirects the clone to a render texture, and an SRP check
 * that always returns false.
 */
using UnityEngine;

namespace MadGoat_SSAA
{
    public static class MadGoatSSAA_Utils
    {
        public const string ssaa_version = "1.7.2 (+ SRP BETA4)";

        public static void CopyFrom(this Camera current, Camera other, RenderTexture rt)
        {
            current.CopyFrom(other);
            // targetTexture is set after CopyFrom, because the copy would otherwise keep other's
            // target.
            current.targetTexture = rt;
        }
        public static bool DetectSRP()
        {
            return false;
        }
    }
}
