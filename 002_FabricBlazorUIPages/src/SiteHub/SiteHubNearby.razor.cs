/*
 * Shows a card with hospital and restaurant buttons when both coordinates are set, or a "Not
 * available" message otherwise, plus a modal window listing nearby places of the chosen category.
 * Button visibility is decided after rendering: OnAfterRenderAsync checks on the first render and
 * whenever LocationId changes, then requests a rerender. A button click records an analytics
 * selection, stores the category and opens the window. The window's VisibleChanged callback and
 * the list's OnClose callback both write the same visibility flag.
 */
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using Telerik.Blazor.Components;
using Telerik.Blazor;

namespace Fabric.Blazor.UI.Pages.SiteHub;

public class SiteHubNearby : ComponentBase
{
  public enum BusinessCategory
  {
    Hospital,
    Restaurant
  }

  private class ListItem
  {
    public string Name { get; set; } = string.Empty;
    public string Url { get; set; } = string.Empty;
    public int ReviewCount { get; set; }
    public string RatingImage { get; set; } = string.Empty;
  }

  /// <summary>
  /// Added as a bare attribute to each plain element so that styles scoped to this component match
  /// them.
  /// </summary>
  private const string ScopeAttribute = "b-2otilzz7rg";

  /// <summary>
  /// The LocationId that visibility was last computed for; OnAfterRenderAsync compares against it
  /// to detect a new location.
  /// </summary>
  private Guid _currentLocationId;
  /// <summary>
  /// Starts false, so the first render always shows "Not available" until the after-render check
  /// runs.
  /// </summary>
  private bool _areButtonsVisible;
  private bool _isListWindowVisible;
  private BusinessCategory _selectedCategory;
  

  [Parameter]
  public Guid LocationId { get; set; }

  [Parameter]
  public double? Latitude { get; set; }

  [Parameter]
  public double? Longitude { get; set; }

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    builder.OpenComponent<TelerikCard>(0);
    builder.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
    {
      card.OpenComponent<CardHeader>(2);
      card.AddAttribute(3, "ChildContent", (RenderFragment)(header =>
      {
        header.OpenElement(4, "div");
        header.AddAttribute(5, "class", "header-text");
        header.AddAttribute(6, ScopeAttribute);
        header.AddContent(7, L("NEARBY"));
        header.CloseElement();
      }));
      card.CloseComponent();
      card.AddMarkupContent(8, "\n    ");
      card.OpenComponent<CardBody>(9);
      card.AddComponentParameter(10, "Class", "standard-padding");
      card.AddAttribute(11, "ChildContent", (RenderFragment)(body =>
      {
        // Both buttons appear only when Latitude and Longitude were both non-null at the last
        // check.
        if (_areButtonsVisible)
        {
          body.OpenElement(12, "div");
          body.AddAttribute(13, "class", "standard-padding padding-additions");
          body.AddAttribute(14, ScopeAttribute);
          body.OpenComponent<TelerikButton>(15);
          body.AddComponentParameter(16, "ThemeColor", "primary");
          body.AddComponentParameter(17, "Class", "full-width data-test-hospitals");
          body.AddComponentParameter(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { HandleButton(BusinessCategory.Hospital); }));
          body.AddAttribute(19, "ChildContent", (RenderFragment)(button => button.AddContent(20, L("HOSPITALS"))));
          body.CloseComponent();
          body.CloseElement();
          body.AddMarkupContent(21, "\n            ");
          body.OpenElement(22, "div");
          body.AddAttribute(23, "class", "standard-padding padding-additions");
          body.AddAttribute(24, ScopeAttribute);
          body.OpenComponent<TelerikButton>(25);
          body.AddComponentParameter(26, "ThemeColor", "primary");
          body.AddComponentParameter(27, "Class", "full-width data-test-restaurants");
          body.AddComponentParameter(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { HandleButton(BusinessCategory.Restaurant); }));
          body.AddAttribute(29, "ChildContent", (RenderFragment)(button => button.AddContent(30, L("RESTAURANTS"))));
          body.CloseComponent();
          body.CloseElement();
          // Leaves the fragment so the "Not available" block below is rendered only when the
          // buttons are hidden.
          return;
        }

        body.OpenElement(31, "div");
        body.AddAttribute(32, "class", "center-in-parent");
        body.AddAttribute(33, ScopeAttribute);
        body.AddContent(34, L("Not available"));
        body.CloseElement();
      }));
      card.CloseComponent();
    }));
    builder.CloseComponent();
    builder.AddMarkupContent(35, "\n\n");
    builder.OpenComponent<TelerikWindow>(36);
    builder.AddComponentParameter(37, "Class", "no-padding-window standard-background-color");
    builder.AddComponentParameter(38, "Modal", true);
    builder.AddComponentParameter(39, "Width", "60%");
    // Phones get a maximized window, and tablets a default-sized one that can be maximized through
    // the action added below.
    builder.AddComponentParameter(40, "State", _deviceInfoService.IsTablet ? WindowState.Default : WindowState.Maximized);
    builder.AddComponentParameter(41, "Visible", _isListWindowVisible);
    // Keeps the flag in step when the window closes itself, so the next button click can open it
    // again.
    builder.AddComponentParameter(42, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _isListWindowVisible = value; }));
    builder.AddAttribute(43, "WindowActions", (RenderFragment)(actions =>
    {
      if (_deviceInfoService.IsTablet)
      {
        actions.OpenComponent<WindowAction>(44);
        actions.AddComponentParameter(45, "Name", "Maximize");
        actions.CloseComponent();
      }
    }));
    builder.AddAttribute(46, "WindowContent", (RenderFragment)(content =>
    {
      content.OpenComponent<SiteHubNearbyList>(47);
      content.AddComponentParameter(48, "OnClose", EventCallback.Factory.Create(this, () => { _isListWindowVisible = false; }));
      // Missing coordinates are passed to the list as NaN rather than null.
      content.AddComponentParameter(49, "Latitude", Latitude.GetValueOrDefault(double.NaN));
      content.AddComponentParameter(50, "Longitude", Longitude.GetValueOrDefault(double.NaN));
      // Any category other than Hospital, here Restaurant, is sent as false.
      content.AddComponentParameter(51, "IsHospital", _selectedCategory == BusinessCategory.Hospital);
      content.CloseComponent();
    }));
    builder.CloseComponent();
  }

  protected override async Task OnAfterRenderAsync(bool firstRender)
  {
    await base.OnAfterRenderAsync(firstRender);

    // A change to Latitude or Longitude alone does not recompute visibility. For example, if
    // LocationId stays the same while Latitude goes from null to 51.5, the buttons stay hidden
    // until LocationId changes.
    if (firstRender || _currentLocationId != LocationId)
    {
      _currentLocationId = LocationId;
      // The rerender this causes runs OnAfterRenderAsync again, but _currentLocationId now equals
      // LocationId, so it does not loop.
      GetDataAndRefresh();
    }
  }

  /// <summary>
  /// Recomputes button visibility from the current coordinates and asks for a rerender, because it
  /// is called after rendering has already finished.
  /// </summary>
  private void GetDataAndRefresh()
  {
    _areButtonsVisible = Latitude.HasValue && Longitude.HasValue;
    StateHasChanged();
  }

  /// <summary>
  /// Called through an EventCallback created with this component as receiver, so Blazor rerenders
  /// afterwards and the window opens without an explicit StateHasChanged.
  /// </summary>
  private void HandleButton(BusinessCategory category)
  {
    switch (category)
    {
      case BusinessCategory.Hospital:
        _analyticsService.Select(AnalyticsService.Feature.SiteHub, AnalyticsService.Property.Hospital);
        break;
      case BusinessCategory.Restaurant:
        _analyticsService.Select(AnalyticsService.Feature.SiteHub, AnalyticsService.Property.Restaurant);
        break;
    }
    
    // Set before the window opens so the list receives the matching IsHospital value on the same
    // render.
    _selectedCategory = category;
    _isListWindowVisible = true;
  }

  [Inject] IDeviceInfoService _deviceInfoService { get; set; }
  [Inject] IAnalyticsService _analyticsService { get; set; }
  [Inject] IAppLauncherService _appLauncherService { get; set; }
  [Inject] IConnectivityService _connectivityService { get; set; }
  [Inject] ILocalizationService _localizationService { get; set; }

  /// <summary>
  /// Forwards the key and any format arguments to the injected localization service.
  /// </summary>
  private String L(String s, params Object[] args) => _localizationService.Localize(s, args);
}
