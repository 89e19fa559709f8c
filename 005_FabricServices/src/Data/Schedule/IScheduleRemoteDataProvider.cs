/*
 * Defines the server read that turns employees and a date range into schedules stamped with a week
 * start.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services.Data.Schedule
{
    public interface IScheduleRemoteDataProvider
    {
        Task<IEnumerable<Model.DataObjects.Schedule>> Get(IEnumerable<Model.DataObjects.EmployeeV2> employees, DateTime fromDate, DateTime toDate, DateTime startOfWeek);
    }
}
