/*
 * Holds a single image url string and nothing else.
 */
namespace Fabric.Services.Data.Equipment.Dto {
	class Image {
		public string url { get; set; }
	}
}
