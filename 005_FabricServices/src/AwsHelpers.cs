namespace Fabric.Services;

using Base;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.Runtime;
using Amazon.S3;

public class AwsHelpers
{
    private static BasicAWSCredentials CreateCredentials(bool forProduction)
    {
        var accessKey = forProduction ? "<production-aws-access-key>" : "<test-aws-access-key>";
        var secretKey = forProduction ? "<production-aws-secret-key>" : "<test-aws-secret-key>";
        return new BasicAWSCredentials(accessKey, secretKey);
    }
    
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
        return new AmazonS3Client(credentials, config);
    }

    public static async Task<Table> LoadTableAsync(AmazonDynamoDBClient client, string tableName)
    {
        return await Task.Run(() => (Table)Table.LoadTable(client, tableName));
    }
}
