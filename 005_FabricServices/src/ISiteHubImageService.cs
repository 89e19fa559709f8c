/*
 * Gets a location's hero image as bytes, or uploads one from a file path.
 */
using System;
using System.Threading.Tasks;

namespace Fabric.Services
{
	public interface ISiteHubImageService
	{
		Task<byte[]> GetSiteHubHeroImage(Guid locationId);
		Task PutSiteHubHeroImage(Guid locationId, string filePath);
    }
}
