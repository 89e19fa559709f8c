/*
 * Defines a single async read of employee schedules for a list of employee ids and a date range.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.Schedules
{
    public interface ISchedulesDataProvider
    {
        Task<IList<EmployeeSchedule>> Request(List<Guid> employeeIds, DateTime fromDate, DateTime toDate);
    }
}
