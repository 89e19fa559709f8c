/*
 * Groups the keytabs issued to one employee, each with a serial, issue time and cost code Guid.
 * ToString on the set delegates to ReportAllProperties; Keytab has no override.
 */
using System;
using System.Collections.Generic;
using Fabric.Base;

namespace Fabric.Model.DataObjects;

public class KeytabSet
{
    public Guid EmployeeId { get; set; }

    public string EmployeeName { get; set; }

    public List<Keytab> Keytabs { get; set; }

    public override string ToString() =>
        this.ReportAllProperties();
}

public class Keytab
{
    public string Serial { get; set; }

    public DateTime Issued { get; set; }

    public Guid CostCodeGuid { get; set; }
}
