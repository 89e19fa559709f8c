/*
 * Defines the on-device store of employee schedules, which is removed from, added to and read per
 * employee id.
 */
using System;
using System.Collections.Generic;

using Fabric.Model.DataObjects;
namespace Fabric.Services.Data.Schedules
{
    public interface ISchedulesLocalDataProvider
    {
        void Remove(Guid employeeId);
        void Add(EmployeeSchedule employeeSchedule);
        IList<EmployeeSchedule> Get(Guid employeeId);
    }
}
