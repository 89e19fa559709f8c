/*
 * Caches employee schedules in SQLite as records that wrap the schedule in Value and take their
 * primary key from the employee id. As a result, each employee holds at most one row:
 * InsertOrReplace overwrites that row, Remove deletes it, and Get returns the wrapped values for
 * one employee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Model.DataObjects;
using SQLite;

namespace Fabric.Services.Data.Schedules
{
    using Fabric.Model;

    public class SchedulesLocalDataProvider : ISchedulesLocalDataProvider
    {
        public ISqliteDb Db { get; set; }

        public SchedulesLocalDataProvider(ISqliteDb db)
        {
            Db = db;
        }

        public void Remove(Guid employeeId)
        {
            Db.Delete<EmployeeScheduleRecord>(r => r.EmployeeId == employeeId);
        }

        public void Add(EmployeeSchedule employeeSchedule)
        {
            Db.InsertOrReplace(new EmployeeScheduleRecord(employeeSchedule));
        }

        public IList<EmployeeSchedule> Get(Guid employeeId)
        {
            return
                Db.Select<EmployeeScheduleRecord>(p => p.EmployeeId == employeeId)
                    .Select(p => p.Value)
                    .ToList();
        }
    }

    public class EmployeeScheduleRecord : JsonRecord<EmployeeSchedule>
    {
        public EmployeeScheduleRecord()
        {
        }

        public EmployeeScheduleRecord(EmployeeSchedule schedule) : base(schedule)
        {
        }

        /// <summary>
        /// Both columns are computed from Value, and their empty setters discard whatever the
        /// database assigns when a row is loaded.
        /// </summary>
        [PrimaryKey, NotNull]
        public string Id
        {
            get => UnNull(Value?.EmployeeId).ToString();
            set { }
        }
        [NotNull]
        public Guid EmployeeId
        {
            get => UnNull(Value?.EmployeeId);
            set { }
        }
    }
}
