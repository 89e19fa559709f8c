/*
 * One Connect punch sent in a change set; PunchId is null for creates and names the stored raw
 * event for updates, and CostCodeId holds the end-marker id on stop punches.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services
{
    public class Punch
    {
        public PunchType PunchType { get; set; }
        public Guid EmployeeId { get; set; }
        public Guid? LocationId { get; set; }
        public Guid CostCodeId { get; set; }
        public DateTime PunchTime { get; set; }
        public IList<Guid> EquipmentIds { get; set; }
        public string Comments { get; set; }
        public Guid? PunchId { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTimeOffset CreatedDateTimeOffset { get; set; }
    }
}
