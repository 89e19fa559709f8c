/*
 * Describes one time entry to add or edit: hours at a location and cost code, optional rate codes,
 * and the work dates and employees it covers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.Timesheet.Dto
{
    public class TimesheetDto
    {
        [Required] public Guid LocationGuid { get; set; }
        [Required] public Guid CostCodeGuid { get; set; }
        /// <summary>
        /// Hours must lie between 0.25 and 24 and their text must match the pattern. For example,
        /// 8.750 and 2.25 pass, while 08 (leading zero) and 1.3 fail.
        /// </summary>
        [Required]
        [Range(0.25, 24, ErrorMessage = "Hours must be between 0.25 and 24")]
        [RegularExpression("^(?!0\\d)\\d+(?:[.](?:25|5|75|0)0*)?$", ErrorMessage = "Hours must be in 15 minute increments expressed as a decimal (ex. .0, .25, .5, .75)")]
        public decimal Hours { get; set; }
        public int? RegularRateCodeId { get; set; }
        public int? Ot1RateCodeId { get; set; }
        public int? Ot2RateCodeId { get; set; }
        [Required] public DateTimeOffset LocalTime { get; set; }
        /// <summary>
        /// Both lists start empty and not null, so Required is met even when nothing has been
        /// added.
        /// </summary>
        [Required] public List<DateOnly> WorkDates { get; set; } = new();
        [Required] public List<Guid> EmployeeGuids { get; set; } = new();
        [StringLength(2500)] public string Comments { get; set; } = "";
    }
}
