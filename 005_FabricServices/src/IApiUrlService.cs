using System;
using Fabric.Base;

namespace Fabric.Services
{
    /// <summary>
    /// Ensures that the correct path (Sandbox or Production) is used by the RestService URLs for our domain.
    /// </summary>
    public interface IApiUrlService
    {
        /// <summary>
        /// Base address for the older API, used by legacy and approval-state calls.
        /// </summary>
        Uri ResolveV3ApiUrl();

        Uri ResolveV4ApiUrl();
    }
}
