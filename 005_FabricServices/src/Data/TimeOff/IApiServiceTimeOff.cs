/*
 * Declares the V4 Refit calls for time off. They cover plan balances per employee and searching
 * requests within a plan. They also cover approving, denying, cancelling and submitting a request,
 * and a scheduler view of requests over a range. Every call takes the Authorization header value
 * as its first argument.
 */
using System.Net.Http;
using Fabric.Services.Data.TimeOff.Dto;
using Refit;

namespace Fabric.Services.Data.TimeOff;

internal interface IApiServiceTimeOff
{
    [Get("/api/v4/Employees/{employeeId}/PlanBalances")]
    Task<IEnumerable<PlanBalanceDto>> PlanBalances([Header("Authorization")] string auth, Guid employeeId);

    /// <summary>
    /// SearchMyRequests and the plain search route both take the plan id in the path and the filter
    /// in the body, and return the same Result shape.
    /// </summary>
    [Post("/api/v4/Plan/{planId}/PlanEmployeeRequests/SearchMyRequests")]
    Task<Result> SearchMyRequests([Header("Authorization")] string auth, int planId, [Body] RequestEmployeeRequestDto request);

    [Post("/api/v4/Plan/{planId}/PlanEmployeeRequests/search")]
    Task<Result> PlanEmployeeRequestsSearch([Header("Authorization")] string auth, int planId, [Body] RequestEmployeeRequestDto request);

    /// <summary>
    /// Approve, Deny and Cancel hand back the raw HttpResponseMessage, so success has to be judged
    /// from that response by the caller.
    /// </summary>
    [Put("/api/v4/Plan/{planId}/PlanEmployeeRequests/Approve")]
    Task<HttpResponseMessage> Approve([Header("Authorization")] string auth, int planId, [Body] ResponseEmployeeRequestDto request);

    [Put("/api/v4/Plan/{planId}/PlanEmployeeRequests/Deny")]
    Task<HttpResponseMessage> Deny([Header("Authorization")] string auth, int planId, [Body] ResponseEmployeeRequestDto request);

    /// <summary>
    /// Cancel PUTs to the bare PlanEmployeeRequests route, the same path Submit POSTs to; only the
    /// HTTP verb tells them apart.
    /// </summary>
    [Put("/api/v4/Plan/{planId}/PlanEmployeeRequests")]
    Task<HttpResponseMessage> Cancel([Header("Authorization")] string auth, int planId, [Body] ResponseEmployeeRequestDto request);

    [Post("/api/v4/Plan/{planId}/PlanEmployeeRequests")]
    Task<ResponseEmployeeRequestDto> Submit([Header("Authorization")] string auth, int planId, [Body] ResponseEmployeeRequestDto request);

    /// <summary>
    /// The listed employees' requests that overlap the range, for the scheduler.
    /// </summary>
    [Post("/api/v4/Plan/{planId}/PlanEmployeeRequests/GetForScheduler")]
    Task<IEnumerable<SchedulerTimeOffRequestDto>> GetForScheduler([Header("Authorization")] string auth, int planId, string startDate, string endDate, [Body] Guid[] employeeIds);
}
