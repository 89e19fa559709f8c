/*
 * Lets a screen report a clock-in with the chosen location and cost code.
 */
using System;

namespace Fabric.ViewModels
{
    public interface IClockInCallback
    {
        void OnClockInPressed(string locationName, Guid locationId, string costCodeName, Guid costCodeId);
    }
}
