/*
 * A job clock serial, the location it was issued to, and when; ToString delegates to
 * ReportAllProperties from Fabric.Base.
 */
using System;
using Fabric.Base;

namespace Fabric.Model.DataObjects;

public class JobClock
{
    public string Serial { get; set; }

    public Guid LocationId { get; set; }

    public string LocationName { get; set; }

    public DateTime Issued { get; set; }

    public override string ToString() =>
        this.ReportAllProperties();
}
