/*
 * Declares two V4 Refit posts that share one request body: a time record summary, and the pay
 * periods of the range with each employee's approvals.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Services.Data.PayPeriod.Dto;
using Fabric.Services.Data.TimeRecord.Dto;
using Refit;

namespace Fabric.Services.Data.TimeRecord
{
    internal interface IApiService
    {
        [Post("/api/v4/TimeRecordSummary")]
        Task<TimeRecordSummaryReturnDto> Get([Header("Authorization")] string auth, [Body] TimeRecordSummaryRequestDto request);

        /// <summary>
        /// The pay periods of the range with each employee's approvals.
        /// </summary>
        [Post("/api/v4/TimeRecordSummary/approvals")]
        Task<List<PayPeriodAndApprovalsSummaryDto>> GetApprovalSummaries([Header("Authorization")] string auth, [Body] TimeRecordSummaryRequestDto request);
    }
}
