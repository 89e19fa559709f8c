/*
 * Stores schedules in the local database as ScheduleRecord rows keyed by the schedule's local id.
 * It reads them back by employee and week start, and can delete every row for one employee.
 */
using Fabric.Model.DataObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fabric.Services.Data.Schedule
{
	public class ScheduleLocalDataProvider : IScheduleLocalDataProvider
	{
		public ISqliteDb Db { get; set; }

		public ScheduleLocalDataProvider(ISqliteDb db)
        {
			Db = db;
        }

		public void Remove(Guid employeeId)
        {
			Db.Delete<ScheduleRecord>(r => r.EmployeeId == employeeId);
		}

		public IList<Model.DataObjects.Schedule> Get(Guid employeeId, DateTime startOfWeek)
        {
			// StartOfWeek must match exactly, so a week start with any different time component
			// finds no rows.
			return Db.Select<ScheduleRecord>(p => p.EmployeeId == employeeId && p.StartOfWeek == startOfWeek).Select(p => p.Value).ToList();
        }

		public void Add(Model.DataObjects.Schedule schedule)
        {
			// Id is the record's primary key, so adding a schedule whose local id is already
			// stored overwrites that row instead of duplicating it.
			Db.InsertOrReplace(new ScheduleRecord(schedule));
        }
	}
}
