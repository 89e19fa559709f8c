/*
 * Searches a nearby-places provider for hospitals or restaurants around the given coordinates,
 * once after the first render, and lists them with a star-rating image each. IsHospital picks the
 * category, which drives the search text, the title and the analytics property. GetDataAndRefresh
 * shows the loader and re-renders, rebuilds the list, then hides the loader and re-renders again.
 * The list is visible only when at least one item was built. Selecting an item logs an analytics
 * event and opens its URL in a web browser.
 */
using System.Reflection;
using Fabric.Base;
using Fabric.Services.Data.Google;
using Fabric.Services.LoaderService;

namespace Fabric.Blazor.UI.Pages.SiteHub;

public partial class SiteHubNearbyList
{
    [CascadingParameter] public required IBlazorHostAccess HostAccess { get; set; }
    [Parameter] public required EventCallback OnClose { get; set; }
    [Parameter] public double Latitude { get; set; }
    [Parameter] public double Longitude { get; set; }
    [Parameter] public bool IsHospital { get; set; }

    private string _title => IsHospital ? L("HOSPITALS") : L("RESTAURANTS");
    private BusinessCategory _selectedCategory => IsHospital ? BusinessCategory.Hospital : BusinessCategory.Restaurant;
    private List<ListItem> _listItems = [];
    bool _isListVisible;
    /// <summary>
    /// Indexed by the ceiling of twice the rating, covering 0 to 5 in half steps: a rating of 3.2
    /// gives 6.4, then 7, then yp_stars_3_half.png. Indexes 0 and 1 are both zero stars, so a
    /// rating just above zero, such as 0.3, still shows no stars.
    /// </summary>
    private readonly string[] imageNames = [
        "yp_stars_0.png",
        "yp_stars_0.png",
        "yp_stars_1.png",
        "yp_stars_1_half.png",
        "yp_stars_2.png",
        "yp_stars_2_half.png",
        "yp_stars_3.png",
        "yp_stars_3_half.png",
        "yp_stars_4.png",
        "yp_stars_4_half.png",
        "yp_stars_5.png",
    ];

    [Inject] ILoaderService _loaderService { get; set; } = null!;
    [Inject] IAnalyticsService _analyticsService { get; set; } = null!;
    [Inject] IAppLauncherService _appLauncherService { get; set; } = null!;
    [Inject] IConnectivityService _connectivityService { get; set; } = null!;
    [Inject] IGoogleNearbyRemoteDataProvider _googleNearbyRemoteDataProvider { get; set; } = null!;
    [Inject] ILocalizationService _localizationService { get; set; } = null!;

    #region Overrides
    /// <summary>
    /// The search runs only on the first render, so later changes to Latitude, Longitude or
    /// IsHospital do not trigger a new search.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if(firstRender)
        {
            await GetDataAndRefresh();
        }
    }
    #endregion

    #region Private methods
    private async Task GetDataAndRefresh()
    {
        _loaderService.Show();
        StateHasChanged();

        _listItems.Clear();

        try {
            // The enum name becomes the search text, for example "Hospital" or "Restaurant".
            var businesses = await _googleNearbyRemoteDataProvider.Search(_selectedCategory.ToString(), Latitude, Longitude);
            foreach (var business in businesses)
            {
                // The image path points into this assembly's static web assets folder,
                // "_content/<assembly name>/images/".
                _listItems.Add(new ListItem { Name = business.Name, Url = business.Url, ReviewCount = business.ReviewCount, RatingImage = $"_content/{Assembly.GetExecutingAssembly().GetName().Name}/images/{imageNames[(int)Math.Ceiling(business.Rating * 2)]}" });
            }
        } catch {
            // Any exception ends the loop, and items added before it stay in the list. The log
            // records whether connectivity was reported at that moment.
            LogHost.Default.Error($"SHNB:{nameof(GetDataAndRefresh)} failed ({(_connectivityService.HasConnectivity ? "network ok" : "no network")})");
        }

        _isListVisible = _listItems.Any();

        _loaderService.Hide();
        StateHasChanged();
    }

    /// <summary>
    /// The analytics property follows the category, and the browser is launched after the event is
    /// recorded.
    /// </summary>
    private void HandleItemSelected(ListItem item)
    {
        switch (_selectedCategory)
        {
            case BusinessCategory.Hospital:
                _analyticsService.Select(AnalyticsService.Feature.SiteHub, AnalyticsService.Property.Hospitals);
                break;

            case BusinessCategory.Restaurant:
                _analyticsService.Select(AnalyticsService.Feature.SiteHub, AnalyticsService.Property.Restaurants);
                break;
        }

        _appLauncherService.LaunchWebBrowser(new Uri(item.Url));
    }
    #endregion

    private string L(string s, params object[] args)
    {
        return _localizationService.Localize(s, args);
    }

    #region Helper classes
    private class ListItem
    {
        public string Name { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
        public int ReviewCount { get; set; }
        public string RatingImage { get; set; } = string.Empty;
    }

    public enum BusinessCategory
    {
        Hospital,
        Restaurant
    }
    #endregion
}
