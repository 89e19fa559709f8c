/*
 * Resolves the session service from the container once, at construction, and keeps it in a private
 * field.
 */
using Fabric.Base;
using static Fabric.Base.Ioc;
using Fabric.Services.Data.UserSession;

namespace Mobile.Services
{
    public class SessionService
    {
        readonly ISessionService _sessionService;

        public SessionService()
        {
            _sessionService = Container.GetService<ISessionService>();
        }
    }
}
