/*
 * Builds DynamoDB and S3 clients that share key-pair credentials chosen by a production flag, a
 * 10-second timeout, standard retry mode with at most 3 retries, and the US East 1 region. Before
 * each client is built, UseStoredHost looks up a host in app preferences through the Ioc
 * container; when one is set it replaces the regional endpoint, and for S3 it also turns on
 * path-style addressing. LoadTableAsync runs the blocking table-metadata load on the thread pool.
 */
namespace Fabric.Services;

using Base;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.Runtime;
using Amazon.S3;

public class AwsHelpers
{
    /// <summary>
    /// Both client factories call this, so the same flag picks the key pair for DynamoDB and for
    /// S3.
    /// </summary>
    private static BasicAWSCredentials CreateCredentials(bool forProduction)
    {
        var accessKey = forProduction ? "<production-aws-access-key>" : "<test-aws-access-key>";
        var secretKey = forProduction ? "<production-aws-secret-key>" : "<test-aws-secret-key>";
        return new BasicAWSCredentials(accessKey, secretKey);
    }
    
    /// <summary>
    /// Only the prefix depends on the flag; the given bucket name follows it unchanged.
    /// </summary>
    public static string AddEnvironmentPrefixToBucketName(string bucketName, bool forProduction)
    {
        return forProduction ? "evlevia-prod-" + bucketName : "evlevia-test-" + bucketName;
    }
    
    public static AmazonDynamoDBClient CreateDynamoDbClient(bool forProduction)
    {
        var credentials = CreateCredentials(forProduction);
        var config = new AmazonDynamoDBConfig
        {
            Timeout = TimeSpan.FromSeconds(10),
            RetryMode = RequestRetryMode.Standard,
            MaxErrorRetry = 3,
            RegionEndpoint = RegionEndpoint.USEast1,
        };
        UseStoredHost(config);
        return new AmazonDynamoDBClient(credentials, config);
    }
    
    public static AmazonS3Client CreateAmazonS3Client(bool forProduction)
    {
        var credentials = CreateCredentials(forProduction);
        var config = new AmazonS3Config
        {
            Timeout = TimeSpan.FromSeconds(10),
            RetryMode = RequestRetryMode.Standard,
            MaxErrorRetry = 3,
            RegionEndpoint = RegionEndpoint.USEast1
        };
        // Path-style addressing is turned on exactly when a stored host replaces the endpoint, so
        // the bucket goes in the URL path instead of becoming part of the host name.
        config.ForcePathStyle = UseStoredHost(config);
        return new AmazonS3Client(credentials, config);
    }

    /// <summary>
    /// A stored AWS host (IAppPrefsService.AwsApiUrl) replaces the region's endpoint; returns whether one is set.
    /// </summary>
    private static bool UseStoredHost(ClientConfig config)
    {
        // The null-conditional chain means a missing container, a missing preferences service or
        // an empty value all leave the regional endpoint in place.
        var host = Ioc.Container?.GetService<IAppPrefsService>()?.AwsApiUrl;
        if (string.IsNullOrEmpty(host))
        {
            return false;
        }
        // Only a bare host is stored, so the https scheme is added here; the signing region is
        // pinned because a custom ServiceURL no longer implies one.
        config.ServiceURL = "https://" + host;
        config.AuthenticationRegion = RegionEndpoint.USEast1.SystemName;
        return true;
    }

    public static async Task<Table> LoadTableAsync(AmazonDynamoDBClient client, string tableName)
    {
        return await Task.Run(() => (Table)Table.LoadTable(client, tableName));
    }
}
