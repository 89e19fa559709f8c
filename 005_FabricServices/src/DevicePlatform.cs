namespace Fabric.Services;

    /// <summary>
    /// Only the two platforms the MAUI app targets.
    /// </summary>
    public enum DevicePlatform
    {
        iOS,
        Android,
        // SignInViewModel (006) also names this one.
        WindowsPhoneStore,
    }
