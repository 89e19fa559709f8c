/*
 * Shapes the JSON returned by the time-off request endpoints. A request carries plan, status,
 * approval and cancellation data plus its per-day entries. Result wraps a list of requests for the
 * search calls. The provider maps each request to the EmployeeRequest model and converts its times
 * to local time.
 */
namespace Fabric.Services.Data.TimeOff.Dto {

    public class ResponseEmployeeRequestDto {
        public int id { get; set; }
        public string requestPlanName { get; set; }
        /// <summary>
        /// Numeric status that the provider casts directly to RequestStatus.
        /// </summary>
        public int status { get; set; }
        public bool includeWeekends { get; set; }
        public double totalDurationInHours { get; set; }
        public string comments { get; set; }
        public Guid? approverApplicationUserId { get; set; }
        public DateTime? approvalDate { get; set; }
        public Guid? cancelerApplicationUserId { get; set; }
        public DateTime? cancelDate { get; set; }
        public int planEmployeeId { get; set; }
        public Guid employeeGuid { get; set; }
        public List<Date> dates { get; set; }
        /// <summary>
        /// The provider reads minRequestDate and maxRequestDate through .Value, so a request that
        /// lacks either of them cannot be converted.
        /// </summary>
        public DateTime? minRequestDate { get; set; }
        public DateTime? minRequestWorkDate { get; set; }
        public DateTime? maxRequestDate { get; set; }
        public DateTime? maxRequestWorkDate { get; set; }
        public DateTime createdDate { get; set; }
        public Guid createdByApplicationUserId { get; set; }
        public DateTime modifiedDate { get; set; }
        public Guid modifiedByApplicationUserId { get; set; }
        public string approverComments { get; set; }
        public int? planId { get; set; }
    }

    /// <summary>
    /// Envelope for the search endpoints, whose requests sit under "results".
    /// </summary>
    public class Result {
        public IEnumerable<ResponseEmployeeRequestDto> results { get; set; }
    }

    /// <summary>
    /// One day of a request. The provider converts both offsets to local DateTime values and copies
    /// workDate unchanged.
    /// </summary>
    public class Date {
        public int id { get; set; }
        public DateTimeOffset startDateTimeOffset { get; set; }
        public DateTime? workDate { get; set; }
        public DateTimeOffset endDateTimeOffset { get; set; }
        public double durationInHours { get; set; }
    }
}
