/*
 * Names an expense type and pairs it with its Guid.
 */
using System;

namespace Fabric.Model.DataObjects;

public class ExpenseType
{
    public Guid Guid { get; set; }

    public string Name { get; set; }
}
