/*
 * Carries one employee as returned by the V4 API: identity guids, status, category, hire date,
 * payroll flag, entry method and name parts. DisplayName is a read-only alias of
 * NameAndNumberDisplay.
 */
using Fabric.Model.DataObjects;
using System;

namespace Fabric.Services.Data.Timesheet.Dto
{
    public class EmployeeModelApiV4Dto
    {
        public string FullName { get; set; }
        public string FirstLastName { get; set; }
        public Guid EmployeeGuid { get; set; }
        public Guid? DradenoUserId { get; set; }
        public StatusTypes Status { get; set; }
        public string Category { get; set; }
        public DateTime? HireDate { get; set; }
        public int EmployeeId { get; set; }
        public short LanguageId { get; set; }
        public bool? PayrollSync { get; set; }
        public string NameAndNumberDisplay { get; set; }
        /// <summary>
        /// Has no setter of its own, so changing the shown name means setting NameAndNumberDisplay.
        /// </summary>
        public string DisplayName => NameAndNumberDisplay;
        public EntryMethods EntryMethod { get; set; }
        /// <summary>
        /// The name parts and employee number start as empty strings rather than null.
        /// </summary>
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string MiddleName { get; set; } = "";
        public string EmployeeNumber { get; set; } = "";
    }
}
