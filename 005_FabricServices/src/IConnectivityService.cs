/*
 * Exposes whether the device has network connectivity, as one read-only flag.
 */
namespace Fabric.Services
{
    public interface IConnectivityService
	{
		bool HasConnectivity { get; }
	}
}
