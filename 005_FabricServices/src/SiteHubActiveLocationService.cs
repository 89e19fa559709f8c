/*
 * Counts feed events per location for the current company over the last 24 hours. It queries the
 * CompanyGuid-EventDateTime-index with a Between range on EventDateTime, newest first. It then
 * tallies the first result set by the location ID taken from each item's CompanyGuid_LocationGuid
 * attribute.
 */
namespace Fabric.Services;

using Base;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;

public class SiteHubActiveLocationService : ISiteHubActiveLocationService
{
    private readonly IAppPrefsService _appPrefsService;

    public SiteHubActiveLocationService(IAppPrefsService appPrefsService)
    {
        _appPrefsService = appPrefsService;
    }

    public async Task<Dictionary<Guid, int>> GetSiteHubActiveLocations()
    {
        var companyId = _appPrefsService.CloudServiceCompanyId;
        // Despite the names, both bounds are "s"-format local-time strings, which compare in time
        // order as text.
        var startDateTimeEpoch = (DateTime.Now - TimeSpan.FromDays(1)).ToString("s");
        var endDateTimeEpoch = DateTime.Now.ToString("s");
        var filter = new QueryFilter();
        filter.AddCondition("CompanyGuid", QueryOperator.Equal, [companyId.ToString().ToUpper()]);
        filter.AddCondition("EventDateTime", QueryOperator.Between, [startDateTimeEpoch, endDateTimeEpoch]);

        var client = AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Test);
        var tableName = "MobileSiteHubFeed";
        var table = await AwsHelpers.LoadTableAsync(client, tableName);
        var queryOperationConfig = new QueryOperationConfig
        {
            ConsistentRead = false,
            IndexName = "CompanyGuid-EventDateTime-index",
            Filter = filter,
            BackwardSearch = true
        };
        var query = table.Query(queryOperationConfig);

        var results = await query.GetNextSetAsync();
        LogHost.Default.Info($"SHLS:{nameof(GetSiteHubActiveLocations)}:{results.Count}");
        var result = new Dictionary<Guid, int>();
        foreach (var document in results)
        {
            // Takes the second part after splitting on underscores; for "A_B" that is "B". GUID
            // text has hyphens but no underscores, so this part is the location ID, and a value
            // with no underscore throws.
            var f = document["CompanyGuid_LocationGuid"].AsString().Split("_")[1];
            var locationGuid = Guid.Parse(f);
            if (!result.ContainsKey(locationGuid))
            {
                result[locationGuid] = 1;
            } else
            {
                result[locationGuid] += 1;
            }
        }

        return result;
    }
}
