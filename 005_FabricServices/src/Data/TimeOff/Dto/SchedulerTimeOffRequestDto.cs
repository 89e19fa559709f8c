/*
 * Shapes one time-off entry returned for the scheduler view. The provider groups these entries by
 * employee into schedule events.
 */
namespace Fabric.Services.Data.TimeOff.Dto {
    public class SchedulerTimeOffRequestDto {
        public bool isSchedulerEvent { get; set; }
        public Guid employeeGuid { get; set; }
        public DateTime start { get; set; }
        public DateTime end { get; set; }
        public string planName { get; set; }
        public string planTypeDisplay { get; set; }
        public int requestStatus { get; set; }
        /// <summary>
        /// Preformatted text that is passed to the event unchanged, not parsed as a number.
        /// </summary>
        public string duration { get; set; }

    }
}
