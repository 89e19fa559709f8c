/*
 * Holds a per-user keyed bag of objects; ToString delegates to the Fabric.Base ReportAllProperties
 * extension.
 */
using System;
using System.Collections.Generic;
using Fabric.Base;

namespace Fabric.Model.DataObjects;

public class Cache
{
    public Guid UserId { get; set; }
    
    public Dictionary<string, Object> Data { get; set; }

    public override string ToString() =>
        this.ReportAllProperties();
}
