/*
 * Carries the id the server returns for created equipment; Create posts the image against it.
 */
using System;
using Fabric.Model.DataObjects;
using Newtonsoft.Json;

namespace Fabric.Services.Data.Equipment.Dto {
	public class EquipmentResultDto {
		public Guid Id { get; set; }
	}
}
