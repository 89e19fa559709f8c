/*
 * Bundles one batch of punch edits for the server: punches to create, punches to update by
 * PunchId, raw event ids to delete, plus the affected date span and employees.
 */
using Fabric.Model;
using System;
using System.Collections.Generic;

namespace Fabric.Services
{
    public class PunchChangeSet
    {
        public IList<Guid> EmployeeIds { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public IList<Punch> Creates { get; set; }

        public IList<Punch> Updates { get; set; }

        public IList<Guid> Deletes { get; set; }

        public DeviceType DeviceTypeId { get; set; }

        public DateTime ModifiedDate { get; set; }
    }
}
