/*
 * Request body for creating equipment, filled by EquipmentRemoteDataProvider.Create from an
 * Equipment model. The rate and images fields may be null.
 */
using System;
using System.Collections.Generic;
using Fabric.Model.DataObjects;
using Newtonsoft.Json;

namespace Fabric.Services.Data.Equipment.Dto {
	class CreateEquipmentDto {
		public Guid id { get; set; }
		public bool isActive { get; set; }
		public List<Image> images { get; set; }
		public double? rate { get; set; }
		public string number { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public string alternateId { get; set; }
		public string notes { get; set; }
		public string locationId { get; set; }
		public string equipmentTypeId { get; set; }
	}
}
