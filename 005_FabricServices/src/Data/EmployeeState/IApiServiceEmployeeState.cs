using System;
using System.Threading.Tasks;
using Refit;

namespace Fabric.Services.Data.EmployeeState {
	internal interface IApiServiceEmployeeState {
		/// <summary>
		/// The employee's latest punch at or before the given time.
		/// </summary>
		[Get("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timerecords/latest")]
		Task<Model.DataObjects.EmployeeState> Get([Header("Authorization")] string auth, Guid companyId, Guid userId, Guid employeeId, string latest);
	}
}
