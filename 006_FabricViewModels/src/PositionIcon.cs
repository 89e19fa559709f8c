namespace Fabric.ViewModels
{
    /// <summary>
    /// Visual state of a position indicator.
    /// </summary>
    public enum PositionIcon
    {
        Empty,
        Solid,
        Disabled,
        // The drawable names TimeClockFragment (007) uses: no fix yet, a fix, location off.
        LocationN = Empty,
        outline_gps_fixed_24 = Solid,
        Database = Disabled
    }
}
