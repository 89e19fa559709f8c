/*
 * Company setting enums where extra names alias existing members, so each alias shares one
 * underlying value.
 */
namespace Fabric.Services.Enums
{
    public enum AutoSyncInterval
    {
        Manual,
        Daily,
        FourHours,
        TwoHours,
        /// <summary>
        /// Twelve_Hr equals Manual (0) and is not a separate interval.
        /// </summary>
        Twelve_Hr = Manual,
        EveryDay = Daily,
        EveryFourHour = FourHours,
        EveryTwoHour = TwoHours
    }

    public enum LogLevelStatus
    {
        /// <summary>
        /// NotSet is -1, so Normal is 0 and Extended is 1.
        /// </summary>
        NotSet = -1,
        Normal,
        Extended,
        None = NotSet,
        Verbose = Extended
    }

    public enum DotMode
    {
        None,
        Dot,
        Star,
        UW,
        Display = None,
        Off = None,
        DotLand = Dot,
        Asteriskia = Star,
        Dubbistan = UW
    }
}
