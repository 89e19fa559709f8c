/*
 * Reads up to a requested count of a location's feed events, with a flag for having passed the
 * activity cutoff. It also writes one event or a batch as string dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services
{
	public interface ISiteHubFeedService
	{
		Task<(bool isPastActivityCutoff, List<SiteHubFeedEvent> events)> GetEvents(Guid locationId, int requestedCount);

		Task<bool> PutEvent(Dictionary<string, string> items);

		Task<bool> PutEvents(List<Dictionary<string, string>> items);
    }
}
