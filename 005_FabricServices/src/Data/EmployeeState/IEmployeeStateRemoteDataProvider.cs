/*
 * Reads an employee's latest punch state as of the given time.
 */
using System;
using System.Threading.Tasks;

namespace Fabric.Services.Data.EmployeeState {
	public interface IEmployeeStateRemoteDataProvider {
		Task<Model.DataObjects.EmployeeState> GetState(Guid companyId, Guid employeeId, DateTime latestDateTime);
	}
}
