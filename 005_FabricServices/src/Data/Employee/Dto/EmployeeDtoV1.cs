/*
 * Employee identity fields, name parts, employee number and a numeric language id, under
 * lowerCamel property names.
 */
using System;

namespace Fabric.Services.Data.Employee.Dto
{
    public class EmployeeDtoV1
    {
        public Guid id { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string suffix { get; set; }
        public string employeeNumber { get; set; }
        public int languageId { get; set; }
    }
}
