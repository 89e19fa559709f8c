namespace Fabric.ViewModels
{
    /// <summary>
    /// Visual state of a position indicator.
    /// </summary>
    public enum PositionIcon
    {
        Empty,
        Solid,
        Disabled
    }
}
