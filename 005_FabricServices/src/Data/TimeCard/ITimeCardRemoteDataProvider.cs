/*
 * Defines the server side of time cards: two reads of one employee's range, one requiring a week
 * start and one allowing null, plus updating and deleting a single time record.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services.Data.TimeCard
{
    public interface ITimeCardRemoteDataProvider
    {
        Task<IEnumerable<Model.DataObjects.TimeCard>> GetCachedTimeCards(Guid employeeId, DateTime startDate, DateTime stopDate, DayOfWeek startDayOfWeek);
        Task<IEnumerable<Model.DataObjects.TimeCard>> GetLiveTimeCards(Guid employeeId, DateTime startDate, DateTime stopDate, DayOfWeek? startDayOfWeek);
        Task<Guid> UpdateTimeRecord(Guid employeeId, Model.DataObjects.TimeRecord timeRecord);
        Task<Guid> DeleteTimeRecord(Guid employeeId, Model.DataObjects.TimeRecord timeRecord);
    }
}
