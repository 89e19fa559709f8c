/*
 * Refit route that creates a location for a company user from a CreateLocationDto and returns a
 * LocationResultDto.
 */
using System;
using System.Threading.Tasks;
using Fabric.Services.Data.Location.Dto;
using Refit;

namespace Fabric.Services.Data.Location {
	internal interface IApiServiceEmployee {
		[Post("/v3/companies/{companyId}/users/{userId}/locations")]
		Task<LocationResultDto> Post([Header("Authorization")] string auth, Guid companyId, Guid userId, [Body] CreateLocationDto dto);
	}
}
