// Stands in for the cloud's V3 REST API (/v3/companies/{companyId}/users/{userId}/...).
using Fabric.Model.DataObjects;
using Fabric.Services.Data.Approval.Dto;
using Fabric.Services.Data.CostCode.Dto;
using Fabric.Services.Data.DeviceToken.Dto;
using Fabric.Services.Data.Employee.Dto;
using Fabric.Services.Data.PayPeriod.Dto;
using Fabric.Services.Data.Policy.Dto;
using Fabric.Services.Data.Punch.Dto;
using Fabric.Services.Data.Shared.Dto;
using Fabric.Services.Data.TimeCard.Dto;
using Microsoft.AspNetCore.Mvc;
using ApprovalEmployeeDto = Fabric.Services.Data.Approval.Dto.EmployeeDto;
using TimeCardEmployeeDto = Fabric.Services.Data.TimeCard.Dto.EmployeeDto;

namespace Fabric.Stubs.Server;

public static class RestV3
{
    public record NewEmployee(Guid Id, string EmployeeNumber, string FirstName, string MiddleName, string LastName, string Suffix, int LanguageId, string Notes, string Pin, bool IsActive);
    public record NewLocation(Guid Id, string Name, string SiteNumber, string Address1, string Address2, string City, string State, string Zip, bool Status, double? Latitude, double? Longitude);
    public record NewCostCode(Guid Id, bool IsActive, string Description, string ActivityNumber, List<NewCostCodeLanguage> Languages, string Notes);
    public record NewCostCodeLanguage(string Description, string LanguageType);
    public record NewEquipment(Guid Id, bool IsActive, string Number, string Name, string Description);
    public record EmployeeShifts(Guid EmployeeId, List<Shift> Shifts);

    public static void Map(RouteGroupBuilder api, Store store)
    {
        var v3 = api.MapGroup("/v3/companies/{companyId:guid}/users/{userId:guid}");

        v3.MapGet("/employees/{employeeId:guid}/timecard/hoursworked", (Guid employeeId, DateTime startDate, DateTime endDate, DayOfWeek startDayOfWeek) =>
        {
            var employee = store.Employee(employeeId);
            if (employee == null) return Results.NotFound();
            var records = store.Records(employeeId);
            var meal = store.MealBreakExceptions(records);
            var weeks = new List<WeekDto>();
            var first = startDate.Date.AddDays(-(((int)startDate.DayOfWeek - (int)startDayOfWeek + 7) % 7));
            for (var week = first; week <= endDate; week = week.AddDays(7))
            {
                var start = week;
                var simple = records.Where(r => r.WorkDate >= start && r.WorkDate < start.AddDays(7)).Select(r => ToSimpleDto(store, r, meal)).ToList();
                weeks.Add(new WeekDto
                {
                    info = new TimeCardDto { employee = ToTimeCardEmployee(employee), id = $"{employeeId:N}{start:yyyyMMdd}", startOfWeek = start, lastUpdated = DateTime.Now, timeRecords = simple },
                    records = simple,
                });
            }
            return Results.Ok(new TimeCardResponseDto { info = ToTimeCardEmployee(employee), results = weeks });
        });

        v3.MapGet("/employees/{employeeId:guid}/timerecords/{startDate}/{stopDate}", (Guid employeeId, DateTime startDate, DateTime stopDate) =>
        {
            var records = store.Records(employeeId);
            var meal = store.MealBreakExceptions(records);
            return records.Where(r => r.WorkDate >= startDate.Date && r.WorkDate <= stopDate.Date).Select(r => ToDto(store, r, meal)).ToList();
        });

        v3.MapPut("/employees/{employeeId:guid}/timerecords", (Guid employeeId, BatchTimeRecordDto batch) =>
            store.Employee(employeeId) == null ? Results.NotFound() : Results.Ok(new BatchTimeRecordResponseDto { rowKey = store.ApplyBatch(employeeId, batch) }));

        v3.MapGet("/employees/{employeeId:guid}/timerecords/latest", (Guid employeeId, DateTime latest) =>
        {
            var punches = store.Punches.Where(p => p.EmployeeId == employeeId && p.Time <= latest).OrderBy(p => p.Time).ToList();
            var last = punches.LastOrDefault();
            if (last == null) return new EmployeeState();
            var start = last.CostCodeId != Store.ClockOut ? last : punches.Count > 1 && punches[^2].CostCodeId != Store.ClockOut ? punches[^2] : null;
            var location = store.Location(start?.LocationId ?? last.LocationId);
            var costCode = store.CostCode(start?.CostCodeId);
            return new EmployeeState
            {
                StartTime = start?.Time, StopTime = start == last ? null : last.Time, LocationId = location?.Id, LocationName = location?.Name,
                LocationNumber = location?.Number, CostCodeId = start?.CostCodeId ?? Guid.Empty, CostCodeName = costCode?.Description, CostCodeNumber = costCode?.Number,
            };
        });

        v3.MapGet("/employees/{employeeId:guid}/policystatus", (HttpContext http, Guid employeeId, DateTime startDate, DateTime endDate, Guid rowKeys) => new PolicyStatusResponseDto
        {
            rowKeys = new[] { rowKeys }, companyGuid = http.Me().CompanyId.ToString(), employeeGuid = employeeId.ToString(),
            startDate = startDate, endDate = endDate, lastCalcDate = DateTime.Now, isComplete = store.ProcessedRowKeys.Contains(rowKeys),
        });

        v3.MapPost("/punch", (Fabric.Services.PunchChangeSet changes) => new PunchResponseDto { policyRowKey = store.ApplyPunches(changes) });

        v3.MapGet("/employees", (int pageSize, string status) => store.Data.Employees
            .Where(e => status == null || e.IsActive == (status == "Active"))
            .Take(pageSize)
            .Select(e => new EmployeeDtoV1 { id = e.Id, firstName = e.FirstName, middleName = e.MiddleName, lastName = e.LastName, suffix = e.Suffix, employeeNumber = e.Number, languageId = e.LanguageId }));

        v3.MapPost("/employees", (NewEmployee dto) =>
        {
            if (dto.Id == Guid.Empty || store.Employee(dto.Id) != null) return Results.Conflict();
            store.Data.Employees.Add(new EmployeeRow
            {
                Id = dto.Id, Number = dto.EmployeeNumber, FirstName = dto.FirstName, MiddleName = dto.MiddleName, LastName = dto.LastName,
                Suffix = dto.Suffix, LanguageId = dto.LanguageId, Notes = dto.Notes, Pin = dto.Pin, IsActive = dto.IsActive,
            });
            return Results.Ok();
        });

        v3.MapPost("/equipment", (NewEquipment dto) =>
        {
            if (dto.Id == Guid.Empty || store.Equipment(dto.Id) != null) return Results.Conflict();
            store.Data.Equipment.Add(new EquipmentRow { Id = dto.Id, Number = dto.Number, Name = dto.Name, Description = dto.Description, IsActive = dto.IsActive });
            return Results.Ok(new { id = dto.Id });
        });

        v3.MapPost("/equipment/{equipmentId:guid}/image", (Guid equipmentId, EquipmentImage image) =>
        {
            var equipment = store.Equipment(equipmentId);
            if (equipment == null) return Results.NotFound();
            equipment.ImageUrl = image.url;
            return Results.Ok();
        });

        v3.MapPost("/locations", (NewLocation dto) =>
        {
            if (dto.Id == Guid.Empty || store.Location(dto.Id) != null) return Results.Conflict();
            store.Data.Locations.Add(new LocationRow
            {
                Id = dto.Id, Name = dto.Name, Number = dto.SiteNumber, Address1 = dto.Address1, Address2 = dto.Address2, City = dto.City,
                State = dto.State, Zip = dto.Zip, IsActive = dto.Status, Latitude = dto.Latitude, Longitude = dto.Longitude,
            });
            return Results.Ok(new { });
        });

        v3.MapGet("/locations/{locationId:guid}/viewsets", (Guid locationId) =>
        {
            var location = store.Location(locationId);
            if (location == null) return Results.NotFound();
            var costCodes = location.CostCodeIds.Count == 0 ? store.Data.CostCodes : store.Data.CostCodes.Where(c => location.CostCodeIds.Contains(c.Id));
            return Results.Ok(costCodes.Select(ToCostCodeDto));
        });

        v3.MapPost("/costcodes", (NewCostCode dto) =>
        {
            if (dto.Id == Guid.Empty || store.CostCode(dto.Id) != null) return Results.Conflict();
            var costCode = new CostCodeRow
            {
                Id = dto.Id, Number = dto.ActivityNumber, Description = dto.Description, Notes = dto.Notes, IsActive = dto.IsActive,
                Spanish = dto.Languages?.FirstOrDefault(l => l.LanguageType == "Spanish")?.Description,
                French = dto.Languages?.FirstOrDefault(l => l.LanguageType == "French")?.Description,
            };
            store.Data.CostCodes.Add(costCode);
            return Results.Ok(ToCostCodeDto(costCode));
        });

        v3.MapPost("/devicetoken/{employeeId:guid}/update", (Guid employeeId, UpdateTokenDto dto) =>
        {
            if (string.IsNullOrEmpty(dto.Token)) return Results.BadRequest();
            if (dto.PreviousToken != null) store.DeviceTokens.Remove(dto.PreviousToken);
            store.DeviceTokens[dto.Token] = (employeeId, dto.Provider);
            return Results.Ok();
        });

        v3.MapDelete("/devicetoken/{token}", (string token) => store.DeviceTokens.Remove(token) ? Results.Ok() : Results.NotFound());

        v3.MapGet("/payPeriods/list", (DateTime startDate, DateTime endDate) => store.PayPeriods
            .Where(p => p.Start <= endDate && p.End >= startDate.Date)
            .Select(p => new PayPeriodResponseDto { id = p.Id, startDate = p.Start, endDate = p.End, state = p.Closed ? "Closed" : "Open", IsDailyApproval = p.Daily }));

        v3.MapGet("/approvals", (Guid employeeId, int payPeriodId) => store.Approvals
            .Where(a => a.EmployeeId == employeeId && a.PayPeriodId == payPeriodId && a.WorkDate == null)
            .OrderByDescending(a => a.At)
            .Select(a => new ApprovalStateDto
            {
                employeeId = a.EmployeeId.ToString(), employeeNumber = store.Employee(a.EmployeeId)?.Number, approvalDateTime = a.At, approvalAction = "Approved",
                approvalType = a.Type == Store.EmployeeApproval ? "Employee" : "Supervisor", payPeriodId = a.PayPeriodId, approverId = a.ApproverId.ToString(),
                id = a.Id.ToString(), hasSignature = !string.IsNullOrEmpty(a.Signature), timeRecordApprovalID = a.Id.ToString(),
            }));

        v3.MapGet("/employees/{employeeId:guid}/timecard/summary", (Guid employeeId, int payPeriod) =>
        {
            var employee = store.Employee(employeeId);
            var period = PeriodAtOffset(store, payPeriod);
            if (employee == null || period == null) return Results.NotFound();
            var records = store.Records(employeeId).Where(r => r.WorkDate >= period.Start && r.WorkDate <= period.End).ToList();
            var (approval, supervisorApproval) = Availability(store, employeeId, period);
            return Results.Ok(new TimeCardSummaryResponseDto
            {
                employee = new ApprovalEmployeeDto { id = employee.Id, number = employee.Number, firstName = employee.FirstName, middleName = employee.MiddleName, lastName = employee.LastName, suffix = employee.Suffix },
                previousPayPeriod = Range(store.PayPeriods.FirstOrDefault(p => p.Id == period.Id - 1)),
                currentPayPeriod = Range(period),
                nextPayPeriod = Range(store.PayPeriods.FirstOrDefault(p => p.Id == period.Id + 1)),
                payPeriodState = period.Closed ? "Closed" : "Open",
                regular = records.Sum(r => r.Reg), ot1 = records.Sum(r => r.Ot1), ot2 = records.Sum(r => r.Ot2), Break = records.Sum(r => r.Break),
                approvalAvailability = approval, supervisorApprovalAvailability = supervisorApproval,
                exceptions = records.Where(r => r.Exceptions != 0).Select(ToExceptionDto).ToList(),
                mealBreakExceptions = store.MealBreakExceptions(records).Values.SelectMany(x => x).Distinct().ToList(),
            });
        });

        v3.MapPost("/approvals/{employeeId:guid}", (HttpContext http, Guid employeeId, ChangeApprovalRequestDto dto) =>
        {
            var period = PeriodAtOffset(store, dto.payPeriodOffset);
            var type = dto.approvalType switch { "Employee" => Store.EmployeeApproval, "Supervisor" => Store.SupervisorApproval, _ => 0 };
            var result = period == null ? "InvalidPayPeriodOffset" : store.ChangeApproval(employeeId, period, null, type, dto.approve, http.Me().EmployeeId, dto.signature);
            var (approval, supervisorApproval) = period == null ? (null, null) : Availability(store, employeeId, period);
            return new ChangeApprovalResponseDto { result = result, approvalAvailability = approval, supervisorApprovalAvailability = supervisorApproval };
        });

        v3.MapGet("/schedule/shifts", ([FromQuery] Guid[] employeeIds, DateTime startDate, DateTime endDate) => employeeIds.Select(id => new EmployeeShifts(id, store.Data.ScheduleEvents
            .Where(e => e.EmployeeId == id && e.Start < endDate && e.End > startDate)
            .Select(e =>
            {
                var location = store.Location(e.LocationId);
                var costCode = store.CostCode(e.CostCodeId);
                return new Shift
                {
                    FromDate = e.Start, ToDate = e.End,
                    Location = location == null ? null : new ScheduleLocation
                    {
                        Id = location.Id, Number = location.Number, Name = location.Name,
                        Address = new LocationAddress { AddressLine1 = location.Address1, AddressLine2 = location.Address2, City = location.City, State = location.State, Zip = location.Zip, Latitude = location.Latitude, Longitude = location.Longitude },
                    },
                    CostCode = costCode == null ? null : new CostCode { Id = costCode.Id, Number = costCode.Number, Name = costCode.Description, NameSpanish = costCode.Spanish, NameFrench = costCode.French },
                };
            }).ToList())));
    }

    /// <summary>0 is the pay period holding today, -1 the one before.</summary>
    static PayPeriodRow PeriodAtOffset(Store store, int offset)
    {
        var current = store.PayPeriodAt(DateTime.Now);
        return current == null ? null : store.PayPeriods.FirstOrDefault(p => p.Id == current.Id + offset);
    }

    static (string Employee, string Supervisor) Availability(Store store, Guid employeeId, PayPeriodRow period)
    {
        var employee = store.HasApproval(employeeId, period.Id, Store.EmployeeApproval);
        var supervisor = store.HasApproval(employeeId, period.Id, Store.SupervisorApproval) || store.HasApproval(employeeId, period.Id, Store.SignOff);
        return (Name(employee, period.Closed || supervisor), Name(supervisor, period.Closed));

        static string Name(bool approved, bool locked) => (approved, locked) switch
        {
            (true, true) => "LockedForUnapproval",
            (false, true) => "LockedForApproval",
            (true, false) => "Approved",
            _ => "NotApproved",
        };
    }

    static DateRangeDto Range(PayPeriodRow period) => period == null ? null : new DateRangeDto { startDate = period.Start, endDate = period.End };

    public static TimeRecordExceptionDto ToExceptionDto(Rec record) =>
        new() { timeRecordTime = record.StartTime ?? record.StopTime ?? record.WorkDate, exceptionType = (int)record.Exceptions };

    static TimeCardEmployeeDto ToTimeCardEmployee(EmployeeRow e) => new()
    {
        employeeId = e.Id, employeeFirstName = e.FirstName, employeeMiddleName = e.MiddleName, employeeLastName = e.LastName, employeeSuffix = e.Suffix, employeeNumber = e.Number,
    };

    static CostCodeDto ToCostCodeDto(CostCodeRow c) => new() { id = c.Id, description = c.Description, activityNumber = c.Number, isActive = c.IsActive, notes = c.Notes, type = "Start" };

    static TimeRecordSimpleDto ToSimpleDto(Store store, Rec r, Dictionary<DateTime, List<string>> meal)
    {
        var location = store.Location(r.LocationId);
        var costCode = store.CostCode(r.CostCodeId);
        return new TimeRecordSimpleDto
        {
            id = r.Id.ToString(), date = r.WorkDate, locationName = location?.Name, locationNumber = location?.Number, locationId = r.LocationId ?? Guid.Empty,
            costCodeName = costCode?.Description, costCodeNumber = costCode?.Number, costCodeId = r.CostCodeId, startTime = r.StartTime, stopTime = r.StopTime,
            ot1 = r.Ot1, ot2 = r.Ot2, reg = r.Reg, Break = r.Break, type = r.Type, comments = r.Comments,
            exceptions = r.Exceptions == 0 ? null : ToExceptionDto(r), mealBreakExceptions = meal.GetValueOrDefault(r.WorkDate) ?? new List<string>(),
        };
    }

    static TimeRecordDto ToDto(Store store, Rec r, Dictionary<DateTime, List<string>> meal)
    {
        var location = store.Location(r.LocationId);
        var stopLocation = store.Location(r.Stop?.LocationId ?? r.LocationId);
        var costCode = store.CostCode(r.CostCodeId);
        return new TimeRecordDto
        {
            employeeId = r.EmployeeId, id = r.Id, regular = r.Reg, oT1 = r.Ot1, oT2 = r.Ot2, Break = r.Break, hoursWorked = (decimal)r.Hours, workDate = r.WorkDate,
            comments = r.Comments, type = r.Type, startRawEventId = r.Start?.Id, startLocationId = r.LocationId, startCostCodeId = r.Start == null && r.Sheet == null ? null : r.CostCodeId,
            startDate = r.StartTime, startLocationName = location?.Name, startLocationNumber = location?.Number, stopLocationName = stopLocation?.Name,
            stopLocationNumber = stopLocation?.Number, startCostCodeName = costCode?.Description, startCostCodeNumber = costCode?.Number, stopRawEventId = r.Stop?.Id,
            stopLocationId = stopLocation?.Id, stopCostCodeId = r.CostCodeId, stopDate = r.StopTime, stopIsVirtualPunch = r.StopVirtual,
            timeRecordEquipment = r.Equipment.Select(id => new TimeRecordEquipmentDto
            {
                timeRecordId = r.Id, punchId = r.Start?.Id, equipmentId = id, equipmentNumber = store.Equipment(id)?.Number, equipmentName = store.Equipment(id)?.Name,
            }).ToList(),
            mealBreakExceptions = meal.GetValueOrDefault(r.WorkDate) ?? new List<string>(),
        };
    }
}
