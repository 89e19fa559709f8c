using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.TimeRecord
{
    /// <summary>
    /// The state of the time-record data of a pay period as the V4 API sends it (an int), matching
    /// PayPeriodStates.
    /// </summary>
    public static class TimeRecordDataState
    {
        public const int Open = (int)PayPeriodStates.Open;
        public const int Closed = (int)PayPeriodStates.Closed;
    }
}
