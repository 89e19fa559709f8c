/*
 * A recently used item with its Guid and Kind; Title must be set at creation.
 */
using System;

namespace Fabric.Model.DataObjects;

public class RecentEntity
{
    public Guid Guid { get; set; }

    public required string Title { get; set; }

    public int Kind { get; set; }
}
