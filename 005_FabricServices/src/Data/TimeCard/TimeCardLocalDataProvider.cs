/*
 * Keeps time cards as TimeCardRecord rows in a SQLite store and reads them back as TimeCard
 * objects, filtered by employee and week start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.TimeCard
{
    public class TimeCardLocalDataProvider : ITimeCardLocalDataProvider
    {
        public ISqliteDb Db { get; set; }
        public TimeCardLocalDataProvider(ISqliteDb db)
        {
            Db = db;
        }

        public void Remove(Guid employeeId)
        {
            Db.Delete<TimeCardRecord>(r => r.EmployeeId == employeeId);
        }

        public IList<Model.DataObjects.TimeCard> Get(Guid employeeId, DateTime from, DateTime to)
        {
            // Both bounds are inclusive, so a card whose StartOfWeek equals from or to is
            // returned.
            return Db.Select<TimeCardRecord>(c => c.EmployeeId == employeeId && c.StartOfWeek >= from && c.StartOfWeek <= to).Select(r => r.Value).ToList();
        }

        public Model.DataObjects.TimeRecord GetById(Guid timeRecordId)
        {
            // Scans every stored card in memory; a null TimeRecords list counts as empty, and null
            // is returned when nothing matches.
            return Db.Select<TimeCardRecord>()
                .Select(x => x.Value)
                .SelectMany(x => x.TimeRecords ?? new List<Model.DataObjects.TimeRecord>())
                .Where(x => x.TimeRecordId == timeRecordId)
                .FirstOrDefault();
        }

        public void Add(Model.DataObjects.TimeCard timeCard)
        {
            // Replaces any row with the same Id, so re-adding a card keeps one row.
            Db.InsertOrReplace(new TimeCardRecord(timeCard));
        }
    }
}
