namespace Fabric.ViewModels
{
    /// <summary>
    /// Explicit values keep the numbering fixed if members are reordered.
    /// </summary>
    public enum ClockState
    {
        ClockedIn = 0,
        ClockedOut = 1,
        OnMealBreak = 2,
        // Second names: the TimeClock page (002) and the Android screens (007) use these.
        Clocked = ClockedIn,
        Out = ClockedOut,
        MealBreak = OnMealBreak,
        OnBreak = OnMealBreak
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
        Shown = 5,
        // The names TimeClockFragment (007) uses: a tap asks to start showing or hiding, and the
        // fragment reports its animation and the end state back.
        TapToHideDetails = StartShowing,
        AnimatingDetailsIn = Showing,
        DetailsPanelShowing = Shown,
        TapToExpandDetails = StartHiding,
        AnimatingDetailsBack = Hiding,
        DetailsPanelHidden = Hidden
    }
}
