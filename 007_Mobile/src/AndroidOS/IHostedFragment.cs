namespace Mobile.AndroidOS;

/// <summary>
/// Lets a hosted fragment consume back presses before the host does.
/// </summary>
public interface IHostedFragment
{
    /// <summary>
    /// Handle back button press.
    /// </summary>
    /// <returns>True, if yes. False, to bubble up.</returns>
    bool BackPressed();
}
