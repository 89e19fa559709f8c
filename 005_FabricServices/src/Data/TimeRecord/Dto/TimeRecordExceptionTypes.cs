namespace Fabric.Services.Data.TimeRecord.Dto
{
    /// <summary>
    /// The exception bits of a V4 time record summary; the same bits the time card DTOs carry.
    /// </summary>
    [Flags]
    public enum TimeRecordExceptionTypes
    {
        None = 0,
        MissingStartTime = 1,
        MissingStopTime = 2,
        MissingLocation = 4,
        MissingCostCode = 8,
        OverlappingTime = 16,
    }
}
