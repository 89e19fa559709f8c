using System.Linq;
using Fabric.Model.DataObjects;

namespace Fabric.Services
{
    /// <summary>
    /// Comes from the TCConfigTableOption table in V3, corresponds to TCConfig... values in that table. Should only
    /// contain the values that make sense for Mobile.
    /// </summary>
    public enum EntityKind
    {
        /// <summary>
        /// Values are fixed to the V3 table ids, so numbers must not be renumbered.
        /// </summary>
        Employee = 1,
        Location = 2,
        CostCode = 3,
        Equipment = 4,
        Crew = 5,
        LocationGroup = 6,
        CostCodeGroup = 7,
        EquipmentGroup = 8
    }
}
