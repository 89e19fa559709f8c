using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// Expense entry; names are carried alongside their ids for display.
/// </summary>
[Serializable]
public class Expense
{
    /// <summary>
    /// Name of employee expense belongs to.
    /// </summary>
    public string EmployeeName { get; set; }

    /// <summary>
    /// Id of employee expense belongs to.
    /// </summary>
    public Guid? EmployeeId { get; set; }

    /// <summary>
    /// Name of expense type
    /// </summary>
    public string TypeName { get; set; }

    /// <summary>
    /// Id of expense type
    /// </summary>
    public Guid? TypeId { get; set; }

    /// <summary>
    /// Name of location expense occurred
    /// </summary>
    public string LocationName { get; set; }

    /// <summary>
    /// Id of location expense occurred
    /// </summary>
    public Guid? LocationId { get; set; }

    /// <summary>
    /// Created Date
    /// </summary>
    public required DateTime CreatedDate { get; set; }

    /// <summary>
    /// Total cost of expense
    /// </summary>
    public decimal Amount { get; set; }

    /// <summary>
    /// Comments
    /// </summary>
    public string Comments { get; set; }

    /// <summary>
    /// Flag indicating if expense was sent
    /// </summary>
    public bool IsSent { get; set; }

    /// <summary>
    /// Id of expense
    /// </summary>
    public Guid? Guid { get; set; }
}
