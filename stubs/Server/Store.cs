// Stands in for the cloud's database: the company's records (seeded from data.json) and what the calls change.
using System.Text.Json;
using System.Text.Json.Nodes;
using Fabric.Services.Data.TimeOff.Dto;
using Fabric.Services.Data.TimeRecord.Dto;

namespace Fabric.Stubs.Server;

public class Translations { public string English { get; set; } public string Spanish { get; set; } public string French { get; set; } }
public class CompanyRow { public Guid Id { get; set; } public string Name { get; set; } public string Code { get; set; } public string SetupCode { get; set; } public DayOfWeek StartDayOfWeek { get; set; } public double WeeklyOvertimeHours { get; set; } public double MealBreakAfterHours { get; set; } public double MealBreakMinutes { get; set; } }
public class EmployeeRow { public Guid Id { get; set; } public string Number { get; set; } public string FirstName { get; set; } public string MiddleName { get; set; } public string LastName { get; set; } public string Suffix { get; set; } public string Pin { get; set; } public long Permissions { get; set; } public int LanguageId { get; set; } public bool IsActive { get; set; } public string Category { get; set; } public string Notes { get; set; } }
public class CrewRow { public Guid Id { get; set; } public string Name { get; set; } public Guid LeaderId { get; set; } public List<Guid> EmployeeIds { get; set; } = new(); }
public class LocationRow { public Guid Id { get; set; } public string Name { get; set; } public string Number { get; set; } public string Address1 { get; set; } public string Address2 { get; set; } public string City { get; set; } public string State { get; set; } public string Zip { get; set; } public double? Latitude { get; set; } public double? Longitude { get; set; } public bool IsActive { get; set; } public List<Guid> CostCodeIds { get; set; } = new(); }
public class CostCodeRow { public Guid Id { get; set; } public string Number { get; set; } public string Description { get; set; } public string Spanish { get; set; } public string French { get; set; } public string Notes { get; set; } public bool IsActive { get; set; } }
public class EquipmentRow { public Guid Id { get; set; } public string Number { get; set; } public string Name { get; set; } public string Description { get; set; } public string ImageUrl { get; set; } public bool IsActive { get; set; } }
public class PayPeriodPlan { public DateTime FirstStart { get; set; } public int Days { get; set; } public int Count { get; set; } public DateTime ClosedBefore { get; set; } public DateTime? DailyApprovalFrom { get; set; } }
public class PayPeriodRow { public int Id { get; set; } public DateTime Start { get; set; } public DateTime End { get; set; } public bool Closed { get; set; } public bool Daily { get; set; } }
public class PlanRow { public int Id { get; set; } public string Name { get; set; } public string TypeName { get; set; } public int AccrualMethod { get; set; } public bool AllowsPartialDayRequests { get; set; } public bool AllowsNegativeBalance { get; set; } }
public class PlanBalanceRow { public int PlanEmployeeId { get; set; } public int PlanId { get; set; } public Guid EmployeeId { get; set; } public double TotalBalance { get; set; } }
public class NotificationSettingRow { public int Type { get; set; } public string Name { get; set; } public string Category { get; set; } public string Description { get; set; } public bool IsEnabled { get; set; } }
public class TaskRow { public long Id { get; set; } public Translations Name { get; set; } public Guid? LocationId { get; set; } public Guid? CostCodeId { get; set; } }
public class AttachmentRow { public long Id { get; set; } public string FileName { get; set; } public string Content { get; set; } }
public class ScheduleEventRow { public long Id { get; set; } public Guid EmployeeId { get; set; } public DateTime Start { get; set; } public DateTime End { get; set; } public Translations Title { get; set; } public Translations Notes { get; set; } public Guid? LocationId { get; set; } public Guid? CostCodeId { get; set; } public string RecurrenceRule { get; set; } public List<DateTime> RecurrenceExclusions { get; set; } public List<TaskRow> Tasks { get; set; } = new(); public List<AttachmentRow> Attachments { get; set; } = new(); }
public class PlaceRow { public string Name { get; set; } public string Type { get; set; } public double Latitude { get; set; } public double Longitude { get; set; } public decimal Rating { get; set; } public int UserRatingCount { get; set; } }

public class Seed
{
    public CompanyRow Company { get; set; }
    public List<EmployeeRow> Employees { get; set; } = new();
    public List<CrewRow> Crews { get; set; } = new();
    public List<LocationRow> Locations { get; set; } = new();
    public List<CostCodeRow> CostCodes { get; set; } = new();
    public List<EquipmentRow> Equipment { get; set; } = new();
    public PayPeriodPlan PayPeriods { get; set; }
    public List<PlanRow> TimeOffPlans { get; set; } = new();
    public List<PlanBalanceRow> PlanBalances { get; set; } = new();
    public List<NotificationSettingRow> NotificationSettings { get; set; } = new();
    public List<ScheduleEventRow> ScheduleEvents { get; set; } = new();
    public List<PlaceRow> Places { get; set; } = new();
}

/// <summary>A punch as stored; time records are worked out from each employee's punches.</summary>
public class PunchRow { public Guid Id; public Guid EmployeeId; public DateTime Time; public Guid? LocationId; public Guid CostCodeId; public List<Guid> EquipmentIds = new(); public string Comments; public string RecordType; }
public class TimesheetRow { public int Id; public Guid EmployeeId; public DateTime WorkDate; public Guid LocationId; public Guid CostCodeId; public decimal Hours; public int? RegularRateCodeId, Ot1RateCodeId, Ot2RateCodeId; public string Comments; }
/// <summary>Type 4 is the employee's approval, 1 the supervisor's, 2 the sign-off; WorkDate is set for a daily approval.</summary>
public class ApprovalRow { public Guid Id; public Guid EmployeeId; public int PayPeriodId; public DateTime? WorkDate; public int Type; public Guid ApproverId; public DateTime At; public string Signature; }

/// <summary>A time record: a start punch and the punch after it (or a clock-out alone), or a timesheet entry.</summary>
public class Rec
{
    public Guid Id, EmployeeId, CostCodeId;
    public PunchRow Start, Stop;
    public TimesheetRow Sheet;
    public DateTime WorkDate;
    public DateTime? StartTime, StopTime;
    public bool StopVirtual;
    public Guid? LocationId;
    public List<Guid> Equipment = new();
    public string Comments, Type;
    public double Reg, Ot1, Ot2, Break;
    public TimeRecordExceptionTypes Exceptions;
    public double Hours => Reg + Ot1 + Ot2;
}

public record Caller(Guid CompanyId, Guid EmployeeId, DateTime Expires);

public class Store
{
    public static readonly Guid ClockOut = new("3E7CE3DD-CA59-4878-840B-FCA2ABB43411");
    public static readonly Guid MealBreak = new("5F6659D5-783A-469F-AF1A-17A192DE9E0C");
    public const int EmployeeApproval = 4, SupervisorApproval = 1, SignOff = 2;

    public Seed Data { get; }
    public List<PayPeriodRow> PayPeriods { get; }
    public List<PunchRow> Punches { get; } = new();
    public List<TimesheetRow> Timesheets { get; } = new();
    public List<ApprovalRow> Approvals { get; } = new();
    public List<ResponseEmployeeRequestDto> TimeOffRequests { get; } = new();
    public Dictionary<string, (Guid EmployeeId, string Provider)> DeviceTokens { get; } = new();
    public Dictionary<(Guid, string), bool> NotificationChoices { get; } = new();
    public HashSet<Guid> ProcessedRowKeys { get; } = new();
    public Dictionary<string, Caller> Tokens { get; } = new();
    public Dictionary<string, List<JsonObject>> Tables { get; } = new();
    public Dictionary<string, (byte[] Body, string ContentType)> Objects { get; } = new();
    int _nextId = 1000;

    public Store(string dataFile)
    {
        Data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(dataFile), new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } });
        var plan = Data.PayPeriods;
        PayPeriods = Enumerable.Range(0, plan.Count).Select(i => new PayPeriodRow
        {
            Id = i + 1,
            Start = plan.FirstStart.AddDays(i * plan.Days),
            End = plan.FirstStart.AddDays((i + 1) * plan.Days - 1),
            Closed = plan.FirstStart.AddDays((i + 1) * plan.Days) <= plan.ClosedBefore,
            Daily = plan.DailyApprovalFrom != null && plan.FirstStart.AddDays(i * plan.Days) >= plan.DailyApprovalFrom,
        }).ToList();
    }

    public int NextId() => ++_nextId;
    public EmployeeRow Employee(Guid id) => Data.Employees.FirstOrDefault(e => e.Id == id);
    public LocationRow Location(Guid? id) => Data.Locations.FirstOrDefault(l => l.Id == id);
    public CostCodeRow CostCode(Guid? id) => Data.CostCodes.FirstOrDefault(c => c.Id == id);
    public EquipmentRow Equipment(Guid id) => Data.Equipment.FirstOrDefault(e => e.Id == id);
    public PayPeriodRow PayPeriodAt(DateTime date) => PayPeriods.FirstOrDefault(p => p.Start <= date.Date && date.Date <= p.End);
    public DateTime StartOfWeek(DateTime date) => date.Date.AddDays(-(((int)date.DayOfWeek - (int)Data.Company.StartDayOfWeek + 7) % 7));

    public string IssueToken(Guid companyId, Guid employeeId, int seconds)
    {
        var token = Convert.ToHexString(Guid.NewGuid().ToByteArray()) + Convert.ToHexString(Guid.NewGuid().ToByteArray());
        Tokens[token] = new Caller(companyId, employeeId, DateTime.UtcNow.AddSeconds(seconds));
        return token;
    }

    public Caller CallerFor(string authorization)
    {
        if (authorization == null || !authorization.StartsWith("Bearer ")) return null;
        return Tokens.TryGetValue(authorization.Substring(7), out var caller) && caller.Expires > DateTime.UtcNow ? caller : null;
    }

    public Guid NewRowKey()
    {
        var rowKey = Guid.NewGuid();
        ProcessedRowKeys.Add(rowKey);
        return rowKey;
    }

    /// <summary>A change to an employee's time on a date removes the approvals that cover it.</summary>
    public void Touch(Guid employeeId, DateTime date)
    {
        var period = PayPeriodAt(date);
        Approvals.RemoveAll(a => a.EmployeeId == employeeId && (a.WorkDate == null ? a.PayPeriodId == period?.Id : a.WorkDate == date.Date));
    }

    /// <summary>The employee's time records with hours, breaks and exceptions.</summary>
    public List<Rec> Records(Guid employeeId)
    {
        var now = DateTime.Now;
        var punches = Punches.Where(p => p.EmployeeId == employeeId).OrderBy(p => p.Time).ToList();
        var records = new List<Rec>();
        for (var i = 0; i < punches.Count; i++)
        {
            var punch = punches[i];
            var isOut = punch.CostCodeId == ClockOut;
            if (isOut && i > 0 && punches[i - 1].CostCodeId != ClockOut) continue;
            var start = isOut ? null : punch;
            var stop = isOut ? punch : i + 1 < punches.Count ? punches[i + 1] : null;
            var record = new Rec
            {
                Id = punch.Id, EmployeeId = employeeId, Start = start, Stop = stop, StartTime = start?.Time, StopTime = stop?.Time,
                LocationId = punch.LocationId, CostCodeId = start?.CostCodeId ?? Guid.Empty, Equipment = punch.EquipmentIds ?? new(),
                Comments = punch.Comments, Type = punch.RecordType ?? "TimeRecord",
            };
            if (start == null) record.Exceptions |= TimeRecordExceptionTypes.MissingStartTime;
            if (stop == null && start.Time.Date < now.Date) record.Exceptions |= TimeRecordExceptionTypes.MissingStopTime;
            else if (stop == null) (record.StopTime, record.StopVirtual) = (now > start.Time ? now : start.Time, true);
            if (record.LocationId == null) record.Exceptions |= TimeRecordExceptionTypes.MissingLocation;
            if (start != null && start.CostCodeId == Guid.Empty) record.Exceptions |= TimeRecordExceptionTypes.MissingCostCode;
            record.WorkDate = (record.StartTime ?? record.StopTime).Value.Date;
            records.Add(record);
        }
        records.AddRange(Timesheets.Where(t => t.EmployeeId == employeeId).Select(t => new Rec
        {
            Id = new Guid(t.Id, 0, 0, new byte[8]), EmployeeId = employeeId, Sheet = t, WorkDate = t.WorkDate.Date,
            LocationId = t.LocationId, CostCodeId = t.CostCodeId, Comments = t.Comments, Type = "Timesheet",
        }));
        foreach (var week in records.OrderBy(r => r.StartTime ?? r.WorkDate).GroupBy(r => StartOfWeek(r.WorkDate)))
        {
            double worked = 0;
            foreach (var record in week)
            {
                var hours = Math.Round(record.Sheet != null ? (double)record.Sheet.Hours
                    : record.StartTime != null && record.StopTime != null ? (record.StopTime.Value - record.StartTime.Value).TotalHours : 0, 2);
                if (record.CostCodeId == MealBreak)
                {
                    record.Break = hours;
                    continue;
                }
                record.Reg = Math.Max(0, Math.Min(hours, Data.Company.WeeklyOvertimeHours - worked));
                record.Ot1 = Math.Round(hours - record.Reg, 2);
                worked += hours;
            }
        }
        return records.OrderBy(r => r.StartTime ?? r.WorkDate).ToList();
    }

    /// <summary>Per work date: "MissingBreak" past the hours that need a meal break, "BreakLength" for a short one.</summary>
    public Dictionary<DateTime, List<string>> MealBreakExceptions(IEnumerable<Rec> records)
    {
        var result = new Dictionary<DateTime, List<string>>();
        foreach (var day in records.GroupBy(r => r.WorkDate))
        {
            var list = new List<string>();
            var breaks = day.Where(r => r.CostCodeId == MealBreak).ToList();
            if (day.Sum(r => r.Hours) > Data.Company.MealBreakAfterHours && breaks.Count == 0) list.Add("MissingBreak");
            if (breaks.Any(b => b.Break * 60 < Data.Company.MealBreakMinutes)) list.Add("BreakLength");
            if (list.Count > 0) result[day.Key] = list;
        }
        return result;
    }

    public bool HasApproval(Guid employeeId, int payPeriodId, int type) =>
        Approvals.Any(a => a.EmployeeId == employeeId && a.PayPeriodId == payPeriodId && a.WorkDate == null && a.Type == type);

    public bool HasDailyApproval(Guid employeeId, DateTime date, int type) =>
        Approvals.Any(a => a.EmployeeId == employeeId && a.WorkDate == date.Date && a.Type == type);

    /// <summary>Approves or unapproves a pay period (date null) or a day; returns the result name.</summary>
    public string ChangeApproval(Guid employeeId, PayPeriodRow period, DateTime? date, int type, bool approve, Guid approverId, string signature)
    {
        if (period == null || Employee(employeeId) == null) return "GeneralFailure";
        if (period.Closed) return "InvalidPayPeriodState";
        if (type != EmployeeApproval && type != SupervisorApproval) return "InvalidApprovalType";
        var existing = Approvals.FirstOrDefault(a => a.EmployeeId == employeeId && a.PayPeriodId == period.Id && a.WorkDate == date?.Date && a.Type == type);
        var lockedBySupervisor = type == EmployeeApproval && Approvals.Any(a => a.EmployeeId == employeeId && a.PayPeriodId == period.Id && a.WorkDate == date?.Date && a.Type != EmployeeApproval);
        if (approve == (existing != null) || (!approve && lockedBySupervisor)) return "InvalidApprovalState";
        if (approve)
        {
            Approvals.Add(new ApprovalRow { Id = Guid.NewGuid(), EmployeeId = employeeId, PayPeriodId = period.Id, WorkDate = date?.Date, Type = type, ApproverId = approverId, At = DateTime.Now, Signature = signature });
        }
        else
        {
            Approvals.Remove(existing);
        }
        return "Success";
    }

    /// <summary>Applies a punch change set (deletes, updates, then creates) and returns its row key.</summary>
    public Guid ApplyPunches(Fabric.Services.PunchChangeSet changes)
    {
        var deletes = (changes.Deletes ?? new List<Guid>()).ToHashSet();
        foreach (var punch in Punches.Where(p => deletes.Contains(p.Id)).ToList())
        {
            // A deleted record's stop that starts the next record stays.
            var before = Punches.Where(p => p.EmployeeId == punch.EmployeeId && p.Time < punch.Time).MaxBy(p => p.Time);
            if (punch.CostCodeId != ClockOut && before != null && deletes.Contains(before.Id)) continue;
            Punches.Remove(punch);
            Touch(punch.EmployeeId, punch.Time);
        }
        foreach (var update in changes.Updates ?? new List<Fabric.Services.Punch>())
        {
            var punch = Punches.FirstOrDefault(p => p.Id == update.PunchId);
            if (punch == null) continue;
            Touch(punch.EmployeeId, punch.Time);
            Fill(punch, update);
            punch.RecordType = "Edited";
        }
        foreach (var create in changes.Creates ?? new List<Fabric.Services.Punch>())
        {
            var punch = new PunchRow { Id = create.PunchId ?? Guid.NewGuid() };
            Fill(punch, create);
            Punches.Add(punch);
        }
        return NewRowKey();
    }

    void Fill(PunchRow punch, Fabric.Services.Punch from)
    {
        (punch.EmployeeId, punch.Time, punch.LocationId, punch.CostCodeId) = (from.EmployeeId, from.PunchTime, from.LocationId, from.CostCodeId);
        (punch.EquipmentIds, punch.Comments) = (from.EquipmentIds?.ToList() ?? new(), from.Comments);
        Touch(punch.EmployeeId, punch.Time);
    }

    /// <summary>Applies a batch of time-record creates, updates and deletes and returns its row key.</summary>
    public Guid ApplyBatch(Guid employeeId, Fabric.Services.Data.TimeCard.Dto.BatchTimeRecordDto batch)
    {
        foreach (var item in batch.deletes ?? new())
        {
            var record = Records(employeeId).FirstOrDefault(r => r.Id == item.id);
            if (record == null) continue;
            Touch(employeeId, record.WorkDate);
            Punches.Remove(record.Start);
            if (record.Stop?.CostCodeId == ClockOut) Punches.Remove(record.Stop);
        }
        foreach (var item in batch.updates ?? new())
        {
            var record = Records(employeeId).FirstOrDefault(r => r.Id == item.id);
            if (record == null) continue;
            Touch(employeeId, record.WorkDate);
            var start = record.Start ?? AddPunch(employeeId, item.startDate ?? record.Stop.Time, Guid.Empty);
            (start.Time, start.LocationId, start.CostCodeId, start.Comments) = (item.startDate ?? start.Time, item.startLocationId, item.startCostCodeId ?? Guid.Empty, item.comments);
            start.EquipmentIds = item.timeRecordEquipment?.Select(e => e.equipmentId).Distinct().ToList() ?? new();
            start.RecordType = item.type ?? "Edited";
            if (record.Stop != null && item.stopDate != null) record.Stop.Time = item.stopDate.Value;
            else if (item.stopDate != null) AddPunch(employeeId, item.stopDate.Value, ClockOut).LocationId = item.stopLocationId;
            Touch(employeeId, start.Time);
        }
        foreach (var item in batch.creates ?? new())
        {
            var start = AddPunch(employeeId, item.startDate.Value, item.startCostCodeId ?? Guid.Empty, item.id == Guid.Empty ? Guid.NewGuid() : item.id);
            (start.LocationId, start.Comments, start.RecordType) = (item.startLocationId, item.comments, item.type);
            start.EquipmentIds = item.timeRecordEquipment?.Select(e => e.equipmentId).Distinct().ToList() ?? new();
            if (item.stopDate != null) AddPunch(employeeId, item.stopDate.Value, ClockOut).LocationId = item.stopLocationId ?? item.startLocationId;
            Touch(employeeId, start.Time);
        }
        return NewRowKey();
    }

    PunchRow AddPunch(Guid employeeId, DateTime time, Guid costCodeId, Guid? id = null)
    {
        var punch = new PunchRow { Id = id ?? Guid.NewGuid(), EmployeeId = employeeId, Time = time, CostCodeId = costCodeId };
        Punches.Add(punch);
        return punch;
    }
}
