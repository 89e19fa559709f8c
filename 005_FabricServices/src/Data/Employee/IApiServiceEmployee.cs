/*
 * Refit routes for a company user's employees, with companyId and userId filling the path. Get's
 * pageSize and status are not in the template, so Refit sends them in the query string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Services.Data.Employee.Dto;
using Refit;

namespace Fabric.Services.Data.Employee
{
    internal interface IApiServiceEmployee
    {
        /// <summary>
        /// Up to pageSize employees in the given status.
        /// </summary>
        [Get("/v3/companies/{companyId}/users/{userId}/employees")]
        Task<IEnumerable<EmployeeDtoV1>> Get([Header("Authorization")] string auth, Guid companyId, Guid userId, int pageSize, string status);

        /// <summary>
        /// Creates an employee from the body; the call returns no content.
        /// </summary>
        [Post("/v3/companies/{companyId}/users/{userId}/employees")]
        Task Post([Header("Authorization")] string auth, Guid companyId, Guid userId, [Body] CreateEmployeeDto dto);
    }
}
