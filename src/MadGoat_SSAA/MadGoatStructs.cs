/*
 * Holds serializable settings for supersampling, screenshots and panoramas. The Range attributes
 * only limit inspector sliders, and the constructors fill values for profiles built in code.
 */
using UnityEngine;

namespace MadGoat_SSAA
{
    [System.Serializable]
    public class SsaaProfile
    {
        [HideInInspector]
        public float multiplier;

        public bool useFilter;

        [Tooltip("The sharpness of the filtered image (only applied if useShader is true)"), Range(0.0f, 1.0f)]
        public float sharpness;
        [Tooltip("The distance between the samples (only applied if useShader is true)"), Range(0.5f, 2.0f)]
        public float sampleDistance;
        [Tooltip("Which type of filtering to be used (only applied if useShader is true)")]
        public Filter filterType = Filter.BILINEAR;

        /// <summary>
        /// With downsampling off, sharpness and sampleDistance become 0; with it on, they default
        /// to 0.85 and 0.65. filterType stays BILINEAR from its initializer.
        /// </summary>
        public SsaaProfile(float mul, bool useDownsampling)
        {
            multiplier = mul;
            useFilter = useDownsampling;

            sharpness = useDownsampling ? 0.85f : 0.0f;
            sampleDistance = useDownsampling ? 0.65f : 0.0f;
        }

        public SsaaProfile(float mul, bool useDownsampling, Filter filterType, float sharp, float sampleDist)
        {
            multiplier = mul;
            this.filterType = filterType;
            useFilter = useDownsampling;

            // The passed sharpness and distance are kept only when downsampling is on, so (2,
            // false, …, 0.9, 1) still yields 0 and 0.
            sharpness = useDownsampling ? sharp : 0.0f;
            sampleDistance = useDownsampling ? sampleDist : 0.0f;
        }
    }

    [System.Serializable]
    public class ScreenshotSettings
    {
        [HideInInspector]
        public bool takeScreenshot;

        [Range(1, 4)]
        public int screenshotMultiplier = 1;
        public Vector2 outputResolution = new Vector2(1920, 1080);

        public bool useFilter = true;
        [Range(0, 1)]
        public float sharpness = 0.85f;
    }

    [System.Serializable]
    public class PanoramaSettings
    {
        public int panoramaSize;
        [Range(1, 4)]
        public int panoramaMultiplier;

        public bool useFilter = true;
        [Range(0, 1)]
        public float sharpness = 0.85f;

        /// <summary>
        /// Only size and multiplier come from the caller, while useFilter and sharpness keep their
        /// initializers, true and 0.85.
        /// </summary>
        public PanoramaSettings(int size, int mul)
        {
            panoramaMultiplier = mul;
            panoramaSize = size;
        }
    }
}
