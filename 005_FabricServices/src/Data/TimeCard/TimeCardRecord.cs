/*
 * Wraps a TimeCard as a SQLite row whose key and query columns are computed from the wrapped value
 * rather than stored separately.
 */
using System;
using SQLite;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.TimeCard
{
    public class TimeCardRecord : JsonRecord<Model.DataObjects.TimeCard>
    {
        public TimeCardRecord() : base()
        {
        }

        public TimeCardRecord(Model.DataObjects.TimeCard timeCard) : base(timeCard)
        {
        }

        [PrimaryKey, NotNull]
        public string Id
        {
            get => UnNull(Value?.LocalId).ToString();
            // The setter discards assigned values, so Id, EmployeeId and StartOfWeek always
            // reflect Value.
            set { return; }
        }

        [NotNull]
        public Guid EmployeeId
        {
            get => UnNull(Value?.Employee?.EmployeeId);
            set { return; }
        }

        [NotNull]
        public DateTime StartOfWeek
        {
            get => UnNull(Value?.StartOfWeek);
            set { return; }
        }
    }
}
