/*
 * Reads and writes employee state items in one DynamoDB table through the document model. Each
 * query method builds a QueryFilter scoped to the current company ID, creates a fresh client and
 * loads the table. It then reads one result set and either parses employee IDs or maps the
 * documents to EmployeeState objects through ToModel. The put methods copy string dictionaries
 * into Documents and report failures by returning false instead of throwing.
 */
namespace Fabric.Services;

using Base;
using System.Linq;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;

public class EmployeeStateService : IEmployeeStateService
{
    private readonly IAppPrefsService _appPrefsService;
    private readonly INativeDataService _nativeDataService;

    public EmployeeStateService(IAppPrefsService appPrefsService, INativeDataService nativeDataService)
    {
        _appPrefsService = appPrefsService;
        _nativeDataService = nativeDataService;
    }

    /// <summary>
    /// Returns the IDs of employees whose items are at the given location, are in the WORKING state
    /// and have a DateTime in the last 24 hours, keeping only the IDs that the signed-in employee's
    /// viewset includes.
    /// </summary>
    public async Task<List<Guid>> GetEmployeesOnSite(Guid locationId)
    {
        var companyId = _appPrefsService.CloudServiceCompanyId;
        var filter = new QueryFilter();
        // Guid.ToString gives lowercase hex, so IDs are uppercased to match against stored values
        // that use uppercase text.
        filter.AddCondition("CompanyGuid", QueryOperator.Equal, [companyId.ToString().ToUpper()]);
        filter.AddCondition("JobsiteGuid", QueryOperator.Equal, [locationId.ToString().ToUpper()]);
        filter.AddCondition("State", QueryOperator.Equal, ["WORKING"]);
        // The "s" format (yyyy-MM-ddTHH:mm:ss) sorts as text in time order, so GreaterThan works
        // on strings; the cutoff uses local time, not UTC.
        filter.AddCondition("DateTime", QueryOperator.GreaterThan, [(DateTime.Now - TimeSpan.FromDays(1)).ToString("s")]);

        var client = AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Test);

        var DDBTableName = "PocketClockEmployeeState";
        var table = Table.LoadTable(client, DDBTableName);
        var query = table.Query(new QueryOperationConfig
        {
            ConsistentRead = false,
            Filter = filter
        });

        // Only the first set the query returns is read; later pages aren't requested.
        var results = await query.GetNextSetAsync();
        LogHost.Default.Info($"EMSS:{nameof(GetEmployeesOnSite)}:{results.Count}");
        // Guid.Parse throws on a malformed EmployeeGuid, and that exception reaches the caller.
        return results.Select(r => Guid.Parse((string)r["EmployeeGuid"]))
            .Where(id => _nativeDataService.EmployeeViewsetIncludesEmployee(_appPrefsService.EmployeeGuid, id)).ToList();
    }
    
    public async Task<List<EmployeeState>> GetEmployeesState()
    {
        var companyId = _appPrefsService.CloudServiceCompanyId;
        var filter = new QueryFilter();
        filter.AddCondition("CompanyGuid", QueryOperator.Equal, [companyId.ToString().ToUpper()]);

        var client = AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Test);

        var DDBTableName = "PocketClockEmployeeState";
        var table = Table.LoadTable(client, DDBTableName);
        var query = table.Query(new QueryOperationConfig
        {
            ConsistentRead = false,
            Filter = filter
        });

        var results = await query.GetNextSetAsync();
        LogHost.Default.Info($"EMSS:{nameof(GetEmployeesState)}:{results.Count}");
        return ToModel(results);
    }
    
    public async Task<EmployeeState> GetEmployeeState(Guid employeeGuid)
    {
        var companyId = _appPrefsService.CloudServiceCompanyId;
        var filter = new QueryFilter();
        filter.AddCondition("CompanyGuid", QueryOperator.Equal, [companyId.ToString().ToUpper()]);
        filter.AddCondition("EmployeeGuid", QueryOperator.Equal, [employeeGuid.ToString().ToUpper()]);
        
        var client = AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Test);

        var DDBTableName = "PocketClockEmployeeState";
        var table = Table.LoadTable(client, DDBTableName);
        var query = table.Query(new QueryOperationConfig
        {
            ConsistentRead = false,
            Filter = filter
        });

        var results = await query.GetNextSetAsync();
        LogHost.Default.Info($"EMSS:{nameof(GetEmployeeState)}:{results.Count}");
        // Returns null when no item matches the company and employee.
        return ToModel(results).FirstOrDefault();
    }

    /// <summary>
    /// Copies attributes to properties as strings, renaming ActivityGuid to CostCodeGuid and
    /// JobsiteGuid to LocationGuid.
    /// </summary>
    private List<EmployeeState> ToModel(List<Document> documents)
    {
        return documents.Select(x => new EmployeeState
        {
            EmployeeGuid = (string)x["EmployeeGuid"],
            CostCodeGuid = (string)x["ActivityGuid"],
            LocationGuid = (string)x["JobsiteGuid"],
            State = (string)x["State"],
            DateTime = (string)x["DateTime"],
            Latitude = (string)x["Latitude"],
            Longitude = (string)x["Longitude"]
        }).ToList();
    }

    public async Task<bool> PutEmployeeOnSite(Dictionary<string, string> items)
    {
        var document = new Document();
        // Keys come from a dictionary, so each attribute is added once.
        foreach (var item in items)
        {
            document.Add(item.Key, item.Value);
        }

        var table = await AwsHelpers.LoadTableAsync(AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Test), "PocketClockEmployeeState");

        // Only the put is guarded; a failure while creating the client or loading the table
        // propagates to the caller.
        try
        {
            await table.PutItemAsync(document);
        }
        catch (Exception e)
        {
            LogHost.Default.Error(e, "EMSS:PutEmployeeOnSite");
            return false;
        }

        return true;
    }

    public async Task<bool> PutEmployeesOnSite(List<Dictionary<string, string>> items)
    {
        // Batches of more than 25 items are rejected before any write; 25 is the DynamoDB
        // BatchWriteItem per-request limit.
        if (items.Count > 25)
        {
            LogHost.Default.Error("EMSS:PutEmployeesOnSite:TooManyItemsInBatchPut");
            return false;
        }
        
        var table = await AwsHelpers.LoadTableAsync(AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Test), "PocketClockEmployeeState");
        var companyBatch = table.CreateBatchWrite();
        var batch = table.CreateBatchWrite();

        foreach (var item in items)
        {
            var document = new Document();
            var docCompanyTime = new Document();
            // Every pair goes into the full document, and only the CompanyGuid and EmployeeGuid
            // pairs also go into the two-attribute document.
            foreach (var (key, value) in item)
            {
                if (key.Equals("CompanyGuid"))
                {
                    docCompanyTime.Add("CompanyGuid", value);
                }
                else if (key.Equals("EmployeeGuid"))
                {
                    docCompanyTime.Add("EmployeeGuid", value);
                }
                
                document.Add(key, value);
            }

            batch.AddDocumentToPut(document);
            companyBatch.AddDocumentToPut(docCompanyTime);
        }

        try
        {
            // The two-attribute batch runs first; if it throws, the full batch isn't attempted,
            // and if only the full batch throws, the first batch's writes stay.
            await companyBatch.ExecuteAsync();
            await batch.ExecuteAsync();
        }
        catch (Exception e)
        {
            LogHost.Default.Error(e, "EMSS:PutEmployeesOnSite");
            return false;
        }

        return true;
    }
}

/// <summary>
/// String-only projection of one state item, as ToModel fills it.
/// </summary>
public class EmployeeState
{
    public string EmployeeGuid { get; set; }
    public string CostCodeGuid { get; set; }
    public string LocationGuid { get; set; }
    public string State { get; set; }
    public string DateTime { get; set; }
    public string Latitude { get; set; }
    public string Longitude { get; set; }
}
