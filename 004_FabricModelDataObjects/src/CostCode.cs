/*
 * Serializable cost code record with an id, number, type, comments and its name in English, French
 * and Spanish.
 */
using System;

namespace Fabric.Model.DataObjects;

[Serializable]
public class CostCode
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string Name { get; set; }

    public string NameFrench { get; set; }

    public string NameSpanish { get; set; }

    public string Comments { get; set; }

    public string Type { get; set; }
}
