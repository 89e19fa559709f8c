/*
 * Internal payload for creating an employee, filled by EmployeeRemoteDataProvider.Create. Empty
 * strings there become null before they reach these fields. hireDate and dob carry yyyy-MM-dd text
 * or null, and imageUrl receives the request's PhotoData value.
 */
using System;

namespace Fabric.Services.Data.Employee.Dto
{
    class CreateEmployeeDto
    {
        public Guid id { get; set; }
        public string employeeNumber { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string suffix { get; set; }
        public int languageId { get; set; }
        public string notes { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zip { get; set; }
        public string hireDate { get; set; }
        public string dob { get; set; }
        public string homePhone { get; set;}
        public string mobilePhone { get; set; }
        public string email { get; set; }
        public string pin { get; set; }
        public bool isActive { get; set; }
        public string imageUrl { get; set; }
    }
}
