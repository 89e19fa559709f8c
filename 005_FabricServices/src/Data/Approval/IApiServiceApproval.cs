/*
 * Declares the remote approval endpoints as a Refit interface, from which Refit builds the HTTP
 * client. Route tokens such as {payPeriodId} are filled from the parameters of the same name. The
 * first argument is sent as the Authorization header, and [Body] arguments are serialized into the
 * request body. The v4 calls either return time-card summaries for a pay period id and a list of
 * employee GUID strings, or post approve and unapprove requests for a pay period or a single day.
 * The legacy region uses v3 routes keyed by company, user and employee GUIDs.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Services.Data.Approval.Dto;
using Refit;

namespace Fabric.Services.Data.Approval
{
    internal interface IApiServiceApproval
    {
        /// <summary>
        /// The pay period id goes into the route, and the employee GUIDs go into the body as a
        /// string array.
        /// </summary>
        [Post("/api/v4/TimeCardSummary/payperiod/{payPeriodId}")]
        Task<IEnumerable<PayPeriodTimeCardSummaryResponseDto>> PayPeriodTimeCardSummary([Header("Authorization")]string authorization,
                                                                                         double payPeriodId,
                                                                                         [Body]string[] employeeGuids);

        /// <summary>
        /// Same shape as PayPeriodTimeCardSummary, but it returns per-day summaries as a different
        /// DTO type.
        /// </summary>
        [Post("/api/v4/DailyTimeCardSummary/payperiod/{payPeriodId}")]
        Task<IEnumerable<DailyTimeCardSummaryResponseDto>> DailyTimeCardSummary([Header("Authorization")]string authorization,
                                                                                double payPeriodId,
                                                                                [Body]string[] employeeGuids);

        /// <summary>
        /// Returns the raw HttpResponseMessage instead of a deserialized DTO, so the caller must
        /// check the status code itself.
        /// </summary>
        [Post("/api/v4/DailyApprovals/approve")]
        Task<HttpResponseMessage> DailyApprove([Header("Authorization")]string authorization,
                                               [Body]DailyChangeApprovalRequestDto body);

        /// <summary>
        /// Takes the same request DTO as DailyApprove; only the route tells approving from
        /// unapproving.
        /// </summary>
        [Post("/api/v4/DailyApprovals/unapprove")]
        Task<HttpResponseMessage> DailyUnapprove([Header("Authorization")]string authorization,
                                                 [Body]DailyChangeApprovalRequestDto body);

        /// <summary>
        /// The pay-period counterpart of DailyApprove, with its own request DTO and a raw response
        /// that the caller must check.
        /// </summary>
        [Post("/api/v4/approvals/approve")]
        Task<HttpResponseMessage> PayPeriodApprove([Header("Authorization")]string authorization,
                                                   [Body]PayPeriodChangeApprovalRequestDto body);

        [Post("/api/v4/approvals/unapprove")]
        Task<HttpResponseMessage> PayPeriodUnapprove([Header("Authorization")]string authorization,
                                                     [Body]PayPeriodChangeApprovalRequestDto body);

        #region legacy
        /// <summary>
        /// companyId and userId fill the route, while employeeId and payPeriodId are sent as
        /// query-string parameters.
        /// </summary>
        [Get("/v3/companies/{companyId}/users/{userId}/approvals")]
        Task<IEnumerable<ApprovalStateDto>> GetApprovalState([Header("Authorization")]string authorization,
                                                             System.Guid companyId,
                                                             System.Guid userId,
                                                             [Query("employeeId")]System.Guid employeeId,
                                                             [Query("payPeriodId")]double payPeriodId);

        /// <summary>
        /// Takes payPeriod as an int query value, unlike the double pay period ids in the v4
        /// routes.
        /// </summary>
        [Get("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timecard/summary")]
        Task<TimeCardSummaryResponseDto> LegacyTimeCardSummary([Header("Authorization")]string authorization,
                                                               System.Guid companyId,
                                                               System.Guid userId,
                                                               System.Guid employeeId,
                                                               [Query("payPeriod")]int payPeriod);

        /// <summary>
        /// Unlike the v4 approve routes, this returns a typed DTO, so Refit deserializes the body
        /// and reports a non-success status as an exception.
        /// </summary>
        [Post("/v3/companies/{companyId}/users/{userId}/approvals/{employeeId}")]
        Task<ChangeApprovalResponseDto> LegacyApprovePayPeriod([Header("Authorization")]string authorization,
                                                               System.Guid companyId,
                                                               System.Guid userId,
                                                               System.Guid employeeId,
                                                               [Body]ChangeApprovalRequestDto body);
        #endregion
    }
}
