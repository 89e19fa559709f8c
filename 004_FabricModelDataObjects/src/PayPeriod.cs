/*
 * Pay period dates, id, and closed and daily approval flags; Clone gives a shallow copy that
 * callers cast back.
 */
using System;

namespace Fabric.Model.DataObjects;

public class PayPeriod : ICloneable
{
    public DateTime StartDate { get; set; }

    public DateTime StopDate { get; set; }

    public bool IsClosed { get; set; }

    public int Id { get; set; }

    public bool IsDailyApproval { get; set; }

    public object Clone() =>
        MemberwiseClone();
}
