/*
 * Reads time-off data from a remote API and posts request actions to it. The data covers plan
 * balances, the user's own and other employees' requests, and scheduler entries; the actions are
 * approve, deny, cancel and submit. Each call runs inside the base class's WithAuthorization,
 * which hands the lambda an auth value. The lambda builds a new logging HttpClient on the V4 base
 * URL, creates a Refit client and records an analytics event before calling the API. The response
 * DTOs are then mapped to model objects, with request times converted to local time. Apart from
 * the injected services, the calls share no state.
 */
using System.Net;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services.Data.TimeOff.Dto;
using Refit;
using Date = Fabric.Model.DataObjects.TimeOff.Date;
using Condition = Fabric.Services.Data.TimeOff.Dto.Condition;
using Fabric.Services.Data.UserSession;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.TimeOff;

public class TimeOffRemoteDataProvider : BaseRemoteDataProvider, ITimeOffRemoteDataProvider {
    private readonly IAnalyticsService _analyticsService;

    /// <summary>
    /// The URL, date-time and session services go to the base class, and only the analytics service
    /// is kept here.
    /// </summary>
    public TimeOffRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService, ISessionService sessionService, IAnalyticsService analyticsService) : base(apiUrlService, dateTimeService, sessionService) {
        _analyticsService = analyticsService;
    }

    #region PlanBalance
    /// <summary>
    /// Starts one balance call per employee at once and waits for all of them. The balances are
    /// then flattened in employeeIds order. An empty list yields an empty result, a duplicated id
    /// yields duplicated balances, and one failing call faults the whole task.
    /// </summary>
    public async Task<IEnumerable<PlanBalance>> GetPlanBalances(List<Guid> employeeIds) {
        var response = await Task.WhenAll(employeeIds.Select(id => GetPlanBalances(id)));
        return response.SelectMany(r => r).ToList();
    }

    private Task<IEnumerable<PlanBalance>> GetPlanBalances(Guid employeeId) {
        return WithAuthorization(async (auth) => {
            // A new client and handler are created for each call, so no connection or header state
            // carries over between requests.
            var messageHandler = new HttpLoggingHandler();
            var httpClient = new HttpClient(messageHandler) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() };
            var api = RestService.For<IApiServiceTimeOff>(httpClient);
            // Recorded before the request, so the event is logged even when the call fails.
            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.PlanBalances);
            var response = await api.PlanBalances(auth, employeeId);
            return ConvertDto(response);
        });
    }
    #endregion

    #region EmployeeRequest
    /// <summary>
    /// Searches the current user's own requests whose status is in statusList. Unlike
    /// GetRequestsForOthers, a null list is not replaced here, so Select throws on it. Only the
    /// first page of 100 is requested, ordered by minRequestDate.
    /// </summary>
    public Task<IEnumerable<EmployeeRequest>> GetRequestsForSelf(List<RequestStatus> statusList) {
        return WithAuthorization(async (auth) => {
            var httpClient = new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() };
            var api = RestService.For<IApiServiceTimeOff>(httpClient);

            #region create the search parameters to look for self submitted time off requests...

            var requestBody = new RequestEmployeeRequestDto() {
                conditions = new List<Condition> {
                    new Condition() {
                        // Statuses are sent as enum names through ToString, not as their numeric
                        // values.
                        fieldName = "status",
                        inValues = statusList.Select(x => x.ToString()).ToList(),
                        @operator = "in"
                    }
                },
                orderBy = new List<string>() {
                    "minRequestDate",
                },
                groupBy = new List<string>(),
                currentPage = 0,
                pageSize = 100
            };
            #endregion

            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.SearchMyRequests);
            var response = await api.SearchMyRequests(auth, -1, requestBody);
            return ConvertDto(response.results);
        });
    }

    /// <summary>
    /// The default Guid (all zeros) means no employee filter is added. A null statusList becomes an
    /// empty list, so an empty "in" condition is sent.
    /// </summary>
    public Task<IEnumerable<EmployeeRequest>> GetRequestsForOthers(List<RequestStatus> statusList, Guid employeeGuid = new Guid()) {
        statusList ??= new List<RequestStatus>();
        return WithAuthorization(async (auth) => {
            var httpClient = new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() };
            var api = RestService.For<IApiServiceTimeOff>(httpClient);


            #region create the search parameters to look for Others submitted time off requests...
            var requestBody = new RequestEmployeeRequestDto() {
                conditions = new List<Condition> {
                    new Condition() {
                        fieldName = "status",
                        inValues = statusList.Select(x => x.ToString()).ToList(),
                        @operator = "in"
                    }
                },
                orderBy = new List<string>() {
                    "minRequestDate-",
                },
                groupBy = new List<string>(),
                currentPage = 0,
                pageSize = 100
            };

            // Adds an employee condition only when a real guid was passed. inValues is set to an
            // empty list rather than left null.
            if(employeeGuid != new Guid())
            {
                requestBody.conditions.Add(new Condition()
                {
                    fieldName = "employeeGuid",
                    value = employeeGuid.ToString(),
                    @operator = "equals",
                    inValues = new List<string>()
                });
            }

            #endregion

            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.PlanEmployeeRequestsSearch);
            var response = await api.PlanEmployeeRequestsSearch(auth, -1, requestBody);
            return ConvertDto(response.results);
        });
    }

    /// <summary>
    /// Null or empty input returns a new empty list. Otherwise the result is a lazy projection, so
    /// each enumeration builds new PlanBalance objects. IsEligibleForNewRequests defaults to true
    /// when the DTO lacks it.
    /// </summary>
    private IEnumerable<PlanBalance> ConvertDto(IEnumerable<PlanBalanceDto> response) {
        if (response == null || response.Count() == 0) {
            return new List<PlanBalance>();
        }

        return response.Select(x => new PlanBalance {
                EmployeeGuid = x.employeeGuid,
                PlanEmployeeId = x.planEmployeeId,
                PlanName = x.planName,
                PlanType = x.planTypeName,
                AccrualMethod = x.accrualMethod,
                TotalBalance = x.totalBalance,
                CurrentlyRequestedHours = x.currentlyRequestedHours,
                AvailableBalance = x.availableBalance,
                PlanAllowsPartialDayRequests = x.planAllowsPartialDayRequests,
                PlanAllowsNegativeBalance = x.planAllowsNegativeBalance,
                IsEligibleForNewRequests = x.IsEligibleForNewRequests ?? true
            }
        );
    }

    /// <summary>
    /// Same null-or-empty rule as the balance overload. Each item goes through the shared mapper
    /// that SubmitRequest also uses.
    /// </summary>
    private IEnumerable<EmployeeRequest> ConvertDto(IEnumerable<ResponseEmployeeRequestDto> response) {
        if (response == null || response.Count() == 0) {
            return new List<EmployeeRequest>();
        }

        return response.Select(x => {
            return ResponseEmployeeRequestDtoToEmployeeRequest(x);
        });
    }

    /// <summary>
    /// minRequestDate and maxRequestDate are unwrapped with .Value, which throws
    /// InvalidOperationException when either is null, and a null dates list makes Select throw.
    /// ToLocalTime treats an Unspecified-kind value as UTC, so 14:00 becomes 09:00 on a UTC-5
    /// device. Approval, cancel, created, modified and work dates are copied without conversion.
    /// </summary>
    private static EmployeeRequest ResponseEmployeeRequestDtoToEmployeeRequest(ResponseEmployeeRequestDto x) {
        return new EmployeeRequest {
            RequestId = x.id,
            EmployeeGuid = x.employeeGuid,
            PlanEmployeeId = x.planEmployeeId,
            PlanId = x.planId,
            PlanName = x.requestPlanName,
            StartDateTime = x.minRequestDate.Value.ToLocalTime(),
            EndDateTime = x.maxRequestDate.Value.ToLocalTime(),
            TotalHours = x.totalDurationInHours,
            Status = (RequestStatus)x.status,
            IncludeWeekends = x.includeWeekends,
            Dates = x.dates.Select(y => new Date() {
                Id = y.id,
                StartDateTimeOffset = y.startDateTimeOffset.LocalDateTime,
                WorkDate = y.workDate,
                EndDateTimeOffset = y.endDateTimeOffset.LocalDateTime,
                DurationInHours = y.durationInHours
            }).ToList(),
            ApproverApplicationUserId = x.approverApplicationUserId,
            ApprovalDate = x.approvalDate,
            ApproverComments = x.approverComments,
            CancelerApplicationUserId = x.cancelerApplicationUserId,
            CancelDate = x.cancelDate,
            CreatedDate = x.createdDate,
            CreatedByApplicationUserId = x.createdByApplicationUserId,
            ModifiedDate = x.modifiedDate,
            ModifiedByApplicationUserId = x.modifiedByApplicationUserId,
            Comments = x.comments
        };
    }

    /// <summary>
    /// Always returns exactly one element. An operation other than Approve, Deny or Cancel yields
    /// false without any network call.
    /// </summary>
    public async Task<IEnumerable<bool>> ChangeRequestStatus(EmployeeRequest employeeRequest, ChangeRequestOperation operation) {
        switch (operation) {
            case ChangeRequestOperation.Approve:
                return new bool[] { await ApproveRequest(employeeRequest) };
            case ChangeRequestOperation.Deny:
                return new bool[] { await DenyRequest(employeeRequest) };
            case ChangeRequestOperation.Cancel:
                return new bool[] { await CancelRequest(employeeRequest) };
            default:
                return new bool[] { false };
        }
    }

    /// <summary>
    /// Only an exact 200 OK counts as success, so any other 2xx status such as 204 returns false.
    /// Deny and Cancel follow the same pattern against their own endpoints.
    /// </summary>
    private Task<bool> ApproveRequest(EmployeeRequest employeeRequest) {
        return WithAuthorization(async (auth) => {
            var httpClient = new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() };
            var api = RestService.For<IApiServiceTimeOff>(httpClient);
            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.ApproveRequest);
            var response = await api.Approve(auth, -1, employeeRequest.ToEmployeeRequestDto());
            return response.StatusCode == HttpStatusCode.OK;
        });
    }

    private Task<bool> DenyRequest(EmployeeRequest employeeRequest) {
        return WithAuthorization(async (auth) => {
            var httpClient = new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() };
            var api = RestService.For<IApiServiceTimeOff>(httpClient);
            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.DenyRequest);
            var response = await api.Deny(auth, -1, employeeRequest.ToEmployeeRequestDto());
            return response.StatusCode == HttpStatusCode.OK;
        });
    }

    private Task<bool> CancelRequest(EmployeeRequest employeeRequest) {
        return WithAuthorization(async (auth) => {
            var httpClient = new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() };
            var api = RestService.For<IApiServiceTimeOff>(httpClient);
            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.CancelRequest);
            var response = await api.Cancel(auth, -1, employeeRequest.ToEmployeeRequestDto());
            return response.StatusCode == HttpStatusCode.OK;
        });
    }

    /// <summary>
    /// Sends the request converted to its DTO and maps the server's returned request back to a
    /// model. It therefore has the same requirement for non-null min/max dates and dates as the
    /// search results.
    /// </summary>
    public Task<EmployeeRequest> SubmitRequest(EmployeeRequest employeeRequest) {
        return WithAuthorization(async (auth) => {
            var httpClient = new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() };
            var api = RestService.For<IApiServiceTimeOff>(httpClient);
            var dto = employeeRequest.ToEmployeeRequestDto();
            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.SubmitRequest);
            var response = await api.Submit(auth, -1, dto);
            return ResponseEmployeeRequestDtoToEmployeeRequest(response);
        });
    }
    #endregion

    #region Scheduler
    public Task<IEnumerable<EmployeeSchedule>> GetRequestsForScheduler(DateTime startDate, DateTime stopDate, List<Guid> employeeIds) {
        return WithAuthorization(async (auth) => {
            var httpClient = new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() };
            var api = RestService.For<IApiServiceTimeOff>(httpClient);
            _analyticsService.Custom(AnalyticsService.Feature.Schedules, AnalyticsService.Property.APICall, AnalyticsService.Value.GetTimeOffForScheduler);
            // The "s" format gives the sortable pattern yyyy-MM-ddTHH:mm:ss with no offset, so the
            // dates go out in whatever kind the caller passed.
            var dtos = await api.GetForScheduler(auth, -1, startDate.ToString("s"), stopDate.ToString("s"), employeeIds.ToArray());
            var schedules = TimeOffRemoteDataProvider.Map(dtos);
            return schedules;
        });
    }

    /// <summary>
    /// Builds one EmployeeSchedule per distinct employeeGuid, ordered by first appearance in dtos.
    /// Employees with no entries get no schedule. Each schedule is stamped with the local time at
    /// mapping. Every event has IsSchedulerEvent set to false, and the DTO status is cast to
    /// RequestStatus. A null dtos sequence throws.
    /// </summary>
    private static IEnumerable<EmployeeSchedule> Map(IEnumerable<SchedulerTimeOffRequestDto> dtos) {
        var list = new List<EmployeeSchedule>();
        foreach (var data in dtos.GroupBy(d => d.employeeGuid).ToList()) {
            list.Add(new EmployeeSchedule() {
                EmployeeId = data.Key,
                LastRefresh = DateTime.Now,
                ScheduleEvents = data.Select(dto => new ScheduleEvent() {
                    EmployeeId = dto.employeeGuid,
                    Start = dto.start,
                    Stop = dto.end,
                    TitleEnglish = dto.planName,
                    NotesEnglish = dto.planTypeDisplay,
                    Status = (RequestStatus)dto.requestStatus,
                    Duration = dto.duration,
                    IsSchedulerEvent = false
                }).ToList()
            });
        }

        return list;
    }

    #endregion
}
