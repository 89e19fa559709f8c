namespace Fabric.ViewModels
{
    /// <summary>
    /// Explicit values keep the numbering fixed if members are reordered.
    /// </summary>
    public enum ClockState
    {
        ClockedIn = 0,
        ClockedOut = 1,
        OnMealBreak = 2
    }

    /// <summary>
    /// Transition states for showing or hiding the clocked-in details panel.
    /// </summary>
    public enum ClockedInDetailState
    {
        StartHiding = 0,
        Hiding = 1,
        Hidden = 2,
        StartShowing = 3,
        Showing = 4,
        Shown = 5
    }
}
