using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// Full cost code record with its translated names.
/// </summary>
[Serializable]
public class CostCodeDetail
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string Description { get; set; }

    public string SpanishName { get; set; }

    public string FrenchName { get; set; }

    public string Notes { get; set; }

    public bool IsActive { get; set; }
}
