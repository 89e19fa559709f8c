using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// Employee summary as the V4 API and the schedules carry it.
/// </summary>
[Serializable]
public class EmployeeV2
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string FirstName { get; set; }

    public string MiddleName { get; set; }

    public string LastName { get; set; }

    public string Suffix { get; set; }
}
