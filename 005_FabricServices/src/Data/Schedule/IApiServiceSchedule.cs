/*
 * Declares the Refit GET that reads shifts for several employees at once, and the reply shape that
 * groups shifts by employee id. CollectionFormat.Multi repeats the employeeIds query key once per
 * id instead of joining the ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;

namespace Fabric.Services.Data.Schedule
{
    internal interface IApiServiceSchedule
    {
        /// <summary>
        /// The shifts of each listed employee between the two dates.
        /// </summary>
        [Get("/v3/companies/{companyId}/users/{userId}/schedule/shifts")]
        Task<IEnumerable<EmployeeShiftsDto>> GetShifts([Header("Authorization")] string auth, Guid companyId, Guid userId, [Query(CollectionFormat.Multi)] Guid[] employeeIds, string startDate, string endDate);
    }

    /// <summary>
    /// One employee's part of the reply; the provider matches it back to a requested employee by
    /// employeeId.
    /// </summary>
    internal class EmployeeShiftsDto
    {
        public Guid employeeId { get; set; }
        public List<Model.DataObjects.Shift> shifts { get; set; }
    }
}
