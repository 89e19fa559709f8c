/*
 * Asynchronously reports, as a boolean, whether the remote API is reachable.
 */
using System.Threading.Tasks;

namespace Fabric.Services.Interfaces
{
    public interface IHealthCheckRemoteDataProvider
    {
        Task<bool> IsApiReachable();
    }
}
