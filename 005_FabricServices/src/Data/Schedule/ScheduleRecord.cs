/*
 * Wraps a Schedule for table storage and exposes its local id, employee id and week start as
 * columns computed from the wrapped value. The setters discard writes, so these columns always
 * follow Value.
 */
using System;
using SQLite;

namespace Fabric.Services.Data.Schedule
{
	public class ScheduleRecord : JsonRecord<Model.DataObjects.Schedule>
    {
		public ScheduleRecord()
        {
        }

		public ScheduleRecord(Model.DataObjects.Schedule schedule) : base(schedule)
        {
        }

        [PrimaryKey, NotNull]
        public string Id { get => UnNull(Value?.LocalId).ToString(); set { } }

        [NotNull]
        public Guid EmployeeId { get => UnNull(Value?.Employee?.Id); set { } }

        [NotNull]
        public DateTime StartOfWeek { get => UnNull(Value?.StartOfWeek); set { } }
    }
}
