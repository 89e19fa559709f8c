/*
 * Gives access to the current session and says whether one exists.
 */
namespace Fabric.Services.Data.UserSession
{
    public interface ISessionService
    {
        ISession CurrentSession { get; }
        bool HasCurrentSession { get; }
    }
}
