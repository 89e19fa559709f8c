/*
 * Request body for creating a location, filled by LocationRemoteDataProvider.Create. Several names
 * differ from the source model: siteNumber comes from Number, notes from Comments and phone from
 * HomePhone. latitude and longitude may be null.
 */
using System;

namespace Fabric.Services.Data.Location.Dto {
	class CreateLocationDto {
		public Guid id { get; set; }
		public string name { get; set; }
		public string siteNumber { get; set; }
		public string contactName { get; set; }
		public string mobile { get; set; }
		public string phone { get; set; }
		public string email { get; set; }
		public string address1 { get; set; }
		public string address2 { get; set; }
		public string city { get; set; }
		public string state { get; set; }
		public string zip { get; set; }
		public string notes { get; set; }
		public bool status { get; set; }
		public Double? latitude { get; set; }
		public Double? longitude { get; set; }
	}
}
