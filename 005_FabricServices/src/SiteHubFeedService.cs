/*
 * Keeps an in-memory, newest-first list of site hub feed events for one location, read from the
 * MobileSiteHubFeed DynamoDB table. Only events about employees in the signed-in employee's
 * viewset are kept. GetEvents owns the shared state: the cache, the time window it covers and the
 * location it belongs to. A new location resets all three, and later calls top the window up at
 * the recent end and widen it backward a day at a time. Every download goes through DownloadEvents
 * and then FilterByViewset, while PutEvent and PutEvents write plain string maps to the same table
 * and report failure as false.
 */
using Amazon.DynamoDBv2.DocumentModel;
using Fabric.Base;

namespace Fabric.Services
{
    public class SiteHubFeedService : ISiteHubFeedService
    {
        /// <summary>
        /// Records whose Version attribute is greater than this value are skipped in
        /// DownloadEvents.
        /// </summary>
        private static readonly int CurrentModelVersion;
        /// <summary>
        /// Events gathered for _currentLocationId between _earliest and _latest; GetEvents appends
        /// to this list and re-sorts it on every call.
        /// </summary>
        private readonly List<SiteHubFeedEvent> _eventCache = new();
        private DateTime _earliest;
        private DateTime _latest;
        private Guid _currentLocationId;
        private readonly IAppPrefsService _appPrefsService;
        private readonly INativeDataService _nativeDataService;

        public SiteHubFeedService(IAppPrefsService appPrefsService, INativeDataService nativeDataService)
        {
            _appPrefsService = appPrefsService;
            _nativeDataService = nativeDataService;
        }

        /// <summary>
        /// Returns up to requestedCount events, newest first, and a flag that is true when the
        /// cache holds more than were returned. Example: 30 cached and 20 requested gives true and
        /// the newest 20.
        /// </summary>
        public async Task<(bool isPastActivityCutoff, List<SiteHubFeedEvent> events)> GetEvents(
            Guid locationId,
            int requestedCount)
        {
            var employeeId = _appPrefsService.EmployeeGuid;

            // A location other than the cached one discards the cache and reloads the last 24
            // hours.
            if (_currentLocationId != locationId)
            {
                _earliest = DateTime.Now - TimeSpan.FromDays(1);
                _latest = DateTime.Now;
                _eventCache.Clear();
                _eventCache.AddRange(FilterByViewset(employeeId, await DownloadEvents(locationId, _earliest, _latest)));
                _currentLocationId = locationId;
            }

            // The recent end is refreshed only when more than a minute has passed since _latest,
            // starting the new window at the old _latest.
            if ((DateTime.Now - _latest).TotalMinutes > 1)
            {
                _eventCache.AddRange(FilterByViewset(employeeId, await DownloadEvents(locationId, _latest, DateTime.Now)));
                _latest = DateTime.Now;
            }

            // Widens the window backward one day per pass until the cache holds more than
            // requestedCount events or its start is more than seven days back. The counter also
            // caps a single call at seven passes.
            var safetyMax = 7;
            do
            {
                if (_eventCache.Count > requestedCount
                    || _earliest < DateTime.Now - TimeSpan.FromDays(7))
                {
                    break;
                }
                _earliest = _earliest - TimeSpan.FromDays(1);
                _eventCache.AddRange(FilterByViewset(employeeId,
                    await DownloadEvents(locationId, _earliest, _earliest + TimeSpan.FromDays(1))));
                safetyMax--;
            } while (safetyMax > 0);

            // Downloads are appended in window order, not time order, so the whole cache is
            // re-sorted by Created descending before the first requestedCount are taken.
            _eventCache.Sort((e1, e2) => e2.Created.CompareTo(e1.Created));

            var eventCount = _eventCache.Count;
            return (eventCount > requestedCount, _eventCache.Take(requestedCount).ToList());
        }

        /// <summary>
        /// Reads only the first result page for the location's key with EventDateTime between start
        /// and stop, then maps each kept record.
        /// </summary>
        private async Task<List<SiteHubFeedEvent>> DownloadEvents(Guid locationId, DateTime start, DateTime stop)
        {
            var companyId = _appPrefsService.CloudServiceCompanyId;

            // The key value is the company and location GUIDs, uppercased and joined by an
            // underscore. Times are sent in the sortable "s" format (yyyy-MM-ddTHH:mm:ss).
            var filter = new QueryFilter("CompanyGuid_LocationGuid", QueryOperator.Equal, $"{companyId.ToString().ToUpper()}_{locationId.ToString().ToUpper()}");
            filter.AddCondition("EventDateTime", QueryOperator.Between, start.ToString("s"), stop.ToString("s"));
            var operationConfig = new QueryOperationConfig
            {
                ConsistentRead = false, 
                Filter = filter,
                BackwardSearch = false
            };
            
            var siteHubTable = await AwsHelpers.LoadTableAsync(AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Production), "MobileSiteHubFeed");
            var search = siteHubTable.Query(operationConfig);
            var results = await search.GetNextSetAsync();
            LogHost.Default.Info($"SHFS:{nameof(DownloadEvents)}:{results.Count},{start:s},{stop:s}");
            
            var events = new List<SiteHubFeedEvent>();
            foreach(var result in results)
            {
                // Unknown event types are dropped. Version, EventGuid and EventDateTime must
                // parse, or the exception ends the whole download.
                if(int.Parse((string)result["Version"]) <= CurrentModelVersion
                   && ParseEventType((string)result["EventType"]) != SiteHubFeedEventType.Unknown)
                {
                    events.Add(new SiteHubFeedEvent
                    {
                        Id = Guid.Parse((string)result["EventGuid"]),
                        Type = ParseEventType((string)result["EventType"]),
                        Created = DateTime.Parse((string)result["EventDateTime"]),
                        Custom1 = GetStringValue(result, "Custom1"),
                        Custom2 = GetStringValue(result, "Custom2"),
                        Custom3 = GetStringValue(result, "Custom3"),
                        Custom4 = GetStringValue(result, "Custom4")
                    });
                }
            }
            return events;
        }

        /// <summary>
        /// Keeps only events whose Custom1, parsed as an employee GUID, is in employeeId's viewset.
        /// Each distinct Custom1 is checked once, so ten events from two employees cost two
        /// lookups. A Custom1 that is not a GUID makes Guid.Parse throw.
        /// </summary>
        private List<SiteHubFeedEvent> FilterByViewset(Guid employeeId, List<SiteHubFeedEvent> events)
        {
            var employeeGuidsInFeed = events.Select(e => e.Custom1).Distinct();
            
            var visibleEmployeeIdsInEvents = new List<string>();
            foreach (var employeeIdInEvent in employeeGuidsInFeed)
            {
                var isVisibleInViewset = _nativeDataService.EmployeeViewsetIncludesEmployee(employeeId, Guid.Parse(employeeIdInEvent));
                if (isVisibleInViewset)
                {
                    visibleEmployeeIdsInEvents.Add(employeeIdInEvent);
                }
            }

            return events.Where(e => visibleEmployeeIdsInEvents.Contains(e.Custom1)).ToList();
        }

        /// <summary>
        /// Returns null when the record lacks the attribute, so absent Custom fields become null
        /// instead of throwing.
        /// </summary>
        private static string GetStringValue(Document document, string key)
        {
            if(!document.TryGetValue(key, out var result))
            {
                return null;
            }
            return (string)result;
        }

        /// <summary>
        /// Maps the stored type strings to the enum. Any other string becomes Unknown, which
        /// DownloadEvents skips.
        /// </summary>
        private static SiteHubFeedEventType ParseEventType(string type)
        {
            return type switch
            {
                "SINGLECLOCKEVENT" => SiteHubFeedEventType.SinglePunch,
                "CREWCLOCKEVENT" => SiteHubFeedEventType.CrewPunch,
                "FIELDNOTECREATE" => SiteHubFeedEventType.FieldNoteCreate,
                "EXPENSECREATE" => SiteHubFeedEventType.ExpenseCreate,
                "JOBCLOCKCOLLECT" => SiteHubFeedEventType.JobClockCollect,
                _ => SiteHubFeedEventType.Unknown
            };
        }

        /// <summary>
        /// Only the put itself is guarded: a failure there is logged and returns false, while a
        /// failure loading the table propagates to the caller.
        /// </summary>
        public async Task<bool> PutEvent(Dictionary<string, string> items)
        {
            var document = new Document();
            foreach (var item in items)
            {
                document.Add(item.Key, item.Value);
            }

            var siteHubTable = await AwsHelpers.LoadTableAsync(AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Production), "MobileSiteHubFeed");
            try
            {
                await siteHubTable.PutItemAsync(document);
            }
            catch(Exception e)
            {
                LogHost.Default.Error(e, $"SHFT:{nameof(PutEvent)}");
                return false;
            }
            return true;
        }

        public async Task<bool> PutEvents(List<Dictionary<string, string>> items)
        {
            // Lists of more than 25 items are rejected and logged before the table is loaded or
            // anything is written.
            if (items.Count > 25)
            {
                LogHost.Default.Error($"SHFS:{nameof(PutEvents)}:TooManyItemsInBatchPut");
                return false;
            }
            
            var siteHubTable = await AwsHelpers.LoadTableAsync(AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Production), "MobileSiteHubFeed");
            // All documents go into one batch that is executed once; an exception from it is
            // logged and returns false.
            var batch = siteHubTable.CreateBatchWrite();
            foreach (var documentItems in items)
            {
                var document = new Document();
                foreach (var item in documentItems)
                {
                    document.Add(item.Key, item.Value);
                }
                batch.AddDocumentToPut(document);
            }

            try
            {
                await batch.ExecuteAsync();
            }
            catch (Exception e)
            {
                LogHost.Default.Error(e, $"SHFT:{nameof(PutEvents)}");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// One feed entry. FilterByViewset reads Custom1 as an employee GUID.
    /// </summary>
    public class SiteHubFeedEvent
    {
        public Guid Id { get; set; }
        public SiteHubFeedEventType Type { get; set; }
        public DateTime Created { get; set; }
        public string Custom1 { get; set; }
        public string Custom2 { get; set; }
        public string Custom3 { get; set; }
        public string Custom4 { get; set; }
    }
}
