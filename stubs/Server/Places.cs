// Stands in for Google Places (New) searchNearby, over the places in data.json.
using System.Text.Json.Nodes;

namespace Fabric.Stubs.Server;

public static class Places
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/v1/places:searchNearby", async (HttpContext http) =>
        {
            // Any non-empty key is accepted, where Google checks the key.
            if (string.IsNullOrEmpty(http.Request.Headers["X-Goog-Api-Key"])) return Results.StatusCode(StatusCodes.Status403Forbidden);
            var mask = http.Request.Headers["X-Goog-FieldMask"].ToString();
            if (mask.Length == 0) return Results.BadRequest("FieldMask is a required parameter.");
            if (await JsonNode.ParseAsync(http.Request.Body) is not JsonObject request) return Results.BadRequest("Invalid JSON payload: the body must be an object.");
            var circle = request["locationRestriction"]?["circle"];
            if (circle?["center"] == null) return Results.BadRequest("locationRestriction.circle is required.");
            var (latitude, longitude) = ((double)circle["center"]["latitude"], (double)circle["center"]["longitude"]);
            // A missing radius counts as 0 here, where Google requires a radius above 0.
            var radius = (double?)circle["radius"] ?? 0;
            var types = (request["includedTypes"] as JsonArray)?.Select(t => (string)t).ToList() ?? new List<string>();
            var found = store.Data.Places
                .Select(place => (Place: place, Distance: Meters(latitude, longitude, place.Latitude, place.Longitude)))
                .Where(x => x.Distance <= radius && (types.Count == 0 || types.Contains(x.Place.Type)));
            found = (string)request["rankPreference"] == "DISTANCE" ? found.OrderBy(x => x.Distance) : found.OrderByDescending(x => x.Place.UserRatingCount);
            var fields = mask == "*" ? null : mask.Split(',').Select(f => f.Trim().Replace("places.", "")).ToHashSet();
            // maxResultCount is not limited to 1 through 20 here, unlike Google, which rejects
            // other values.
            var places = found.Take((int?)request["maxResultCount"] ?? 20).Select(x =>
            {
                var all = new JsonObject
                {
                    ["displayName"] = new JsonObject { ["text"] = x.Place.Name, ["languageCode"] = "en" },
                    ["rating"] = x.Place.Rating,
                    ["userRatingCount"] = x.Place.UserRatingCount,
                    ["googleMapsUri"] = "https://maps.google.com/?q=" + Uri.EscapeDataString(x.Place.Name),
                    ["types"] = new JsonArray(x.Place.Type),
                };
                foreach (var name in all.Select(p => p.Key).Where(name => fields != null && !fields.Contains(name)).ToList()) all.Remove(name);
                return (JsonNode)all;
            });
            return Results.Text(new JsonObject { ["places"] = new JsonArray(places.ToArray()) }.ToJsonString(), "application/json");
        });
    }

    /// <summary>Great-circle distance in metres.</summary>
    static double Meters(double lat1, double lon1, double lat2, double lon2)
    {
        const double radians = Math.PI / 180;
        var a = Math.Pow(Math.Sin((lat2 - lat1) * radians / 2), 2)
                + Math.Cos(lat1 * radians) * Math.Cos(lat2 * radians) * Math.Pow(Math.Sin((lon2 - lon1) * radians / 2), 2);
        return 2 * 6371000 * Math.Asin(Math.Sqrt(a));
    }
}
