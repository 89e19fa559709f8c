namespace Fabric.Services;

    /// <summary>
    /// Only the two platforms the MAUI app targets.
    /// </summary>
    public enum DevicePlatform
    {
        iOS,
        Android,
    }
