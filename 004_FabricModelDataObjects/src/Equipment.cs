/*
 * Equipment record with a Guid id but string location and type ids; Rate is nullable, so null is
 * distinct from a zero rate.
 */
using System;

namespace Fabric.Model.DataObjects;

public class Equipment
{
    public Guid Id { get; set; }

    public bool IsActive { get; set; }

    public double? Rate { get; set; }

    public string Number { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public string AlternatedId { get; set; }

    public string Notes { get; set; }

    public string LocationId { get; set; }

    public string ImageUrl { get; set; }

    public string EquipmentTypeId { get; set; }
}
