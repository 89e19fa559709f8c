/*
 * Looks up nearby businesses through the Google Places searchNearby endpoint and maps the results
 * to app Business models. Search picks the host from app preferences and builds a Request centred
 * on the given coordinates, with the search term as the only included type. It sends the request
 * with an API key chosen by environment and a field mask. The internal classes mirror the request
 * and response JSON, and the mask limits the response to the four fields that the mapping reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.UserSession;
using Newtonsoft.Json;
using Refit;

namespace Fabric.Services.Data.Google;

public class GoogleNearbyRemoteDataProvider : BaseRemoteDataProvider, IGoogleNearbyRemoteDataProvider
{
	private readonly IAnalyticsService _analyticsService;
	private readonly IAppPrefsService _appPrefsService;
	private const string AuthProdKey = "YOUR_PLACES_PROD_API_KEY";
	private const string AuthQAKey = "YOUR_PLACES_QA_API_KEY";

	private const string Mask = "places.displayName,places.rating,places.userRatingCount,places.googleMapsUri";

	public string Url { get; set; }

	public GoogleNearbyRemoteDataProvider(
		IApiUrlService apiUrlService,
		IDateTimeService dateTimeService,
		ISessionService sessionService,
		IAnalyticsService analyticsService,
		IAppPrefsService appPrefsService)
		: base(apiUrlService, dateTimeService, sessionService)
	{
		_analyticsService = analyticsService;
		_appPrefsService = appPrefsService;
		Url = "https://places.googleapis.com";
	}

	public async Task<IEnumerable<Model.DataObjects.Business>> Search(string term, double latitude, double longitude)
	{
		var host = _appPrefsService.GooglePlacesApiUrl;
		var client = new HttpClient(new HttpLoggingHandler()) { BaseAddress = new Uri(string.IsNullOrEmpty(host) ? Url : "https://" + host) };
		IApiServiceGoogleNearby service = RestService.For<IApiServiceGoogleNearby>(client);

		_analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.SearchForBusinesses);

		// The term is lower-cased before it is sent, so "Cafe" and "cafe" produce the same
		// request.
		var request = new Request {
			includedTypes = new[] { term.ToLower() },
			locationRestriction = new LocationRestriction {
				circle = new Region {
					center = new Coordinates {
						latitude = latitude,
						longitude = longitude
					}
				}
			}
		};
		// EnvironmentId 0 selects the production key constant; any other value selects the QA one.
		var auth = _appPrefsService.EnvironmentId == 0 ? AuthProdKey : AuthQAKey;

		var businessResponse = await service.SearchForBusinesses(auth, Mask, jsonContent: request);
		// Select is deferred, so each Business is built when the caller enumerates the result, not
		// inside this method.
		return businessResponse.places.Select(business => new Model.DataObjects.Business {
			Name = business.displayName.text,
			Rating = business.rating,
			Url = business.googleMapsUri,
			ReviewCount = business.userRatingCount
		});
	}
}

[Headers("Accept: application/json")]
internal interface IApiServiceGoogleNearby
{
	[Post("/v1/places:searchNearby")]
	Task<Response> SearchForBusinesses([Header("X-Goog-Api-Key")] string authKey, [Header("X-Goog-FieldMask")] string fieldMask, [Body(BodySerializationMethod.Json)] Request jsonContent);
}

internal class Request
{
	public string[] includedTypes { get; set; }
	/// <summary>
	/// Results are ranked by distance, and at most five come back per request.
	/// </summary>
	public string rankPreference { get; set; } = "DISTANCE";
	public int maxResultCount { get; set; } = 5;
	public LocationRestriction locationRestriction { get; set; }
}

internal class LocationRestriction
{
	public Region circle { get; set; }
}

internal class Region
{
	public Coordinates center { get; set; }
	/// <summary>
	/// Search radius in meters around center; Search never changes this default.
	/// </summary>
	public double radius { get; set; } = 50000;
}

internal class Coordinates
{
	public double latitude { get; set; }
	public double longitude { get; set; }
}

internal class Response
{
	public Business[] places { get; set; }
}

internal class Business
{
	public decimal rating { get; set; }
	public int userRatingCount { get; set; }
	public string googleMapsUri { get; set; }
	public DisplayName displayName { get; set; }
}

internal class DisplayName
{
	public string text { get; set; }
}
