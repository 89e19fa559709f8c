/*
 * JSON shapes for the approval endpoints. Lowercase property names match the wire field names, and
 * one JsonProperty attribute covers a field named with a C# keyword. The provider builds the
 * request types and reads the response types into model objects. The daily summary type extends
 * the pay-period summary type, so a single converter handles both and reads the extra work date
 * when it is told the rows are daily.
 */
using Fabric.Services.Data.Shared.Dto;
using Newtonsoft.Json;

namespace Fabric.Services.Data.Approval.Dto
{
    /// <summary>
    /// Clone is a shallow MemberwiseClone. Every member is a string or a value type, so the copy
    /// shares nothing that can change.
    /// </summary>
    public class ApprovalStateDto : ICloneable
    {
        public string employeeId { get; set; }
        public string employeeNumber { get; set; }
        public DateTime approvalDateTime { get; set; }
        /// <summary>
        /// Compared with "Approved" ignoring case; other values count as not approved.
        /// </summary>
        public string approvalAction { get; set; }
        public string approvalType { get; set; }
        public int payPeriodId { get; set; }
        public string approverId { get; set; }
        public string id { get; set; }
        public bool isDeleted { get; set; }
        public string createdDeviceTypeId { get; set; }
        public bool hasSignature { get; set; }
        public string timeRecordApprovalID { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Body of the V3 pay-period approval call: payPeriodOffset is an ApprovalPayPeriod integer and
    /// approvalType an ApprovalType name.
    /// </summary>
    public class ChangeApprovalRequestDto
    {
        public int payPeriodOffset { get; set; }
        public bool approve { get; set; }
        public string approvalType { get; set; }
        public string deviceType { get; set; }
        public string signature { get; set; }
        public string mimetype { get; set; }
    }

    public class ChangeApprovalResponseDto
    {
        /// <summary>
        /// Must be exactly "Success", or the provider throws ApprovalException with this value.
        /// </summary>
        public string result { get; set; }
        /// <summary>
        /// Expected to be "Approved", "NotApproved", "LockedForApproval", "LockedForUnapproval" or
        /// blank; any other value throws when parsed.
        /// </summary>
        public string approvalAvailability { get; set; }
        public string supervisorApprovalAvailability { get; set; }
    }

    public class DailyChangeApprovalRequestDto
    {
        public DateTime workDate { get; set; }
        /// <summary>
        /// required makes every object initializer set employeeGuid; the provider fills it from a
        /// Guid's string form.
        /// </summary>
        public required string employeeGuid { get; set; }
        public int approvalType { get; set; }
        public int deviceType { get; set; }
        public string signature { get; set; }
    }

    /// <summary>
    /// Daily rows share every summary field and add the day they cover, which becomes both start
    /// and stop date.
    /// </summary>
    public class DailyTimeCardSummaryResponseDto : PayPeriodTimeCardSummaryResponseDto
    {
        public DateTime workDateTime { get; set; }
    }

    public class DateRangeDto
    {
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
    }

    public class EmployeeDto
    {
        public Guid id { get; set; }
        public string number { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string suffix { get; set; }
    }

    /// <summary>
    /// Body of the V4 pay-period approve and unapprove calls; approvalType carries a
    /// DailyApprovalType integer.
    /// </summary>
    public class PayPeriodChangeApprovalRequestDto
    {
        public long payPeriodId { get; set; }
        public required string employeeGuid { get; set; }
        public int approvalType { get; set; }
        public int deviceType { get; set; }
        public string signature { get; set; }
    }

    public class PayPeriodTimeCardSummaryResponseDto
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string middleName { get; set; }
        public string displayName { get; set; }
        public string employeeNumber { get; set; }
        public string payGroup { get; set; }
        public Guid employeeGuid { get; set; }
        public decimal regularHours { get; set; }
        public decimal oT1Hours { get; set; }
        public decimal oT2Hours { get; set; }
        public decimal unpaidHours { get; set; }
        public decimal totalHours { get; set; }
        public bool hasSignoffApproval { get; set; }
        public bool hasSupervisorApproval { get; set; }
        public bool hasEmployeeApproval { get; set; }
        public bool hasSignature { get; set; }
        public string approvalSignatureId { get; set; }
        public string category { get; set; }
        public long exceptionsCount { get; set; }
        public bool hasComments { get; set; }
        /// <summary>
        /// When this is false, neither employee nor supervisor may change approval for the row.
        /// </summary>
        public bool hasTimeRecords { get; set; }
        public string exportStatus { get; set; }
        public int exportedCount { get; set; }
        public int totalCount { get; set; }
        /// <summary>
        /// Both lists start empty, so a reply that leaves out the field gives an empty list instead
        /// of null.
        /// </summary>
        public List<TimeRecordExceptionDto> timeCardExceptions { get; set; } = new();
        public List<string> mealBreakExceptions { get; set; } = new();
    }

    public class TimeCardSummaryResponseDto
    {
        public EmployeeDto employee { get; set; }
        public DateRangeDto previousPayPeriod { get; set; }
        public DateRangeDto currentPayPeriod { get; set; }
        public DateRangeDto nextPayPeriod { get; set; }
        /// <summary>
        /// Only the exact text "Closed" marks the period closed.
        /// </summary>
        public string payPeriodState { get; set; }
        public double? regular { get; set; }
        public double? ot1 { get; set; }
        public double? ot2 { get; set; }
        /// <summary>
        /// Binds the JSON field "break", which is a C# keyword, to Break under Newtonsoft.Json.
        /// </summary>
        [JsonProperty("break")] public double? Break { get; set; }
        public string approvalAvailability { get; set; }
        public string supervisorApprovalAvailability { get; set; }
        public IList<TimeRecordExceptionDto> exceptions { get; set; }
        public IList<string> mealBreakExceptions { get; set; }
    }
}
