/*
 * Gets the active site hub locations as a map from location Guid to an int.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services
{
    public interface ISiteHubActiveLocationService
    {
        Task<Dictionary<Guid, int>> GetSiteHubActiveLocations();
    }
}
