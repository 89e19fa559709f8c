// Stands in for AWS: DynamoDB (JSON protocol: DescribeTable, Query, PutItem, BatchWriteItem) and S3 (PutObject, GetObject, path style).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Fabric.Stubs.Server;

public static class Aws
{
    record Keys(string Hash, string Range);

    /// <summary>The tables the app uses: their key attributes and global secondary indexes.</summary>
    static readonly Dictionary<string, (Keys Key, Dictionary<string, Keys> Indexes)> Schemas = new()
    {
        ["MobileSiteHubFeed"] = (new("CompanyGuid_LocationGuid", "EventDateTime"), new() { ["CompanyGuid-EventDateTime-index"] = new("CompanyGuid", "EventDateTime") }),
        ["MobileSiteHubPhotoStore"] = (new("CompanyGuid_LocationGuid", "PhotoGuid"), new()),
        ["PocketClockEmployeeState"] = (new("CompanyGuid", "EmployeeGuid"), new()),
    };

    public static void Map(WebApplication app, Store store)
    {
        // DynamoDB calls are served without checking the request's SigV4 signature, which DynamoDB
        // requires.
        app.MapPost("/", async (HttpContext http) =>
        {
            var body = (JsonObject)await JsonNode.ParseAsync(http.Request.Body);
            var action = http.Request.Headers["X-Amz-Target"].ToString().Split('.').Last();
            try
            {
                var result = action switch
                {
                    "DescribeTable" => Describe(store, (string)body["TableName"]),
                    "Query" => Query(store, body),
                    "PutItem" => Put(store, (string)body["TableName"], (JsonObject)body["Item"]),
                    "BatchWriteItem" => BatchWrite(store, (JsonObject)body["RequestItems"]),
                    _ => throw new DynamoException("UnknownOperationException", $"{action} is not served."),
                };
                return Results.Text(result.ToJsonString(), "application/x-amz-json-1.0");
            }
            catch (DynamoException e)
            {
                return Results.Text(new JsonObject { ["__type"] = "com.amazonaws.dynamodb.v20120810#" + e.Type, ["message"] = e.Message }.ToJsonString(),
                    "application/x-amz-json-1.0", statusCode: 400);
            }
        });

        app.MapPut("/{bucket}/{**key}", async (HttpContext http, string bucket, string key) =>
        {
            using var buffer = new MemoryStream();
            await http.Request.Body.CopyToAsync(buffer);
            var content = buffer.ToArray();
            if (http.Request.Headers["x-amz-content-sha256"].ToString().StartsWith("STREAMING-") || http.Request.Headers.ContentEncoding.ToString().Contains("aws-chunked"))
                content = Dechunk(content);
            // Any bucket name is accepted and used only as part of the key, unlike S3, which
            // answers NoSuchBucket for a bucket that does not exist.
            store.Objects[$"{bucket}/{key}"] = (content, http.Request.ContentType ?? "application/octet-stream");
            http.Response.Headers.ETag = ETag(content);
            return Results.Ok();
        });

        app.MapGet("/{bucket}/{**key}", (HttpContext http, string bucket, string key) =>
        {
            if (!store.Objects.TryGetValue($"{bucket}/{key}", out var stored))
                return Results.Text($"<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>NoSuchKey</Code><Message>The specified key does not exist.</Message><Key>{key}</Key></Error>", "application/xml", statusCode: 404);
            http.Response.Headers.ETag = ETag(stored.Body);
            // A Range header is ignored and the whole object is sent, where S3 returns only the
            // requested bytes.
            return Results.Bytes(stored.Body, stored.ContentType);
        });
    }

    class DynamoException(string type, string message) : Exception(message)
    {
        public string Type { get; } = type;
    }

    static (Keys Key, Dictionary<string, Keys> Indexes) Schema(string table) =>
        Schemas.TryGetValue(table ?? "", out var schema) ? schema : throw new DynamoException("ResourceNotFoundException", $"Requested resource not found: Table: {table} not found");

    static List<JsonObject> Items(Store store, string table)
    {
        Schema(table);
        return store.Tables.TryGetValue(table, out var items) ? items : store.Tables[table] = new List<JsonObject>();
    }

    static JsonObject Describe(Store store, string table)
    {
        var (key, indexes) = Schema(table);
        var attributes = indexes.Values.Append(key).SelectMany(k => new[] { k.Hash, k.Range }).Distinct()
            .Select(name => (JsonNode)new JsonObject { ["AttributeName"] = name, ["AttributeType"] = "S" });
        return new JsonObject
        {
            ["Table"] = new JsonObject
            {
                ["TableName"] = table,
                ["TableStatus"] = "ACTIVE",
                ["KeySchema"] = KeySchema(key),
                ["AttributeDefinitions"] = new JsonArray(attributes.ToArray()),
                ["GlobalSecondaryIndexes"] = new JsonArray(indexes.Select(index => (JsonNode)new JsonObject
                {
                    ["IndexName"] = index.Key,
                    ["IndexStatus"] = "ACTIVE",
                    ["KeySchema"] = KeySchema(index.Value),
                    ["Projection"] = new JsonObject { ["ProjectionType"] = "ALL" },
                }).ToArray()),
                ["ItemCount"] = Items(store, table).Count,
                ["ProvisionedThroughput"] = new JsonObject { ["ReadCapacityUnits"] = 5, ["WriteCapacityUnits"] = 5 },
            },
        };
    }

    static JsonArray KeySchema(Keys keys) => new(
        new JsonObject { ["AttributeName"] = keys.Hash, ["KeyType"] = "HASH" },
        new JsonObject { ["AttributeName"] = keys.Range, ["KeyType"] = "RANGE" });

    /// <summary>Legacy KeyConditions and QueryFilter maps; the hash key must be compared with EQ.</summary>
    static JsonObject Query(Store store, JsonObject body)
    {
        var table = (string)body["TableName"];
        var (key, indexes) = Schema(table);
        var indexName = (string)body["IndexName"];
        var keys = indexName == null ? key : indexes.TryGetValue(indexName, out var index) ? index : throw new DynamoException("ValidationException", $"The table does not have the specified index: {indexName}");
        // Only the legacy KeyConditions form is read, so a query that uses KeyConditionExpression
        // is refused here, though DynamoDB accepts it.
        var keyConditions = body["KeyConditions"] as JsonObject ?? throw new DynamoException("ValidationException", "KeyConditions are required.");
        if ((string)keyConditions[keys.Hash]?["ComparisonOperator"] != "EQ")
            throw new DynamoException("ValidationException", "Query condition missed key schema element: " + keys.Hash);
        var conditions = keyConditions.Concat(body["QueryFilter"] as JsonObject ?? new JsonObject()).ToList();
        var found = Items(store, table)
            .Where(item => item.ContainsKey(keys.Hash) && item.ContainsKey(keys.Range))
            .Where(item => conditions.All(c => Matches(item[c.Key], (string)c.Value["ComparisonOperator"], c.Value["AttributeValueList"] as JsonArray)))
            .OrderBy(item => Scalar(item[keys.Range]), StringComparer.Ordinal)
            .ToList();
        if (body["ScanIndexForward"]?.GetValue<bool>() == false) found.Reverse();
        // Limit is applied after QueryFilter, no LastEvaluatedKey is returned, and ScannedCount
        // equals Count; DynamoDB limits the items read before filtering and pages with
        // LastEvaluatedKey.
        if (body["Limit"] != null) found = found.Take(body["Limit"].GetValue<int>()).ToList();
        return new JsonObject
        {
            ["Items"] = new JsonArray(found.Select(item => item.DeepClone()).ToArray()),
            ["Count"] = found.Count,
            ["ScannedCount"] = found.Count,
        };
    }

    static string Scalar(JsonNode value) => value is JsonObject o ? (string)(o["S"] ?? o["N"]) : null;

    static bool Matches(JsonNode attribute, string comparison, JsonArray values)
    {
        var actual = Scalar(attribute);
        if (actual == null) return comparison == "NULL";
        var isNumber = attribute["N"] != null;
        var operands = (values ?? new JsonArray()).Select(Scalar).ToList();
        int Compare(string other) => isNumber ? decimal.Parse(actual).CompareTo(decimal.Parse(other)) : string.CompareOrdinal(actual, other);
        // IN, CONTAINS and NOT_CONTAINS, which DynamoDB's legacy conditions allow, give a
        // ValidationException here.
        return comparison switch
        {
            "EQ" => Compare(operands[0]) == 0,
            "NE" => Compare(operands[0]) != 0,
            "LT" => Compare(operands[0]) < 0,
            "LE" => Compare(operands[0]) <= 0,
            "GT" => Compare(operands[0]) > 0,
            "GE" => Compare(operands[0]) >= 0,
            "BETWEEN" => Compare(operands[0]) >= 0 && Compare(operands[1]) <= 0,
            "BEGINS_WITH" => actual.StartsWith(operands[0], StringComparison.Ordinal),
            "NOT_NULL" => true,
            _ => throw new DynamoException("ValidationException", $"Unsupported comparison operator {comparison}"),
        };
    }

    /// <summary>Stores the item in place of the one with the same key.</summary>
    static JsonObject Put(Store store, string table, JsonObject item)
    {
        var (key, _) = Schema(table);
        if (Scalar(item?[key.Hash]) == null || Scalar(item[key.Range]) == null)
            throw new DynamoException("ValidationException", $"One or more parameter values were invalid: Missing the key {key.Hash} or {key.Range} in the item");
        var items = Items(store, table);
        items.RemoveAll(i => Scalar(i[key.Hash]) == Scalar(item[key.Hash]) && Scalar(i[key.Range]) == Scalar(item[key.Range]));
        items.Add((JsonObject)item.DeepClone());
        return new JsonObject();
    }

    static JsonObject BatchWrite(Store store, JsonObject requests)
    {
        if (requests.Sum(table => ((JsonArray)table.Value).Count) > 25)
            throw new DynamoException("ValidationException", "Too many items requested for the BatchWriteItem call");
        // Writes run one by one in request order, so two writes for the same key both apply, where
        // DynamoDB rejects the whole batch.
        foreach (var (table, writes) in requests)
        foreach (var write in (JsonArray)writes)
        {
            if (write["PutRequest"] != null)
            {
                Put(store, table, (JsonObject)write["PutRequest"]["Item"]);
            }
            else
            {
                var (key, _) = Schema(table);
                var keyItem = write["DeleteRequest"]["Key"];
                Items(store, table).RemoveAll(i => Scalar(i[key.Hash]) == Scalar(keyItem[key.Hash]) && Scalar(i[key.Range]) == Scalar(keyItem[key.Range]));
            }
        }
        return new JsonObject { ["UnprocessedItems"] = new JsonObject() };
    }

    /// <summary>Reads an aws-chunked body: hex size lines, each followed by that many bytes, ending with a zero size and trailers.</summary>
    static byte[] Dechunk(byte[] body)
    {
        var result = new MemoryStream();
        var position = 0;
        while (position < body.Length)
        {
            var lineEnd = Array.IndexOf(body, (byte)'\n', position);
            var header = Encoding.ASCII.GetString(body, position, lineEnd - position).Trim();
            var size = Convert.ToInt32(header.Split(';')[0], 16);
            position = lineEnd + 1;
            if (size == 0) break;
            result.Write(body, position, size);
            position += size + 2;
        }
        return result.ToArray();
    }

    static string ETag(byte[] content) => $"\"{Convert.ToHexString(MD5.HashData(content)).ToLowerInvariant()}\"";
}
