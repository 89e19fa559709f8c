/*
 * Device kinds with explicit numbers from 0 to 13, so an int cast gives a fixed code, for example
 * 6 for iPhone.
 */
using Fabric.Model.DataObjects;

namespace Fabric.Services
{
    /// <summary>
    /// All the device types.
    /// </summary>
    public enum DeviceType
    {
        Unknown = 0,
        Palm = 1,
        WindowsMobile = 2,
        PC = 3,
        Web = 4,
        JobClock = 5,
        iPhone = 6,
        BlackBerry = 7,
        FastTrakker = 8,
        Android = 9,
        WindowsPhone = 10,
        JobClockHornet = 11,
        SyncLinx = 12,
        Connect = 13
    }
}
