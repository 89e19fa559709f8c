/*
 * Defines time off for callers: plan balances, requests filtered by status for the user or for
 * others, and status changes. It also covers submitting a request and returning requests as
 * employee schedules for the scheduler.
 */
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.TimeOff;

public interface ITimeOffRemoteDataProvider
{
    Task<IEnumerable<PlanBalance>> GetPlanBalances(List<Guid> employeeIds);
    Task<IEnumerable<EmployeeRequest>> GetRequestsForSelf(List<RequestStatus> statusList);
    /// <summary>
    /// When employeeGuid is not given it is Guid.Empty.
    /// </summary>
    Task<IEnumerable<EmployeeRequest>> GetRequestsForOthers(List<RequestStatus> statusList, Guid employeeGuid = new Guid());
    Task<IEnumerable<bool>> ChangeRequestStatus(EmployeeRequest employeeRequest, ChangeRequestOperation operation);
    Task<EmployeeRequest> SubmitRequest(EmployeeRequest employeeRequest);
    Task<IEnumerable<EmployeeSchedule>> GetRequestsForScheduler(DateTime startDate, DateTime stopDate, List<Guid> employeeIds);
}
