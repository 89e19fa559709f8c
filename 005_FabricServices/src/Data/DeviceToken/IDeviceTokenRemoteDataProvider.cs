/*
 * Updates an employee's device token and deletes a token, each reporting success as a bool.
 */
using System;
using System.Threading.Tasks;

namespace Fabric.Services.Data.DeviceToken
{
    public interface IDeviceTokenRemoteDataProvider
    {
        Task<bool> Update(Guid employeeId, Fabric.Model.DataObjects.DeviceToken model);
        Task<bool> Delete(string token);
    }
}
