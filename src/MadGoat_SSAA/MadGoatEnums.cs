/*
 * Groups five option enumerations; only the panorama sizes carry explicit values, and the rest
 * number from zero in declaration order.
 */
namespace MadGoat_SSAA
{
    /// <summary>
    /// Casting a member to int gives its edge length, e.g. Square1024 yields 1024.
    /// </summary>
    public enum EditorPanoramaRes
    {   Square128 = 128,
        Square256 = 256,
        Square512 = 512,
        Square1024 = 1024,
        Square2048 = 2048,
        Square4096 = 4096
    }

    public enum Mode
    {
        SSAA,
        ResolutionScale,
        PerAxisScale,
        AdaptiveResolution,
        Custom
    }

    public enum SSAAMode
    {
        SSAA_OFF,
        SSAA_HALF,
        SSAA_X2,
        SSAA_X4
    }

    public enum Filter
    {
        NEAREST_NEIGHBOR,
        BILINEAR,
        BICUBIC
    }

    public enum ImageFormat
    {
        JPG,
        PNG,
        EXR
    }
}
