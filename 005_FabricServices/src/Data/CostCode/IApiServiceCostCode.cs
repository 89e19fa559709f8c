/*
 * Refit declarations for v3 cost code calls scoped by company and user. One lists the cost codes
 * for a location, and the other creates a cost code from a CreateCostCodeDto.
 */
using Fabric.Services.Data.CostCode.Dto;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services.Data.CostCode
{
    internal interface IApiServiceCostCode
    {
        /// <summary>
        /// The route is named viewsets, but the result is typed as a list of cost code DTOs.
        /// </summary>
        [Get("/v3/companies/{companyId}/users/{userId}/locations/{locationId}/viewsets")]
		Task<IList<CostCodeDto>> GetForLocation([Header("Authorization")] string authorization, System.Guid companyId, System.Guid userId, System.Guid locationId);

        [Post("/v3/companies/{companyId}/users/{userId}/costcodes")]
        Task<CostCodeDto> Post([Header("Authorization")] string authorization, System.Guid companyId, System.Guid userId, CreateCostCodeDto request);
    }
}
