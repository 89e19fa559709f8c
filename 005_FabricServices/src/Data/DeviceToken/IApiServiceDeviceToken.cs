/*
 * Refit routes for a user's device token, each taking the Authorization header value. UpdateToken
 * posts a body for an employee, and DeleteToken names the token in the path.
 */
using System;
using System.Threading.Tasks;
using Fabric.Services.Data.DeviceToken.Dto;
using Refit;

namespace Fabric.Services.Data.DeviceToken
{
    internal interface IApiServiceDeviceToken
    {
        [Post("/v3/companies/{companyId}/users/{userId}/devicetoken/{employeeId}/update")]
        Task UpdateToken([Header("Authorization")] string auth, Guid companyId, Guid userId, Guid employeeId, [Body] UpdateTokenDto dto);

        [Delete("/v3/companies/{companyId}/users/{userId}/devicetoken/{token}")]
        Task DeleteToken([Header("Authorization")] string auth, Guid companyId, Guid userId, string token);
    }
}
