using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// Equipment type referenced by EquipmentDetail.Type.
/// </summary>
[Serializable]
public class EquipmentType
{
    /// <summary>
    /// Main identifier
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Name of equipment type
    /// </summary>
    public string Name { get; set; }
}

/// <summary>
/// The property name is lower case. With default System.Text.Json options, matching is
/// case-sensitive.
/// </summary>
public class EquipmentImage
{
    public string url { get; set; }
}
