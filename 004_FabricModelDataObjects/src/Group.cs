/*
 * A named group with its Guid and a quantity; GroupName must be set at creation.
 */
using System;

namespace Fabric.Model.DataObjects;

public class Group
{
    public Guid GroupGuid { get; set; }

    public required string GroupName { get; set; }

    public int Quantity { get; set; }
}
