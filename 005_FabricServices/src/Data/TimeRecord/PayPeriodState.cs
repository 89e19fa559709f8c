using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.TimeRecord
{
    /// <summary>
    /// The pay period states as the V4 API sends them (an int), matching PayPeriodStates.
    /// </summary>
    public static class PayPeriodState
    {
        public const int Open = (int)PayPeriodStates.Open;
        public const int Closed = (int)PayPeriodStates.Closed;
    }
}
