/*
 * Async hooks for log-in, log-out and checking a given push token string.
 */
using System.Threading.Tasks;

namespace Fabric.Services
{
    public interface IPushTokenService
    {
        Task HandleUserLogIn();

        Task HandleUserLogOut();

        Task HandleTokenCheck(string token);
    }
}
