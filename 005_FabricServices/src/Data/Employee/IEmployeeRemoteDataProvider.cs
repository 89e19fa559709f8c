/*
 * Lists employee summaries and creates one from an EmployeeDetail, reporting success as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.Employee
{
    public interface IEmployeeRemoteDataProvider
    {
        Task<IEnumerable<EmployeeV2>> Get();
        Task<bool> Create(EmployeeDetail request);
    }
}
