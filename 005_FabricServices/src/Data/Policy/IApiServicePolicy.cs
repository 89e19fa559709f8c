/*
 * Declares the Refit client for policy checks. A V3 GET reports whether one policy run has
 * finished for an employee's range. A V4 POST sends time record statuses and gets them back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Services.Data.Policy.Dto;
using Fabric.Services.Data.Timesheet.Dto;
using Refit;

namespace Fabric.Services.Data.Policy
{
    internal interface IApiServicePolicy
    {
        /// <summary>
        /// startDate, endDate and rowKeys have no route placeholder, so Refit sends them as query
        /// values.
        /// </summary>
        [Get("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/policystatus")]
        Task<PolicyStatusResponseDto> GetPolicyStatus([Header("Authorization")] string auth, Guid companyId, Guid userId, Guid employeeId, string startDate, string endDate, Guid rowKeys);

        [Post("/api/v4/timerecordstatus/multiple")]
        Task<List<TimeRecordStatusDto>> GetStatuses([Header("Authorization")] string auth, [Body] List<TimeRecordStatusDto> statuses);
    }
}
