/*
 * Holds no data; it declares only an empty constructor.
 */
using Fabric.Model.DataObjects;
using Newtonsoft.Json;

namespace Fabric.Services.Data.Location.Dto {
	class LocationResultDto {

		public LocationResultDto()
		{
		}
	}
}
