using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// Serializable job clock record with the same fields as JobClock.
/// </summary>
[Serializable]
public class JobClockDetail
{
    /// <summary>
    /// Serial number of JobClock
    /// </summary>
    public string Serial { get; set; }

    /// <summary>
    /// Id of location adding JobClock
    /// </summary>
    public Guid LocationId { get; set; }

    /// <summary>
    /// Name of location adding JobClock
    /// </summary>
    public string LocationName { get; set; }

    /// <summary>
    /// Date JobClock was added / issued 
    /// </summary>
    public DateTime Issued { get; set; }
}
