/*
 * Defines time card access for callers: a local lookup of one time record, updates and deletes
 * that return a guid, and a multi-employee read with a week start and a useServerCache flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.TimeCard
{
    public interface ITimeCardDataProvider
    {
        Model.DataObjects.TimeRecord GetLocalById(Guid timeRecordId);
        Task<Guid> UpdateTimeRecord(Guid employeeId, Model.DataObjects.TimeRecord timeRecord);
        Task<Guid> DeleteTimeRecord(Guid employeeId, Model.DataObjects.TimeRecord timeRecord);
        Task<List<Model.DataObjects.TimeCard>> GetTimeCards(IEnumerable<Guid> employeeIds, DateTime fromDate, DateTime toDate, DayOfWeek startOfWeek, bool useServerCache);
    }
}
