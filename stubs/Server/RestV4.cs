// Stands in for the cloud's V4 REST API (/api/v4/...) and the file store that schedule attachments are fetched from.
using Fabric.Model.DataObjects;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services.Data.Approval.Dto;
using Fabric.Services.Data.Company.Dto;
using Fabric.Services.Data.NotificationSettings.Dto;
using Fabric.Services.Data.PayPeriod.Dto;
using Fabric.Services.Data.TimeOff.Dto;
using Fabric.Services.Data.TimeRecord.Dto;
using Fabric.Services.Data.Timesheet.Dto;
using Microsoft.AspNetCore.Mvc;
using static Fabric.Services.Data.Schedules.SchedulesRemoteDataProvider;

namespace Fabric.Stubs.Server;

/// <summary>
/// Registers imitations of the V4 endpoints on the given route group, where each handler reads or
/// changes the shared Store and shapes the result into the client's DTOs. Approval, pay-period and
/// time-record summaries are rebuilt on every call from the store's records and approval rows.
/// Time-off requests, timesheet rows and per-user notification choices are changed in place in
/// store collections, with the caller taken from http.Me(). Timesheet writes pass through Invalid
/// and Fill, call store.Touch for each affected employee and day, and answer with a new row key
/// that the status endpoint later checks against ProcessedRowKeys. Schedule events point their
/// attachments at a /blobs address mapped on the app rather than the group, which returns the
/// attachment's text as UTF-8 bytes.
/// </summary>
public static class RestV4
{
    public static void Map(WebApplication app, RouteGroupBuilder api, Store store)
    {
        var v4 = api.MapGroup("/api/v4");

        v4.MapGet("/Companies/companyname", () => new CompanyResponseDto { companyName = store.Data.Company.Name, companyCode = store.Data.Company.Code });

        #region approvals
        v4.MapPost("/TimeCardSummary/payperiod/{payPeriodId}", (double payPeriodId, [FromBody] string[] employeeGuids) =>
        {
            var period = store.PayPeriods.FirstOrDefault(p => p.Id == (int)payPeriodId);
            if (period == null) return Results.NotFound();
            return Results.Ok(Employees(store, employeeGuids).Select(e => Summary<PayPeriodTimeCardSummaryResponseDto>(store, e, period, null)).ToList());
        });

        v4.MapPost("/DailyTimeCardSummary/payperiod/{payPeriodId}", (double payPeriodId, [FromBody] string[] employeeGuids) =>
        {
            var period = store.PayPeriods.FirstOrDefault(p => p.Id == (int)payPeriodId);
            if (period == null) return Results.NotFound();
            var days = Enumerable.Range(0, (period.End - period.Start).Days + 1).Select(i => period.Start.AddDays(i)).ToList();
            return Results.Ok(Employees(store, employeeGuids).SelectMany(e => days.Select(day =>
            {
                var summary = Summary<DailyTimeCardSummaryResponseDto>(store, e, period, day);
                summary.workDateTime = day;
                return summary;
            })).ToList());
        });

        v4.MapPost("/approvals/{change:regex(^(approve|unapprove)$)}", (HttpContext http, string change, PayPeriodChangeApprovalRequestDto dto) =>
            Approval(store.ChangeApproval(Guid.Parse(dto.employeeGuid), store.PayPeriods.FirstOrDefault(p => p.Id == dto.payPeriodId), null, dto.approvalType,
                change == "approve", http.Me().EmployeeId, dto.signature)));

        v4.MapPost("/DailyApprovals/{change:regex(^(approve|unapprove)$)}", (HttpContext http, string change, DailyChangeApprovalRequestDto dto) =>
            Approval(store.ChangeApproval(Guid.Parse(dto.employeeGuid), store.PayPeriodAt(dto.workDate), dto.workDate.Date, dto.approvalType,
                change == "approve", http.Me().EmployeeId, dto.signature)));

        v4.MapPost("/TimeRecordSummary", (TimeRecordSummaryRequestDto request) =>
        {
            var (start, end) = (request.StartDate.ToDateTime(TimeOnly.MinValue), request.EndDate.ToDateTime(TimeOnly.MinValue));
            var periods = store.PayPeriods.Where(p => p.Start <= end && p.End >= start).ToList();
            return new TimeRecordSummaryReturnDto
            {
                RequestInfo = request,
                PayPeriods = periods.Select(ToPayPeriodDto).ToList(),
                TimeRecordsSummary = Employees(store, request.Employees.Select(g => g.ToString())).Select(e =>
                {
                    var records = store.Records(e.Id).Where(r => r.WorkDate >= start && r.WorkDate <= end).ToList();
                    return new TimeRecordSummaryEmployeeDto
                    {
                        EmployeeInfo = new EmployeeDisplayInfoDto
                        {
                            EmployeeGuid = e.Id, FirstName = e.FirstName, MiddleName = e.MiddleName, LastName = e.LastName, EmployeeNumber = e.Number,
                            EmployeeSuffix = e.Suffix, DisplayName = DisplayName(e),
                        },
                        TimeRecords = records.Select(r => ToDetail(store, r)).ToList(),
                        PayPeriodApprovals = periods.ToDictionary(p => (long)p.Id, p => ApprovalSummary(store, e.Id, p)),
                        DailyApprovals = store.Approvals.Where(a => a.EmployeeId == e.Id && a.WorkDate >= start && a.WorkDate <= end).Select(a => a.WorkDate.Value).Distinct()
                            .ToDictionary(DateOnly.FromDateTime, day => DailyApprovalSummary(store, e.Id, day)),
                        MealBreakExceptions = store.MealBreakExceptions(records).ToDictionary(x => DateOnly.FromDateTime(x.Key), x => x.Value),
                    };
                }).ToList(),
            };
        });

        v4.MapPost("/TimeRecordSummary/approvals", (TimeRecordSummaryRequestDto request) =>
        {
            var (start, end) = (request.StartDate.ToDateTime(TimeOnly.MinValue), request.EndDate.ToDateTime(TimeOnly.MinValue));
            return store.PayPeriods.Where(p => p.Start <= end && p.End >= start).Select(p => new PayPeriodAndApprovalsSummaryDto
            {
                PayPeriod = ToPayPeriodDto(p),
                ApprovalSummaries = request.Employees.ToDictionary(id => id, id => ApprovalSummary(store, id, p)),
                DailyApprovalSummaries = request.Employees.ToDictionary(id => id, id => store.Approvals
                    .Where(a => a.EmployeeId == id && a.PayPeriodId == p.Id && a.WorkDate != null).Select(a => a.WorkDate.Value).Distinct()
                    .Select(day => DailyApprovalSummary(store, id, day)).ToList()),
            }).ToList();
        });

        v4.MapGet("/PayPeriods/{targetDate}", (DateTime targetDate) =>
        {
            var period = store.PayPeriodAt(targetDate);
            return period == null ? Results.NotFound() : Results.Ok(new PayPeriodModelDto
            {
                payPeriodId = period.Id, startDate = period.Start, endDate = period.End, state = period.Closed ? 1 : 0, IsDailyApproval = period.Daily,
            });
        });
        #endregion

        #region time off
        v4.MapGet("/Employees/{employeeId:guid}/PlanBalances", (Guid employeeId) => store.Data.PlanBalances.Where(b => b.EmployeeId == employeeId).Select(b =>
        {
            var plan = store.Data.TimeOffPlans.First(p => p.Id == b.PlanId);
            var requested = Requested(store, b.PlanEmployeeId);
            return new PlanBalanceDto
            {
                employeeGuid = employeeId, planEmployeeId = b.PlanEmployeeId, planName = plan.Name, planTypeName = plan.TypeName, accrualMethod = plan.AccrualMethod,
                totalBalance = b.TotalBalance, currentlyRequestedHours = requested, availableBalance = b.TotalBalance - requested,
                planAllowsPartialDayRequests = plan.AllowsPartialDayRequests, planAllowsNegativeBalance = plan.AllowsNegativeBalance, IsEligibleForNewRequests = true,
            };
        }));

        var requests = v4.MapGroup("/Plan/{planId:int}/PlanEmployeeRequests");
        requests.MapPost("/SearchMyRequests", (HttpContext http, int planId, RequestEmployeeRequestDto search) =>
            Search(store, planId, search, r => r.employeeGuid == http.Me().EmployeeId));
        requests.MapPost("/search", (HttpContext http, int planId, RequestEmployeeRequestDto search) =>
            Search(store, planId, search, r => r.employeeGuid != http.Me().EmployeeId));
        requests.MapPut("/{decision:regex(^(Approve|Deny)$)}", (HttpContext http, string decision, ResponseEmployeeRequestDto dto) =>
        {
            var request = store.TimeOffRequests.FirstOrDefault(r => r.id == dto.id);
            if (request == null) return Results.NotFound();
            if (request.status != (int)RequestStatus.Pending) return Results.BadRequest("The request is not pending.");
            request.status = (int)(decision == "Approve" ? RequestStatus.Approved : RequestStatus.Denied);
            (request.approverApplicationUserId, request.approvalDate, request.approverComments) = (http.Me().EmployeeId, DateTime.UtcNow, dto.approverComments);
            (request.modifiedDate, request.modifiedByApplicationUserId) = (DateTime.UtcNow, http.Me().EmployeeId);
            return Results.Ok();
        });
        requests.MapPut("", (HttpContext http, ResponseEmployeeRequestDto dto) =>
        {
            var request = store.TimeOffRequests.FirstOrDefault(r => r.id == dto.id);
            if (request == null) return Results.NotFound();
            if (request.status != (int)RequestStatus.Pending && request.status != (int)RequestStatus.Approved) return Results.BadRequest("The request cannot be canceled.");
            request.status = (int)RequestStatus.Canceled;
            (request.cancelerApplicationUserId, request.cancelDate) = (http.Me().EmployeeId, DateTime.UtcNow);
            (request.modifiedDate, request.modifiedByApplicationUserId) = (DateTime.UtcNow, http.Me().EmployeeId);
            return Results.Ok();
        });
        requests.MapPost("", (HttpContext http, ResponseEmployeeRequestDto dto) =>
        {
            var balance = store.Data.PlanBalances.FirstOrDefault(b => b.PlanEmployeeId == dto.planEmployeeId && b.EmployeeId == dto.employeeGuid);
            if (balance == null || dto.dates == null || dto.dates.Count == 0) return Results.BadRequest("Unknown plan for the employee, or no dates.");
            var plan = store.Data.TimeOffPlans.First(p => p.Id == balance.PlanId);
            var hours = dto.dates.Sum(d => d.durationInHours);
            if (!plan.AllowsNegativeBalance && Requested(store, balance.PlanEmployeeId) + hours > balance.TotalBalance) return Results.BadRequest("Not enough balance.");
            var me = http.Me().EmployeeId;
            var request = new ResponseEmployeeRequestDto
            {
                id = store.NextId(), requestPlanName = plan.Name, status = (int)RequestStatus.Pending, includeWeekends = dto.includeWeekends, totalDurationInHours = hours,
                comments = dto.comments, planEmployeeId = balance.PlanEmployeeId, employeeGuid = dto.employeeGuid, planId = plan.Id,
                dates = dto.dates.Select(d => new Fabric.Services.Data.TimeOff.Dto.Date { id = store.NextId(), startDateTimeOffset = d.startDateTimeOffset, endDateTimeOffset = d.endDateTimeOffset, workDate = d.workDate, durationInHours = d.durationInHours }).ToList(),
                minRequestDate = dto.dates.Min(d => d.startDateTimeOffset).UtcDateTime, maxRequestDate = dto.dates.Max(d => d.endDateTimeOffset).UtcDateTime,
                minRequestWorkDate = dto.dates.Min(d => d.workDate), maxRequestWorkDate = dto.dates.Max(d => d.workDate),
                createdDate = DateTime.UtcNow, createdByApplicationUserId = me, modifiedDate = DateTime.UtcNow, modifiedByApplicationUserId = me,
            };
            store.TimeOffRequests.Add(request);
            return Results.Ok(request);
        });
        requests.MapPost("/GetForScheduler", (DateTime startDate, DateTime endDate, [FromBody] Guid[] employeeIds) => store.TimeOffRequests
            .Where(r => employeeIds.Contains(r.employeeGuid) && (r.status == (int)RequestStatus.Pending || r.status == (int)RequestStatus.Approved))
            .Where(r => r.minRequestDate.Value.ToLocalTime() < endDate && r.maxRequestDate.Value.ToLocalTime() > startDate)
            .Select(r => new SchedulerTimeOffRequestDto
            {
                employeeGuid = r.employeeGuid, start = r.minRequestDate.Value.ToLocalTime(), end = r.maxRequestDate.Value.ToLocalTime(), planName = r.requestPlanName,
                planTypeDisplay = store.Data.TimeOffPlans.FirstOrDefault(p => p.Id == r.planId)?.TypeName, requestStatus = r.status, duration = $"{r.totalDurationInHours:0.##} h",
            }));
        #endregion

        v4.MapGet("/UserNotificationSettings", (HttpContext http) => store.Data.NotificationSettings.GroupBy(s => s.Category).Select(g => new NotificationSettingsDto
        {
            notificationSettingsType = g.Key,
            notificationSettings = g.Select(s => new SettingsDto
            {
                type = s.Type, notificationTypeName = s.Name, distributionType = 1, category = s.Category, description = s.Description,
                isEnabled = store.NotificationChoices.TryGetValue((http.Me().EmployeeId, s.Name), out var chosen) ? chosen : s.IsEnabled,
            }).ToList(),
        }));

        v4.MapPut("/UserNotificationSettings", (HttpContext http, [FromBody] SettingDto[] settings) =>
        {
            if (settings.Any(s => store.Data.NotificationSettings.All(n => n.Name != s.type))) return Results.BadRequest("Unknown notification type.");
            foreach (var setting in settings) store.NotificationChoices[(http.Me().EmployeeId, setting.type)] = setting.isEnabled;
            return Results.Ok();
        });

        v4.MapPost("/timerecordstatus/multiple", ([FromBody] List<TimeRecordStatusDto> statuses) =>
            statuses.Select(s => new TimeRecordStatusDto { EmployeeGuid = s.EmployeeGuid, RowKey = s.RowKey, EndDate = s.EndDate, IsComplete = store.ProcessedRowKeys.Contains(s.RowKey) }).ToList());

        #region timesheets
        v4.MapPost("/timesheet/GridBulk", (DateTime startDate, DateTime endDate, [FromBody] string[] employeeGuids) => Employees(store, employeeGuids).SelectMany(e =>
        {
            var records = store.Records(e.Id).Where(r => r.WorkDate >= startDate.Date && r.WorkDate <= endDate.Date).ToList();
            return records.Select(r => new TimesheetWithStartDayOfWeek
            {
                WorkDate = r.WorkDate, WorkDateDisplay = r.WorkDate.ToString("ddd M/d"), Type = Enum.TryParse<TimeRecordType>(r.Type, out var type) ? type : TimeRecordType.Edited,
                EmployeeGuid = e.Id, LocationGuid = r.LocationId ?? Guid.Empty, LocationDisplay = Display(store.Location(r.LocationId)?.Number, store.Location(r.LocationId)?.Name),
                CostCodeGuid = r.CostCodeId, CostCodeDisplay = Display(store.CostCode(r.CostCodeId)?.Number, store.CostCode(r.CostCodeId)?.Description),
                Regular = (decimal)r.Reg, Ot1 = (decimal)r.Ot1, Ot2 = (decimal)r.Ot2, Unpaid = (decimal)r.Break,
                RegularRateCodeId = r.Sheet?.RegularRateCodeId, Ot1RateCodeId = r.Sheet?.Ot1RateCodeId, Ot2RateCodeId = r.Sheet?.Ot2RateCodeId,
                Hours = (decimal)r.Hours, DayTotalHours = (decimal)records.Where(x => x.WorkDate == r.WorkDate).Sum(x => x.Hours), Comments = r.Comments,
                TimesheetId = r.Sheet?.Id, IsDayApproved = store.Approvals.Any(a => a.EmployeeId == e.Id && a.WorkDate == r.WorkDate),
                StartDayOfWeek = DateOnly.FromDateTime(store.StartOfWeek(r.WorkDate)),
            });
        }).ToList());

        v4.MapGet("/timesheet/{timesheetId:int}", (int timesheetId) =>
        {
            var sheet = store.Timesheets.FirstOrDefault(t => t.Id == timesheetId);
            return sheet == null ? Results.NotFound() : Results.Ok(new TimesheetDto
            {
                LocationGuid = sheet.LocationId, CostCodeGuid = sheet.CostCodeId, Hours = sheet.Hours, RegularRateCodeId = sheet.RegularRateCodeId,
                Ot1RateCodeId = sheet.Ot1RateCodeId, Ot2RateCodeId = sheet.Ot2RateCodeId, LocalTime = DateTimeOffset.Now,
                WorkDates = new() { DateOnly.FromDateTime(sheet.WorkDate) }, EmployeeGuids = new() { sheet.EmployeeId }, Comments = sheet.Comments,
            });
        });

        v4.MapPost("/timesheet/add", (TimesheetDto dto) =>
        {
            var error = Invalid(store, dto);
            if (error != null) return Results.BadRequest(error);
            foreach (var employeeId in dto.EmployeeGuids)
            foreach (var day in dto.WorkDates)
            {
                var sheet = new TimesheetRow { Id = store.NextId(), EmployeeId = employeeId };
                Fill(sheet, dto, day);
                store.Timesheets.Add(sheet);
                store.Touch(employeeId, sheet.WorkDate);
            }
            return Results.Ok(dto.EmployeeGuids.Select(id => new TimeRecordStatusDto { EmployeeGuid = id, RowKey = store.NewRowKey(), EndDate = dto.WorkDates.Max() }).ToList());
        });

        v4.MapPut("/timesheet/edit/{timesheetId:int}", (int timesheetId, TimesheetDto dto) =>
        {
            var sheet = store.Timesheets.FirstOrDefault(t => t.Id == timesheetId);
            if (sheet == null) return Results.NotFound();
            var error = Invalid(store, dto);
            if (error != null) return Results.BadRequest(error);
            store.Touch(sheet.EmployeeId, sheet.WorkDate);
            sheet.EmployeeId = dto.EmployeeGuids[0];
            Fill(sheet, dto, dto.WorkDates[0]);
            store.Touch(sheet.EmployeeId, sheet.WorkDate);
            return Results.Ok(new TimeRecordStatusDto { EmployeeGuid = sheet.EmployeeId, RowKey = store.NewRowKey(), EndDate = DateOnly.FromDateTime(sheet.WorkDate) });
        });

        v4.MapDelete("/timesheet/delete", (int timesheetId) =>
        {
            var sheet = store.Timesheets.FirstOrDefault(t => t.Id == timesheetId);
            if (sheet == null) return Results.NotFound();
            store.Timesheets.Remove(sheet);
            store.Touch(sheet.EmployeeId, sheet.WorkDate);
            return Results.Ok(new TimeRecordStatusDto { EmployeeGuid = sheet.EmployeeId, RowKey = store.NewRowKey(), EndDate = DateOnly.FromDateTime(sheet.WorkDate) });
        });

        v4.MapPost("/timesheet/previewApprovalRemovals", (TimesheetDto dto) => Employees(store, dto.EmployeeGuids.Select(g => g.ToString()))
            .Where(e => dto.WorkDates.Select(d => d.ToDateTime(TimeOnly.MinValue)).Any(day =>
                store.Approvals.Any(a => a.EmployeeId == e.Id && (a.WorkDate == null ? a.PayPeriodId == store.PayPeriodAt(day)?.Id : a.WorkDate == day))))
            .Select(e => new EmployeeModelApiV4Dto
            {
                FullName = DisplayName(e), FirstLastName = $"{e.FirstName} {e.LastName}", EmployeeGuid = e.Id, Category = e.Category, LanguageId = (short)e.LanguageId,
                NameAndNumberDisplay = $"{DisplayName(e)} ({e.Number})", FirstName = e.FirstName, LastName = e.LastName, MiddleName = e.MiddleName ?? "", EmployeeNumber = e.Number,
            }).ToList());
        #endregion

        #region schedules
        v4.MapPost("/schedulerevents/byemployees", (HttpContext http, DateTime startDate, DateTime endDate, [FromBody] Guid[] ids) =>
            Events(store, http, startDate, endDate, e => ids.Contains(e.EmployeeId)));
        v4.MapPost("/schedulerevents/bylocations", (HttpContext http, DateTime startDate, DateTime endDate, [FromBody] Guid[] ids) =>
            Events(store, http, startDate, endDate, e => e.LocationId != null && ids.Contains(e.LocationId.Value)));
        v4.MapGet("/schedulereventattachments/{id:long}", (HttpContext http, long id) =>
        {
            var attachment = store.Data.ScheduleEvents.SelectMany(e => e.Attachments).FirstOrDefault(a => a.Id == id);
            return attachment == null ? Results.NotFound() : Results.Ok(new FileDto { url = BlobUrl(http, id), fileName = attachment.FileName });
        });
        // The files behind attachment addresses, fetched without a token.
        app.MapGet("/blobs/{id:long}", (long id) =>
        {
            var attachment = store.Data.ScheduleEvents.SelectMany(e => e.Attachments).FirstOrDefault(a => a.Id == id);
            return attachment == null ? Results.NotFound() : Results.Bytes(System.Text.Encoding.UTF8.GetBytes(attachment.Content ?? ""), "application/octet-stream", attachment.FileName);
        });
        #endregion
    }

    static IEnumerable<EmployeeRow> Employees(Store store, IEnumerable<string> ids) =>
        ids.Select(id => Guid.TryParse(id, out var guid) ? store.Employee(guid) : null).Where(e => e != null);

    static string DisplayName(EmployeeRow e) => $"{e.LastName}, {e.FirstName}";
    static string Display(string number, string name) => number == null ? name : $"{number} {name}";

    static IResult Approval(string result) => result == "Success" ? Results.Ok() : Results.BadRequest(result);

    static T Summary<T>(Store store, EmployeeRow e, PayPeriodRow period, DateTime? day) where T : PayPeriodTimeCardSummaryResponseDto, new()
    {
        var records = store.Records(e.Id).Where(r => day == null ? r.WorkDate >= period.Start && r.WorkDate <= period.End : r.WorkDate == day).ToList();
        var meal = store.MealBreakExceptions(records);
        var approvals = store.Approvals.Where(a => a.EmployeeId == e.Id && a.PayPeriodId == period.Id && a.WorkDate == day).ToList();
        var signed = approvals.FirstOrDefault(a => !string.IsNullOrEmpty(a.Signature));
        return new T
        {
            firstName = e.FirstName, lastName = e.LastName, middleName = e.MiddleName, displayName = DisplayName(e), employeeNumber = e.Number, payGroup = e.Category,
            employeeGuid = e.Id, category = e.Category,
            regularHours = (decimal)records.Sum(r => r.Reg), oT1Hours = (decimal)records.Sum(r => r.Ot1), oT2Hours = (decimal)records.Sum(r => r.Ot2),
            unpaidHours = (decimal)records.Sum(r => r.Break), totalHours = (decimal)records.Sum(r => r.Hours),
            hasSignoffApproval = approvals.Any(a => a.Type == Store.SignOff), hasSupervisorApproval = approvals.Any(a => a.Type == Store.SupervisorApproval),
            hasEmployeeApproval = approvals.Any(a => a.Type == Store.EmployeeApproval), hasSignature = signed != null, approvalSignatureId = signed?.Id.ToString(),
            exceptionsCount = records.Count(r => r.Exceptions != 0) + meal.Count, hasComments = records.Any(r => !string.IsNullOrEmpty(r.Comments)),
            hasTimeRecords = records.Count > 0, exportStatus = "NotExported", totalCount = records.Count,
            timeCardExceptions = records.Where(r => r.Exceptions != 0).Select(RestV3.ToExceptionDto).ToList(),
            mealBreakExceptions = meal.Values.SelectMany(x => x).Distinct().ToList(),
        };
    }

    static PayPeriodDto ToPayPeriodDto(PayPeriodRow p) => new()
    {
        PayPeriodId = p.Id, PayPeriodTypeId = 1, StartDate = p.Start, EndDate = p.End, State = p.Closed ? 1 : 0, IsDailyApproval = p.Daily,
    };

    static ApprovalSummaryDto ApprovalSummary(Store store, Guid employeeId, PayPeriodRow p)
    {
        var signed = store.Approvals.FirstOrDefault(a => a.EmployeeId == employeeId && a.PayPeriodId == p.Id && a.WorkDate == null && !string.IsNullOrEmpty(a.Signature));
        return new ApprovalSummaryDto
        {
            EmployeeGuid = employeeId, PayPeriodId = p.Id, HasSignOff = store.HasApproval(employeeId, p.Id, Store.SignOff),
            HasSupervisorApproval = store.HasApproval(employeeId, p.Id, Store.SupervisorApproval), HasEmployeeApproval = store.HasApproval(employeeId, p.Id, Store.EmployeeApproval),
            HasSignature = signed != null, SignatureApprovalId = signed?.Id.ToString(),
        };
    }

    static DailyApprovalSummaryDto DailyApprovalSummary(Store store, Guid employeeId, DateTime day) => new()
    {
        EmployeeGuid = employeeId, WorkDate = day, PayPeriodId = store.PayPeriodAt(day)?.Id ?? 0, HasSignOff = store.HasDailyApproval(employeeId, day, Store.SignOff),
        HasSupervisorApproval = store.HasDailyApproval(employeeId, day, Store.SupervisorApproval), HasEmployeeApproval = store.HasDailyApproval(employeeId, day, Store.EmployeeApproval),
        HasSignature = store.Approvals.Any(a => a.EmployeeId == employeeId && a.WorkDate == day && !string.IsNullOrEmpty(a.Signature)),
    };

    static TimeRecordSummaryDetailDto ToDetail(Store store, Rec r)
    {
        var location = store.Location(r.LocationId);
        var costCode = store.CostCode(r.CostCodeId);
        return new TimeRecordSummaryDetailDto
        {
            PayPeriodId = store.PayPeriodAt(r.WorkDate)?.Id, EmployeeGuid = r.EmployeeId, TimeRecordGuid = r.Id, WorkDate = r.WorkDate, StartTime = r.StartTime, StopTime = r.StopTime,
            Regular = (decimal)r.Reg, OT1 = (decimal)r.Ot1, OT2 = (decimal)r.Ot2, Break = (decimal)r.Break, HoursWorked = (decimal)r.Hours,
            LocationGuid = r.LocationId, LocationName = location?.Name, LocationNumber = location?.Number, CostCodeGuid = r.CostCodeId == Guid.Empty ? null : r.CostCodeId,
            CostCodeDescription = costCode?.Description, CostCodeNumber = costCode?.Number, CostCodeDescriptionSpanish = costCode?.Spanish, CostCodeDescriptionFrench = costCode?.French,
            Comments = r.Comments, TimeRecordType = Enum.TryParse<TimeRecordType>(r.Type, out var type) ? type : TimeRecordType.Edited,
            StartPunchGuid = r.Start?.Id, StopPunchGuid = r.Stop?.Id, StopIsVirtualPunch = r.StopVirtual, TimeRecordExceptions = r.Exceptions,
            TimeRecordSummaryEquipmentModels = r.Equipment.Select(id => new TimeRecordSummaryEquipmentDto { EquipmentGuid = id, Name = store.Equipment(id)?.Name, EquipmentNumber = store.Equipment(id)?.Number }).ToList(),
        };
    }

    static double Requested(Store store, int planEmployeeId) => store.TimeOffRequests
        .Where(r => r.planEmployeeId == planEmployeeId && (r.status == (int)RequestStatus.Pending || r.status == (int)RequestStatus.Approved))
        .Sum(r => r.totalDurationInHours);

    /// <summary>Filters by the "status in" and "employeeGuid equals" conditions, orders by minRequestDate ("-" for newest first), and pages.</summary>
    static Result Search(Store store, int planId, RequestEmployeeRequestDto search, Func<ResponseEmployeeRequestDto, bool> whose)
    {
        IEnumerable<ResponseEmployeeRequestDto> found = store.TimeOffRequests.Where(whose).Where(r => planId == -1 || r.planId == planId);
        foreach (var condition in search.conditions ?? new())
        {
            if (condition.fieldName == "status" && condition.@operator == "in")
            {
                var statuses = condition.inValues.Select(v => (int)Enum.Parse<RequestStatus>(v, true)).ToList();
                found = found.Where(r => statuses.Contains(r.status));
            }
            else if (condition.fieldName == "employeeGuid" && condition.@operator == "equals")
            {
                found = found.Where(r => r.employeeGuid == Guid.Parse(condition.value));
            }
        }
        var order = search.orderBy?.FirstOrDefault() ?? "minRequestDate";
        found = order.EndsWith('-') ? found.OrderByDescending(r => r.minRequestDate) : found.OrderBy(r => r.minRequestDate);
        var size = search.pageSize > 0 ? search.pageSize : 100;
        return new Result { results = found.Skip(search.currentPage * size).Take(size).ToList() };
    }

    static string Invalid(Store store, TimesheetDto dto)
    {
        if (dto.Hours < 0.25m || dto.Hours > 24 || dto.Hours % 0.25m != 0) return "Hours must be between 0.25 and 24 in 15 minute steps.";
        if (dto.WorkDates.Count == 0 || dto.EmployeeGuids.Count == 0) return "Work dates and employees are required.";
        if (store.Location(dto.LocationGuid) == null || store.CostCode(dto.CostCodeGuid) == null || dto.EmployeeGuids.Any(id => store.Employee(id) == null))
            return "Unknown location, cost code or employee.";
        return null;
    }

    static void Fill(TimesheetRow sheet, TimesheetDto dto, DateOnly day)
    {
        (sheet.WorkDate, sheet.LocationId, sheet.CostCodeId, sheet.Hours, sheet.Comments) = (day.ToDateTime(TimeOnly.MinValue), dto.LocationGuid, dto.CostCodeGuid, dto.Hours, dto.Comments);
        (sheet.RegularRateCodeId, sheet.Ot1RateCodeId, sheet.Ot2RateCodeId) = (dto.RegularRateCodeId, dto.Ot1RateCodeId, dto.Ot2RateCodeId);
    }

    static string BlobUrl(HttpContext http, long id) => $"{http.Request.Scheme}://{http.Request.Host}/blobs/{id}";

    static List<ScheduleEventDto> Events(Store store, HttpContext http, DateTime start, DateTime end, Func<ScheduleEventRow, bool> which) => store.Data.ScheduleEvents
        .Where(which)
        .Where(e => e.Start < end && (e.End > start || e.RecurrenceRule != null))
        .Select(e =>
        {
            var location = store.Location(e.LocationId);
            return new ScheduleEventDto
            {
                id = e.Id, employeeGuid = e.EmployeeId, start = e.Start, end = e.End, titleTranslations = Translate(e.Title), notesTranslations = Translate(e.Notes),
                locationDisplayName = location?.Name, costCodeDisplayName = store.CostCode(e.CostCodeId)?.Description, locationAddressInfo = Address(location),
                locationGuid = e.LocationId, costCodeGuid = e.CostCodeId, recurrenceRule = e.RecurrenceRule, recurrenceExclusions = e.RecurrenceExclusions,
                tasks = e.Tasks.Select(t => new TaskDto
                {
                    id = t.Id, nameTranslations = Translate(t.Name), locationDisplayName = store.Location(t.LocationId)?.Name,
                    costCodeDisplayName = store.CostCode(t.CostCodeId)?.Description, locationAddressInfo = Address(store.Location(t.LocationId)),
                    locationGuid = t.LocationId, costCodeGuid = t.CostCodeId,
                }).ToList(),
                attachments = e.Attachments.Select(a => new AttachmentDto
                {
                    schedulerEventAttachmentId = a.Id, schedulerEventId = e.Id, blobUrl = BlobUrl(http, a.Id), fileName = a.FileName,
                    fileSizeInBytes = System.Text.Encoding.UTF8.GetByteCount(a.Content ?? ""),
                }).ToList(),
            };
        }).ToList();

    static TranslationsDto Translate(Translations t) => t == null ? null : new TranslationsDto { english = t.English, spanish = t.Spanish, french = t.French };

    static AddressDto Address(LocationRow l) => l == null ? null : new AddressDto { address1 = l.Address1, address2 = l.Address2, city = l.City, state = l.State, zip = l.Zip };
}
