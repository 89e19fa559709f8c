/*
 * Lists a location's cost codes and creates one from a CostCodeDetail, reporting success as a
 * bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.CostCode
{
    public interface ICostCodeRemoteDataProvider
    {
        Task<IEnumerable<Model.DataObjects.CostCode>> GetForLocation(Guid locationId);
        Task<bool> Create(CostCodeDetail request);
    }
}
