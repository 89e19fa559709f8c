/*
 * One day of a time-off request with its start, end, optional work date and hours.
 */
using System;

namespace Fabric.Model.DataObjects.TimeOff;

[Serializable]
public class Date
{
    public int Id { get; set; }

    public DateTime StartDateTimeOffset { get; set; }

    public DateTime? WorkDate { get; set; }

    public DateTime EndDateTimeOffset { get; set; }

    public double DurationInHours { get; set; }
}
