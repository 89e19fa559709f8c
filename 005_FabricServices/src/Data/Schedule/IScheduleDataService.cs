/*
 * Defines the entry point that builds a schedule request for employees, a date range and a week
 * start.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.Schedule
{
    public interface IScheduleDataService
    {
        IRequest<Model.DataObjects.Schedule> Request(IEnumerable<Model.DataObjects.EmployeeV2> employees, DateTime fromDate, DateTime toDate, DateTime startOfWeek);
    }
}
