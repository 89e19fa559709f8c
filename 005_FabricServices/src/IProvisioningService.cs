/*
 * Provisions from a setup code and an employee PIN, returning a Guid or null.
 */
using System;
using System.Threading.Tasks;

namespace Fabric.Services
{
	public interface IProvisioningService
	{
		Task<Guid?> Provision(string setupCode, string employeePin);
	}
}
