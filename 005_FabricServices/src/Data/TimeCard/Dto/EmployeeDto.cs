/*
 * Employee identity and name parts from the cached time card reply; ToTimeCard converts it with
 * ToEmployee once for each week.
 */
using System;

namespace Fabric.Services.Data.TimeCard.Dto
{
    public class EmployeeDto
    {
        public Guid employeeId { get; set; }

        public string employeeFirstName { get; set; }

        public string employeeMiddleName { get; set; }

        public string employeeLastName { get; set; }

        public string employeeSuffix { get; set; }

        public string employeeNumber { get; set; }
    }
}
