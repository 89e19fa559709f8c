/*
 * Holds one row of the timesheet grid: record type, employee, location and cost code for a work
 * date. Hours are split into regular, two overtime and unpaid amounts, each rate code is paired
 * with display text, and there are flags for day approval and unapplied policies.
 */
using Fabric.Model.DataObjects;
using System;

namespace Fabric.Services.Data.Timesheet.Dto
{
    public class TimesheetGridDto
    {
        public DateTime WorkDate { get; set; }
        public string WorkDateDisplay { get; set; }
        public TimeRecordType Type { get; set; }
        public Guid EmployeeGuid { get; set; }
        public Guid LocationGuid { get; set; }
        public string LocationDisplay { get; set; }
        public Guid CostCodeGuid { get; set; }
        public string CostCodeDisplay { get; set; }
        public decimal Regular { get; set; }
        public decimal Ot1 { get; set; }
        public decimal Ot2 { get; set; }
        public decimal Unpaid { get; set; }
        public int? RegularRateCodeId { get; set; }
        public string RegularRateCodeDisplay { get; set; }
        public int? Ot1RateCodeId { get; set; }
        public string Ot1RateCodeDisplay { get; set; }
        public int? Ot2RateCodeId { get; set; }
        public string Ot2RateCodeDisplay { get; set; }
        public decimal Hours { get; set; }
        public decimal DayTotalHours { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Nullable, so a grid row may carry no timesheet id.
        /// </summary>
        public int? TimesheetId { get; set; }
        public bool PoliciesNotApplied { get; set; }
        public bool IsDayApproved { get; set; }
    }
}
