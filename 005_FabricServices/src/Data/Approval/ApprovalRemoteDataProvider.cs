/*
 * Calls the approval REST endpoints through Refit and turns their JSON replies into the model
 * objects used for pay-period and daily approval. Every network method runs inside
 * WithAuthorization from the base class, which hands the lambda an auth value. Inside, a new
 * HttpClient with an HttpLoggingHandler is built for each call, with a V3 or V4 base address from
 * IApiUrlService. V3 calls also pass the session's CompanyId and EmployeeId along with the target
 * employee. Static helpers map the server's status strings to booleans and enums and throw
 * ServiceException on strings they don't know.
 */
using System.Net;
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.Approval.Dto;
using Fabric.Services.Data.Shared;
using Fabric.Services.Data.UserSession;
using Refit;

namespace Fabric.Services.Data.Approval;

/// <summary>
/// _apiUrlService and _session are not declared here, so they come from BaseRemoteDataProvider; the
/// only state this class adds is the analytics service.
/// </summary>
public class
    ApprovalRemoteDataProvider : BaseRemoteDataProvider, IApprovalRemoteDataProvider
{
    /// <summary>
    /// Used to record an APICall custom event before most requests; the two V4 change-approval
    /// methods send none.
    /// </summary>
    private readonly IAnalyticsService _analyticsService;

    public ApprovalRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService,
        ISessionService sessionService, IAnalyticsService analyticsService) : base(apiUrlService, dateTimeService,
        sessionService)
    {
        _analyticsService = analyticsService;
    }

    /// <summary>
    /// Employee GUIDs go to the server as strings, while startDate, stopDate and currentOrPrevious
    /// are never sent and are only copied onto every returned row.
    /// </summary>
    public Task<List<PayPeriodApprovalSummary>> PayPeriodTimeCardSummary(int payPeriodId,
        List<Guid> employeeGuids, bool isPayPeriodClosed, int currentOrPrevious, DateTime startDate,
        DateTime stopDate)
    {
        return WithAuthorization(async auth =>
        {
            var provider = RestService.For<IApiServiceApproval>(new HttpClient(new HttpLoggingHandler())
                { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });
            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall,
                AnalyticsService.Value.ApprovalTimeCardSummary);
            var response = await provider.PayPeriodTimeCardSummary(auth, payPeriodId,
                employeeGuids.Select(x => x.ToString()).ToArray());
            // isDaily is false here, so the row dates come from the startDate and stopDate
            // arguments, and both must be non-null or the .Value read throws.
            return FromTimeCardSummaryDto(response, payPeriodId, false, isPayPeriodClosed, startDate, stopDate,
                currentOrPrevious);
        });
    }

    /// <summary>
    /// Passes isDaily true with null dates, so each row's start and stop are both taken from its
    /// own workDateTime.
    /// </summary>
    public Task<List<PayPeriodApprovalSummary>> DailyTimeCardSummary(int payPeriodId,
        List<Guid> employeeGuids, bool isPayPeriodClosed)
    {
        return WithAuthorization(async auth =>
        {
            var provider = RestService.For<IApiServiceApproval>(new HttpClient(new HttpLoggingHandler())
                { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });
            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall,
                AnalyticsService.Value.DailyApprovalTimeCardSummary);
            var response = await provider.DailyTimeCardSummary(auth, payPeriodId,
                employeeGuids.Select(x => x.ToString()).ToArray());
            return FromTimeCardSummaryDto(response, payPeriodId, true, isPayPeriodClosed, null, null, null);
        });
    }

    /// <summary>
    /// Uses the V3 endpoint and only reports whether the first approval state returned is
    /// "Approved".
    /// </summary>
    public Task<bool> IsPeriodApproved(Guid employeeId, int payPeriodId)
    {
        return WithAuthorization(async auth =>
        {
            var provider = RestService.For<IApiServiceApproval>(new HttpClient(new HttpLoggingHandler())
                { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });
            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall,
                AnalyticsService.Value.ApprovalGetApprovalState);
            var response = await provider.GetApprovalState(auth, _session.CompanyId, _session.EmployeeId,
                employeeId,
                payPeriodId);
            return IsApproved(response);
        });
    }

    /// <summary>
    /// Null or empty input gives false; otherwise only the first element counts, compared ignoring
    /// case, so "approved" also gives true.
    /// </summary>
    private static bool IsApproved(IEnumerable<ApprovalStateDto> response)
    {
        if (response == null || !response.Any())
            return false;
        else
            return response.First().approvalAction.Equals("Approved", StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// The DailyApprovalType enum is sent as its integer value. The result is true only for status
    /// 200, so any other code, 204 included, gives false.
    /// </summary>
    public Task<bool> ChangePayPeriodApproval(Guid employeeId, long payPeriodId, bool isApproving,
        int deviceType, string signature, DailyApprovalType approvalType)
    {
        return WithAuthorization(async auth =>
        {
            var provider = RestService.For<IApiServiceApproval>(new HttpClient(new HttpLoggingHandler())
                { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });

            var request = new PayPeriodChangeApprovalRequestDto
            {
                employeeGuid = employeeId.ToString(),
                payPeriodId = payPeriodId,
                approvalType = (int)approvalType,
                deviceType = deviceType,
                signature = signature
            };

            HttpResponseMessage response;
            // Both endpoints take the same request body; only the route differs.
            if (isApproving)
                response = await provider.PayPeriodApprove(auth, request);
            else
                response = await provider.PayPeriodUnapprove(auth, request);

            return response.StatusCode == HttpStatusCode.OK;
        });
    }

    /// <summary>
    /// Same flow as ChangePayPeriodApproval, but the request names a work date instead of a pay
    /// period id.
    /// </summary>
    public Task<bool> ChangeDailyApproval(Guid employeeId, DateTime date, bool isApproving, int deviceType,
        string signature, DailyApprovalType approvalType)
    {
        return WithAuthorization(async auth =>
        {
            var provider = RestService.For<IApiServiceApproval>(new HttpClient(new HttpLoggingHandler())
                { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });

            var request = new DailyChangeApprovalRequestDto
            {
                employeeGuid = employeeId.ToString(),
                workDate = date,
                approvalType = (int)approvalType,
                deviceType = deviceType,
                signature = signature
            };

            HttpResponseMessage response;
            if (isApproving)
                response = await provider.DailyApprove(auth, request);
            else
                response = await provider.DailyUnapprove(auth, request);

            return response.StatusCode == HttpStatusCode.OK;
        });
    }
    
    /// <summary>
    /// Fixed to ApprovalPayPeriod.Current; LegacyPreviousSummary does the same with Previous.
    /// </summary>
    public async Task<PayPeriodSummary> LegacyCurrentSummary(Guid employeeId)
    {
        return await LegacyPayPeriodTimeCardSummary(employeeId, ApprovalPayPeriod.Current);
    }

    public async Task<PayPeriodSummary> LegacyPreviousSummary(Guid employeeId)
    {
        return await LegacyPayPeriodTimeCardSummary(employeeId, ApprovalPayPeriod.Previous);
    }

    /// <summary>
    /// The ApprovalPayPeriod value is sent as its integer, and the reply is converted by
    /// LegacyFromSummaryResponseDto.
    /// </summary>
    public Task<PayPeriodSummary> LegacyPayPeriodTimeCardSummary(Guid employeeId,
        ApprovalPayPeriod currentOrPrevious)
    {
        return WithAuthorization(async auth =>
        {
            var provider = RestService.For<IApiServiceApproval>(new HttpClient(new HttpLoggingHandler())
                { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });
            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall,
                AnalyticsService.Value.ApprovalTimeCardSummary);
            var response = await provider.LegacyTimeCardSummary(auth, _session.CompanyId,
                _session.EmployeeId, employeeId, (int)currentOrPrevious);
            return LegacyFromSummaryResponseDto(response);
        });
    }

    /// <summary>
    /// The approval type is sent as the enum's name string and the pay period as its integer
    /// offset.
    /// </summary>
    public Task<Model.DataObjects.ChangeApproval> LegacyChangePayPeriodApproval(Guid employeeId,
        ApprovalPayPeriod payPeriod, bool approve, string deviceType, string signature, string mimetype,
        ApprovalType approvalType)
    {
        return WithAuthorization(async auth =>
        {
            var provider = RestService.For<IApiServiceApproval>(new HttpClient(new HttpLoggingHandler())
                { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });

            var request = new ChangeApprovalRequestDto
            {
                approve = approve,
                approvalType = approvalType.ToString(),
                payPeriodOffset = (int)payPeriod,
                deviceType = deviceType,
                signature = signature,
                mimetype = mimetype
            };

            _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall,
                AnalyticsService.Value.ApprovalApprovePayPeriod);
            var response = await provider.LegacyApprovePayPeriod(auth, _session.CompanyId,
                _session.EmployeeId, employeeId, request);
            // The check is exact and case-sensitive. Any other result, such as "InvalidApprover",
            // is thrown as an ApprovalException carrying that code, so a returned ChangeApproval
            // always has Result Success.
            if (response.result != "Success")
                throw new ApprovalException(response.result, $"Approve result was \"{response.result}\"");
            
            return ToDataObject(response);
        });
    }

    /// <summary>
    /// Reads the employee and supervisor availability strings the same way; either one can throw
    /// ServiceException if it is unknown.
    /// </summary>
    private static Model.DataObjects.ChangeApproval ToDataObject(ChangeApprovalResponseDto dto)
    {
        var (isEmployeeApproved, canEmployeeChangeApproval) =
            ParseApprovalAvailability(dto.approvalAvailability);
        var (isSupervisorApproved, canSupervisorChangeApproval) =
            ParseApprovalAvailability(dto.supervisorApprovalAvailability);
        return new Model.DataObjects.ChangeApproval
        {
            IsEmployeeApproved = isEmployeeApproved,
            CanEmployeeChangeApproval = canEmployeeChangeApproval,
            IsSupervisorApproved = isSupervisorApproved,
            CanSupervisorChangeApproval = canSupervisorChangeApproval,
            Result = ParseChangeApprovalResult(dto.result)
        };
    }

    /// <summary>
    /// Returns (isApproved, canChangeApproval). For example, "LockedForUnapproval" gives (true,
    /// false): approved but no longer changeable. Null or blank gives (false, false), the same as
    /// "LockedForApproval". Matching is case-sensitive, and any other text throws.
    /// </summary>
    private static (bool isApproved, bool canChangeApproval) ParseApprovalAvailability(string availability)
    {
        if (string.IsNullOrWhiteSpace(availability))
            return (false, false);

        return availability switch
        {
            "Approved" => (true, true),
            "NotApproved" => (false, true),
            "LockedForApproval" => (false, false),
            "LockedForUnapproval" => (true, false),
            _ => throw new ServiceException($"Unrecognized approval availability: {availability}")
        };
    }

    /// <summary>
    /// Exact string match to the enum. A null or unknown result falls to the discard arm and throws
    /// ServiceException.
    /// </summary>
    private static ChangeApprovalResult ParseChangeApprovalResult(string result)
    {
        return result switch
        {
            "Success" => ChangeApprovalResult.Success,
            "GeneralFailure" => ChangeApprovalResult.GeneralFailure,
            "InvalidPayPeriodOffset" => ChangeApprovalResult.InvalidPayPeriodOffset,
            "InvalidApprovalType" => ChangeApprovalResult.InvalidApprovalType,
            "AuthorizationFailure" => ChangeApprovalResult.AuthorizationFailure,
            "InvalidApprover" => ChangeApprovalResult.InvalidApprover,
            "InvalidPayPeriodState" => ChangeApprovalResult.InvalidPayPeriodState,
            "InvalidApprovalState" => ChangeApprovalResult.InvalidApprovalState,
            _ => throw new ServiceException($"Unrecognized approval result: {result}")
        };
    }

    /// <summary>
    /// Builds one summary per DTO, in input order; an empty response gives an empty list. Decimal
    /// hours are cast to double.
    /// </summary>
    public static List<PayPeriodApprovalSummary> FromTimeCardSummaryDto(
        IEnumerable<PayPeriodTimeCardSummaryResponseDto> response,
        int payPeriodId, bool isDaily, bool isPayPeriodClosed, DateTime? startDate, DateTime? stopDate,
        int? currentOrPrevious)
    {
        var result = new List<PayPeriodApprovalSummary>();

        foreach (var summary in response)
        {
            var problems = TimeCardDtoConversions.RecordProblemsFromExceptionDtoList(summary.timeCardExceptions);
            // When the meal-break strings yield a problem, it is appended after the time-record
            // problems.
            var mealBreakProblem =
                TimeCardDtoConversions.MealBreakProblemFromExceptionsString(summary.mealBreakExceptions);
            if (mealBreakProblem != null)
                problems.Add(mealBreakProblem);

            // Change rules, traced: with the period open and time records present,
            // hasEmployeeApproval true, hasSupervisorApproval false and hasSignoffApproval true
            // give CanEmployeeChangeApproval false (false || (true && false)) and
            // CanSupervisorChangeApproval true (true || false). A closed period or no time records
            // makes both false.
            result.Add(new PayPeriodApprovalSummary
            {
                Employee = new EmployeeV2
                {
                    Id = summary.employeeGuid,
                    Number = summary.employeeNumber,
                    FirstName = summary.firstName,
                    MiddleName = summary.middleName,
                    LastName = summary.lastName
                },
                Reg = (double)summary.regularHours,
                OT1 = (double)summary.oT1Hours,
                OT2 = (double)summary.oT2Hours,
                Break = (double)summary.unpaidHours,
                HasEmployeeApproval = summary.hasEmployeeApproval,
                HasSupervisorApproval = summary.hasSupervisorApproval,
                HasSignOffApproval = summary.hasSignoffApproval,
                Problems = problems,
                IsDailyApprovals = isDaily,
                PayPeriodId = payPeriodId,
                IsClosed = isPayPeriodClosed,
                StartDate = isDaily ? ((DailyTimeCardSummaryResponseDto)summary).workDateTime : startDate!.Value,
                StopDate = isDaily ? ((DailyTimeCardSummaryResponseDto)summary).workDateTime : stopDate!.Value,
                CurrentOrPreviousPayPeriod = currentOrPrevious,
                CanEmployeeChangeApproval = !isPayPeriodClosed && summary.hasTimeRecords &&
                                            (!summary.hasEmployeeApproval ||
                                             (!summary.hasSupervisorApproval && !summary.hasSignoffApproval)),
                CanSupervisorChangeApproval = !isPayPeriodClosed && summary.hasTimeRecords &&
                                              (!summary.hasSupervisorApproval || !summary.hasSignoffApproval)
            });
        }

        return result;
    }

    /// <summary>
    /// response.employee and response.currentPayPeriod are dereferenced, so both must be present.
    /// IsClosed is true only for the exact state "Closed". The dates always come from
    /// currentPayPeriod, and the stop date goes through ToEndOfDay. Nullable hour values are copied
    /// as they are.
    /// </summary>
    public static PayPeriodSummary LegacyFromSummaryResponseDto(TimeCardSummaryResponseDto response)
    {
        var (isEmployeeApproved, canEmployeeChangeApproval) =
            ParseApprovalAvailability(response.approvalAvailability);
        var (isSupervisorApproved, canSupervisorChangeApproval) =
            ParseApprovalAvailability(response.supervisorApprovalAvailability);
        var problems = TimeCardDtoConversions.RecordProblemsFromExceptionDtoList(response.exceptions);
        var mealBreakProblem =
            TimeCardDtoConversions.MealBreakProblemFromExceptionsString(response.mealBreakExceptions);
        if (mealBreakProblem != null)
            problems.Add(mealBreakProblem);

        return new PayPeriodSummary
        {
            Employee = new EmployeeV2
            {
                Id = response.employee.id,
                Number = response.employee.number,
                FirstName = response.employee.firstName,
                MiddleName = response.employee.middleName,
                LastName = response.employee.lastName,
                Suffix = response.employee.suffix
            },
            IsClosed = response.payPeriodState == "Closed",
            StartDate = response.currentPayPeriod.startDate,
            StopDate = response.currentPayPeriod.endDate.ToEndOfDay(),
            Reg = response.regular,
            OT1 = response.ot1,
            OT2 = response.ot2,
            Break = response.Break,
            IsEmployeeApproved = isEmployeeApproved,
            CanEmployeeChangeApproval = canEmployeeChangeApproval,
            IsSupervisorApproved = isSupervisorApproved,
            CanSupervisorChangeApproval = canSupervisorChangeApproval,
            Problems = problems
        };
    }
}
