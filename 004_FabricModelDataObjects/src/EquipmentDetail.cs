using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// Detailed equipment record, with typed ids and a nested type.
/// </summary>
[Serializable]
public class EquipmentDetail
{
    /// <summary>
    /// Main identifier
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Flag if equipment is active
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Equipment number
    /// </summary>
    public string Number { get; set; }

    /// <summary>
    /// Name of equipment
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Description of equipment
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Id of equipment location
    /// </summary>
    public Guid? LocationGuid { get; set; }

    /// <summary>
    /// Equipment type
    /// </summary>
    public EquipmentType Type { get; set; }

    /// <summary>
    /// Alternative Id of equipment (Reserved in UI for "Plate Number")
    /// </summary>
    public string AdditionalId { get; set; }

    /// <summary>
    /// Comments
    /// </summary>
    public string Comments { get; set; }

    /// <summary>
    /// Rate
    /// </summary>
    public float? Rate { get; set; }
}
