/*
 * Declares the Refit calls for time cards. A V3 read returns summarised hours worked for a range
 * and week start. Another reads raw time records for a range. A PUT submits a batch of time record
 * changes for one employee.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Services.Data.TimeCard.Dto;
using Refit;

namespace Fabric.Services.Data.TimeCard
{
    internal interface IApiServiceTimeCard
    {
        /// <summary>
        /// The server's time card weeks for the range.
        /// </summary>
        [Get("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timecard/hoursworked")]
        Task<TimeCardResponseDto> GetCached([Header("Authorization")] string auth, Guid companyId, Guid userId, Guid employeeId, string startDate, string endDate, DayOfWeek startDayOfWeek);

        /// <summary>
        /// Both dates are route segments here, so their string form becomes part of the path rather
        /// than the query.
        /// </summary>
        [Get("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timerecords/{startDate}/{stopDate}")]
        Task<IEnumerable<TimeRecordDto>> GetLive([Header("Authorization")] string auth, Guid companyId, Guid userId, Guid employeeId, string startDate, string stopDate);

        [Put("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timerecords")]
        Task<BatchTimeRecordResponseDto> Submit([Header("Authorization")] string auth, Guid companyId, Guid userId, Guid employeeId, [Body] BatchTimeRecordDto dto);
    }
}
