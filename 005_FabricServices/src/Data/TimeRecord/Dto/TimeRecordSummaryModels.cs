/*
 * Defines the JSON shapes for a time record summary report, with Newtonsoft JsonProperty
 * attributes fixing the camelCase names on the wire. A TimeRecordSummaryReturnDto echoes the
 * TimeRecordSummaryRequestDto, lists the pay periods that touch the report range and holds one
 * TimeRecordSummaryEmployeeDto per employee. Each employee entry nests its time record details,
 * each with its equipment, plus approvals and meal break exceptions keyed by pay period id or by
 * day. PayPeriodDto.WithinRange is the only logic here: it keeps the pay periods that share at
 * least one day with a requested range.
 */
using Newtonsoft.Json;
using TimeRecordTypes = Fabric.Model.DataObjects.TimeRecordType;

namespace Fabric.Services.Data.TimeRecord.Dto
{
    /// <summary>
    /// State and Status are carried as plain ints.
    /// </summary>
    public class PayPeriodDto
    {
        [JsonProperty("payPeriodId")] public int PayPeriodId { get; set; }
        [JsonProperty("payPeriodTypeId")] public int PayPeriodTypeId { get; set; }
        [JsonProperty("startDate")] public DateTime StartDate { get; set; }
        [JsonProperty("endDate")] public DateTime EndDate { get; set; }
        [JsonProperty("state")] public int State { get; set; }
        [JsonProperty("status")] public int Status { get; set; }
        [JsonProperty("accrualsProcessing")] public bool AccrualsProcessing { get; set; }
        [JsonProperty("isDailyApproval")] public bool IsDailyApproval { get; set; }

        /// <summary>
        /// The four alternatives cover a period lying inside the range, overlapping its start,
        /// overlapping its end, or spanning all of it, with every bound inclusive. For a range of
        /// Jan 10 to Jan 20, Jan 1–14 passes the second test, Jan 20–Feb 2 passes the third, and
        /// Dec 1–Jan 5 passes none. If minDateTime is later than maxDateTime, no test can hold and
        /// the result is empty.
        /// </summary>
        public static List<PayPeriodDto> WithinRange(List<PayPeriodDto> payPeriods, DateTime minDateTime, DateTime maxDateTime)
        {
            // Only return Pay Periods where at least one day of the pay period falls within the report period.
            // Using date comparers to avoid weird time-based issues.
            var minDate = minDateTime.Date;
            // Only the range bounds are truncated to midnight; pay period dates are compared as
            // given. A maxDateTime of Jan 20 17:30 becomes Jan 20 00:00, which a period starting
            // Jan 20 at midnight still satisfies.
            var maxDate = maxDateTime.Date;
            
            // The first test also requires StartDate ≤ EndDate, so it never matches a period whose
            // dates are reversed.
            return payPeriods.Where(x => (minDate <= x.StartDate && x.StartDate <= x.EndDate && x.EndDate <= maxDate)
                                         || (x.StartDate <= minDate && minDate <= x.EndDate && x.EndDate <= maxDate)
                                         || (minDate <= x.StartDate && x.StartDate <= maxDate && maxDate <= x.EndDate)
                                         || (x.StartDate <= minDate && minDate <= maxDate && maxDate <= x.EndDate))
                             .ToList();

        }
    }

    public class TimeRecordSummaryDetailDto
    {
        /// <summary>
        /// Nullable long, unlike the int PayPeriodId on PayPeriodDto, so relating a record to its
        /// pay period needs a null check and a type conversion.
        /// </summary>
        [JsonProperty("payPeriodId")] public long? PayPeriodId { get; set; }
        [JsonProperty("employeeGuid")] public Guid EmployeeGuid { get; set; }
        [JsonProperty("timeRecordGuid")] public Guid TimeRecordGuid { get; set; }
        [JsonProperty("workDate")] public DateTime WorkDate { get; set; }
        [JsonProperty("startTime")] public DateTime? StartTime { get; set; }
        [JsonProperty("stopTime")] public DateTime? StopTime { get; set; }
        [JsonProperty("regular")] public decimal Regular { get; set; }
        [JsonProperty("ot1")] public decimal OT1 { get; set; }
        [JsonProperty("ot2")] public decimal OT2 { get; set; }
        [JsonProperty("break")] public decimal Break { get; set; }
        [JsonProperty("hoursWorked")] public decimal HoursWorked { get; set; }
        [JsonProperty("locationGuid")] public Guid? LocationGuid { get; set; }
        [JsonProperty("locationName")] public string? LocationName { get; set; }
        [JsonProperty("locationNumber")] public string? LocationNumber { get; set; }
        [JsonProperty("costCodeGuid")] public Guid? CostCodeGuid { get; set; }
        [JsonProperty("costCodeDescription")] public string? CostCodeDescription { get; set; }
        [JsonProperty("costCodeNumber")] public string? CostCodeNumber { get; set; }
        [JsonProperty("costCodeDescriptionSpanish")] public string? CostCodeDescriptionSpanish { get; set; }
        [JsonProperty("costCodeDescriptionFrench")] public string? CostCodeDescriptionFrench { get; set; }
        [JsonProperty("comments")] public string? Comments { get; set; }
        [JsonProperty("timeRecordType")] public TimeRecordTypes TimeRecordType { get; set; }
        [JsonProperty("startPunchGuid")] public Guid? StartPunchGuid { get; set; }
        [JsonProperty("stopPunchGuid")] public Guid? StopPunchGuid { get; set; }
        [JsonProperty("stopIsVirtualPunch")] public bool StopIsVirtualPunch { get; set; }
        [JsonProperty("timeRecordExceptions")] public TimeRecordExceptionTypes TimeRecordExceptions { get; set; }
        /// <summary>
        /// Starts as an empty list, so a freshly built record serializes an empty array rather than
        /// null.
        /// </summary>
        [JsonProperty("timeRecordSummaryEquipmentModels")] public List<TimeRecordSummaryEquipmentDto> TimeRecordSummaryEquipmentModels { get; set; } = new List<TimeRecordSummaryEquipmentDto>();
    }

    public class TimeRecordSummaryEmployeeDto
    {
        [JsonProperty("employeeInfo")] public EmployeeDisplayInfoDto EmployeeInfo { get; set; } = new EmployeeDisplayInfoDto();
        [JsonProperty("timeRecords")] public List<TimeRecordSummaryDetailDto> TimeRecords { get; set; } = new List<TimeRecordSummaryDetailDto>();
        /// <summary>
        /// Keyed by pay period id as a long, the same type as
        /// TimeRecordSummaryDetailDto.PayPeriodId, while daily approvals and meal break exceptions
        /// are keyed by calendar day.
        /// </summary>
        [JsonProperty("payPeriodApprovals")] public Dictionary<long, ApprovalSummaryDto> PayPeriodApprovals { get; set; } = new Dictionary<long, ApprovalSummaryDto>();
        [JsonProperty("dailyApprovals")] public Dictionary<DateOnly,DailyApprovalSummaryDto> DailyApprovals { get; set; } = new Dictionary<DateOnly, DailyApprovalSummaryDto>();
        [JsonProperty("mealBreakExceptions")] public Dictionary<DateOnly,List<string>> MealBreakExceptions { get; set; } = new Dictionary<DateOnly, List<string>>();
    }

    public class TimeRecordSummaryEquipmentDto
    {
        [JsonProperty("equipmentGuid")] public Guid EquipmentGuid { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("equipmentNumber")] public string EquipmentNumber { get; set; }
    }

    public class TimeRecordSummaryRequestDto
    {
        /// <summary>
        /// DateOnly bounds, whereas PayPeriodDto.WithinRange takes DateTime values, so these need
        /// converting before being used there.
        /// </summary>
        [JsonProperty("startDate")] public DateOnly StartDate { get; set; }
        [JsonProperty("endDate")] public DateOnly EndDate { get; set; }
        [JsonProperty("employees")] public List<Guid> Employees { get; set; } = new List<Guid>();
    }

    public class TimeRecordSummaryReturnDto
    {
        /// <summary>
        /// Has no initializer, so it stays null until set, unlike the two lists below, which start
        /// empty.
        /// </summary>
        [JsonProperty("requestInfo")] public TimeRecordSummaryRequestDto RequestInfo { get; set; }
        [JsonProperty("payPeriods")]public List<PayPeriodDto> PayPeriods { get; set; } = new List<PayPeriodDto>();
        [JsonProperty("timeRecordsSummary")] public List<TimeRecordSummaryEmployeeDto> TimeRecordsSummary { get; set; } = new List<TimeRecordSummaryEmployeeDto>();
    }
}
