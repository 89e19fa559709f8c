using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// Employee summary as the native lists and time cards carry it.
/// </summary>
[Serializable]
public class Employee
{
    public Guid EmployeeId { get; set; }

    public string EmployeeFirstName { get; set; }

    public string EmployeeMiddleName { get; set; }

    public string EmployeeLastName { get; set; }

    public string EmployeeSuffix { get; set; }

    public string EmployeeNumber { get; set; }

    public EntryMethods EntryMethod { get; set; }
}
