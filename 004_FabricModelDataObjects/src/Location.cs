/*
 * Serializable location with its Guid, number and name.
 */
using System;

namespace Fabric.Model.DataObjects;

[Serializable]
public class Location
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string Name { get; set; }
}
