/*
 * Reads and writes which employees are on site. Lookups go by location or by employee, and writes
 * send one record or a batch as string dictionaries, each reporting success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services
{
	public interface IEmployeeStateService
	{
		Task<List<Guid>> GetEmployeesOnSite(Guid locationId);

		Task<bool> PutEmployeeOnSite(Dictionary<string, string> items);

		Task<bool> PutEmployeesOnSite(List<Dictionary<string, string>> items);

		Task<List<EmployeeState>> GetEmployeesState();

		Task<EmployeeState> GetEmployeeState(System.Guid employeeGuid);
    }
}
