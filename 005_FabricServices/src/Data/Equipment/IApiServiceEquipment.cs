/*
 * Refit routes for equipment. Post creates an item and returns an EquipmentResultDto, and
 * PostImage uploads an image for the item named by equipmentId in the path.
 */
using System;
using System.Threading.Tasks;
using Fabric.Services.Data.Equipment.Dto;
using Refit;

namespace Fabric.Services.Data.Equipment {
	internal interface IApiServiceEquipment {
		[Post("/v3/companies/{companyId}/users/{userId}/equipment")]
		Task<EquipmentResultDto> Post([Header("Authorization")] string auth, Guid companyId, Guid userId, [Body] CreateEquipmentDto dto);

		[Post("/v3/companies/{companyId}/users/{userId}/equipment/{equipmentId}/image")]
		Task PostImage([Header("Authorization")] string auth, Guid companyId, Guid userId, Guid equipmentId, [Body] Model.DataObjects.EquipmentImage image);
	}
}
