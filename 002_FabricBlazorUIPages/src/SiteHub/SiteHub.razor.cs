/*
 * Shows a worksite hub page in one of three views: an offline card when there is no connectivity,
 * a welcome card when no location is chosen, and a detail view for the chosen location. The detail
 * view has a hero image, an address prompt, and feed, onsite, schedules, map and nearby panels.
 * The selected location id is read from the session's persistent cache at initialization and
 * written back when a location is picked or turns out to be unknown, so the choice carries over to
 * later visits. UpdateForLocation turns the current id and connectivity into the flags and
 * location fields that BuildRenderTree reads. LoadHeroImage then pushes the image bytes into the
 * page through JavaScript once the image element exists. The location picker, address window and
 * photo dialog are rendered in every view, and handler-set flags control whether they are visible.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Fabric.Blazor.UI.Pages.LocationPicker;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Fabric.Services.Data.UserSession;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.SiteHub
{
    /// <summary>
    /// The page has no markup and is built in code by BuildRenderTree, so every element's sequence
    /// number is chosen by hand and must stay stable for the renderer to diff correctly.
    /// </summary>
    [Route("/sitehub")]
    public class SiteHub : ComponentBase
    {
        /// <summary>
        /// Comes from an ancestor's cascading value and is used to open the camera or photo library
        /// and to dismiss the page.
        /// </summary>
        [CascadingParameter]
        public required IBlazorHostAccess HostAccess { get; set; }

        /// <summary>
        /// May be absent. Every call goes through the null-conditional operator, so permission
        /// warnings are skipped when no ancestor cascades a notification component.
        /// </summary>
        [CascadingParameter] private TelerikNotification NotificationService { get; set; }

        [Inject] private IUserPermissionService _userPermissionService { get; set; }
        [Inject] private IAppPrefsService _appPrefsService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IDeviceInfoService _deviceInfoService { get; set; }
        [Inject] private ISessionService _sessionService { get; set; }
        [Inject] private IAnalyticsService _analyticsService { get; set; }
        [Inject] private IConnectivityService _connectivityService { get; set; }
        [Inject] private INativeDataService _nativeDataService { get; set; }
        [Inject] private ILocalizationService _localizationService { get; set; }
        [Inject] private ISiteHubImageService _siteHubImageService { get; set; }
        [Inject] private IJSRuntime JS { get; set; }

        /// <summary>
        /// Cache key for the selected location Guid. It is read in OnInitialized, written in
        /// HandleLocationSelected, and reset to Guid.Empty when the stored location can no longer
        /// be fetched.
        /// </summary>
        private const string LocationIdKey = "SiteHub.LocationIdKey";

        // Scope attribute that ties the rendered elements to the page's isolated stylesheet
        private const string CssScope = "b-8awmh97gg6";

        /// <summary>
        /// Guid.Empty means no location is selected. UpdateForLocation then picks the welcome card,
        /// and LoadHeroImage returns without doing anything.
        /// </summary>
        private Guid _selectedLocationId = Guid.Empty;

        /// <summary>
        /// Set only by HandleWidthChange from the media query, so it holds the enum's default until
        /// the first OnChange arrives.
        /// </summary>
        private StackLayoutOrientation _orientation;

        /// <summary>
        /// Chosen together with _isOfflineCardVisible in UpdateForLocation. BuildRenderTree checks
        /// the offline flag first, so offline wins if both were ever set.
        /// </summary>
        private bool _isWelcomeCardVisible;

        private bool _isAddressWindowVisible;
        /// <summary>
        /// Recomputed only when a location is found. In the other cases it keeps its old value, but
        /// the detail view that reads it is not rendered then.
        /// </summary>
        private bool _isAddressButtonVisible;
        /// <summary>
        /// While true, a pulsing loader is drawn over the hero area during image fetches and
        /// uploads.
        /// </summary>
        private bool _isHeroImageLoading;
        private bool _isOfflineCardVisible;
        private bool _isPhotoDialogVisible;

        /// <summary>
        /// Shown on the address button. UpdateForLocation sets it only when the address is missing
        /// or partial, which are the only cases where the button appears.
        /// </summary>
        private string _addressButtonText = string.Empty;
        private string _locationName = string.Empty;

        /// <summary>
        /// Copied from the fetched location and passed to SiteHubNearby. They are nullable, so a
        /// location without coordinates passes null.
        /// </summary>
        private double? _latitude;
        private double? _longitude;
        private string _city;
        private string _state;

        /// <summary>
        /// Null when there is no current session. All reads and writes check for that, so the
        /// selection is simply not remembered across visits without a session.
        /// </summary>
        private IPersistentCache _persistentCache;
        /// <summary>
        /// Filled by the reference capture in BuildRenderTree. HandleLocationPickerButton needs at
        /// least one render to have happened before it can call Open on it.
        /// </summary>
        private LocationPicker.LocationPicker _locationPicker;

        #region Layout

        /// <summary>
        /// Each branch uses its own sequence range (0–6 offline, 10–18 welcome, 20–73 detail), so
        /// switching views replaces the content rather than patching unrelated elements. The
        /// trailing picker, window and dialog always use 80–100, so they keep their identity and
        /// state whichever view is shown.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Connectivity is checked before selection, so an offline user sees the offline card
            // even when a location is remembered.
            if (_isOfflineCardVisible)
            {
                AddNavigationBar(builder, 0);
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, CssScope);
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "siteHub-offline");
                builder.AddAttribute(5, CssScope);
                // AddCard opens a region at sequence 6, so the card's inner sequence numbers
                // restart at 0 without clashing with the surrounding elements.
                AddCard(builder, 6, L("Connect to the Internet to access SiteHub."), L("Try again"),
                    EventCallback.Factory.Create<MouseEventArgs>(this, HandleTryAgainButton));
                builder.CloseElement();
                builder.CloseElement();
            }
            else if (_isWelcomeCardVisible)
            {
                AddNavigationBar(builder, 10);
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, CssScope);
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "center-in-parent");
                builder.AddAttribute(15, CssScope);
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, CssScope);
                // The welcome card's button opens the location picker. Apart from the navigation
                // bar's close action, it is the only way out of this view.
                AddCard(builder, 18, L("The MitaTo Mobile SiteHub gives you a live feed of information about everything that's happening at a worksite."), L("Choose a location"),
                    EventCallback.Factory.Create<MouseEventArgs>(this, HandleLocationPickerButton));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "hero-image-container");
                builder.AddAttribute(22, CssScope);
                // The image is written as raw markup with a fixed id and the hidden attribute, so
                // the scope attribute has to be appended to the string by hand. LoadHeroImage
                // addresses it as "heroImage" through the setImage and hideImage script functions.
                builder.AddMarkupContent(23, "<img class=\"hero-image\" id=\"heroImage\" hidden " + CssScope + ">");

                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "hero-close-button");
                // Closing from the detail view follows the same path as the navigation bar's close
                // action in the other views.
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleCloseButton));
                builder.AddAttribute(27, CssScope);
                builder.OpenComponent<TelerikSvgIcon>(28);
                builder.AddComponentParameter(29, "Icon", SvgIcon.X);
                builder.AddComponentParameter(30, "Size", "lg");
                builder.AddComponentParameter(31, "ThemeColor", "light");
                builder.CloseComponent();
                builder.CloseElement();

                // The loader sits on top of the hero container and is removed when the flag is
                // cleared after a fetch or upload.
                if (_isHeroImageLoading)
                {
                    builder.OpenElement(32, "div");
                    builder.AddAttribute(33, "class", "center-in-parent");
                    builder.AddAttribute(34, CssScope);
                    builder.OpenComponent<TelerikLoader>(35);
                    builder.AddComponentParameter(36, "Size", "lg");
                    builder.AddComponentParameter(37, "ThemeColor", "primary");
                    builder.AddComponentParameter(38, "Type", LoaderType.Pulsing);
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "hero-locations-button");
                builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleLocationPickerButton));
                builder.AddAttribute(42, CssScope);
                builder.AddContent(43, L("Locations"));
                builder.CloseElement();

                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "class", "hero-change-photo-button");
                builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleChangePhotoButton));
                builder.AddAttribute(47, CssScope);
                builder.AddContent(48, L("Change photo"));
                builder.CloseElement();

                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "class", "hero-title");
                builder.AddAttribute(51, CssScope);
                builder.OpenElement(52, "div");
                builder.AddAttribute(53, CssScope);
                builder.AddContent(54, _locationName);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // Appears only for a location whose address is missing or partial.
                // HandleAddressUpdated re-evaluates this after the address window saves.
                if (_isAddressButtonVisible)
                {
                    builder.OpenElement(55, "div");
                    builder.AddAttribute(56, "class", "standard-padding address-button");
                    builder.AddAttribute(57, CssScope);
                    builder.OpenComponent<TelerikButton>(58);
                    builder.AddComponentParameter(59, "ThemeColor", "primary");
                    builder.AddComponentParameter(60, "Class", "full-width");
                    builder.AddComponentParameter(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleAddressButton));
                    // The button text is read from _addressButtonText each time this fragment
                    // renders, so a recomputed text shows on the next render.
                    builder.AddComponentParameter(62, "ChildContent", (RenderFragment)(button => button.AddContent(0, _addressButtonText)));
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.OpenElement(63, "div");
                builder.AddAttribute(64, CssScope);
                // Reports whether the viewport is at least 720px wide. For example, at 800px
                // OnChange receives true and HandleWidthChange switches the stack layout below to
                // horizontal, putting the feed beside the column of panels.
                builder.OpenComponent<TelerikMediaQuery>(65);
                builder.AddComponentParameter(66, "Media", "(min-width: 720px)");
                builder.AddComponentParameter(67, "OnChange", EventCallback.Factory.Create<bool>(this, HandleWidthChange));
                builder.CloseComponent();

                builder.OpenComponent<TelerikStackLayout>(68);
                builder.AddComponentParameter(69, "Orientation", _orientation);
                builder.AddComponentParameter(70, "Spacing", "8px");
                builder.AddComponentParameter(71, "HorizontalAlign", StackLayoutHorizontalAlign.Stretch);
                builder.AddComponentParameter(72, "Class", "standard-padding standard-background-color");
                builder.AddComponentParameter(73, "ChildContent", (RenderFragment)BuildSiteDetails);
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Rendered outside all three branches, so it can be opened from the welcome card and
            // from the detail view alike. A chosen Guid flows into HandleLocationSelected.
            builder.OpenComponent<LocationPicker.LocationPicker>(80);
            builder.AddComponentParameter(81, "OnSelected", EventCallback.Factory.Create<Guid>(this, HandleLocationSelected));
            builder.AddComponentParameter(82, "ShowActivity", true);
            builder.AddComponentReferenceCapture(83, value => _locationPicker = (LocationPicker.LocationPicker)value);
            builder.CloseComponent();

            builder.OpenComponent<TelerikWindow>(84);
            builder.AddComponentParameter(85, "Class", "no-padding-window standard-background-color");
            builder.AddComponentParameter(86, "Modal", true);
            builder.AddComponentParameter(87, "Width", "60%");
            // On a tablet the window opens at 60% width with a Maximize action. On other devices
            // it opens maximized from the start and gets no extra actions.
            builder.AddComponentParameter(88, "State", _deviceInfoService.IsTablet ? WindowState.Default : WindowState.Maximized);
            builder.AddComponentParameter(89, "Visible", _isAddressWindowVisible);
            // Keeps the flag in step when the window closes itself; otherwise the next render
            // would pass Visible = true and reopen it.
            builder.AddComponentParameter(90, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => { _isAddressWindowVisible = visible; }));
            builder.AddComponentParameter(91, "WindowActions", (RenderFragment)(actions =>
            {
                if (_deviceInfoService.IsTablet)
                {
                    actions.OpenComponent<WindowAction>(0);
                    actions.AddComponentParameter(1, "Name", "Maximize");
                    actions.CloseComponent();
                }
            }));
            builder.AddComponentParameter(92, "WindowContent", (RenderFragment)(content =>
            {
                // The address editor receives the current location id. OnClose only hides the
                // window, while OnAddressUpdated also refreshes the location state through
                // HandleAddressUpdated.
                content.OpenComponent<SiteHubAddress>(0);
                content.AddComponentParameter(1, "LocationId", _selectedLocationId);
                content.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, () => { _isAddressWindowVisible = false; }));
                content.AddComponentParameter(3, "OnAddressUpdated", EventCallback.Factory.Create(this, HandleAddressUpdated));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<TelerikDialog>(93);
            builder.AddComponentParameter(94, "Width", "320px");
            builder.AddComponentParameter(95, "ShowCloseButton", false);
            builder.AddComponentParameter(96, "CloseOnOverlayClick", true);
            builder.AddComponentParameter(97, "FocusedElementSelector", ".none");
            builder.AddComponentParameter(98, "Visible", _isPhotoDialogVisible);
            // A click on the overlay closes the dialog, and this callback clears the flag so that
            // later renders keep it closed.
            builder.AddComponentParameter(99, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => { _isPhotoDialogVisible = visible; }));
            builder.AddComponentParameter(100, "DialogContent", (RenderFragment)BuildPhotoDialogContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out the feed next to a vertical column of panels. Every panel receives the same
        /// _selectedLocationId, so they all refresh together when the selection changes.
        /// </summary>
        private void BuildSiteDetails(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "siteHubFeed");
            builder.AddAttribute(2, CssScope);
            builder.OpenComponent<SiteHubFeed>(3);
            builder.AddComponentParameter(4, "LocationId", _selectedLocationId);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<TelerikStackLayout>(5);
            builder.AddComponentParameter(6, "Orientation", StackLayoutOrientation.Vertical);
            builder.AddComponentParameter(7, "Spacing", "8px");
            builder.AddComponentParameter(8, "VerticalAlign", StackLayoutVerticalAlign.Top);
            builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(column =>
            {
                column.OpenComponent<SiteHubOnsite>(0);
                column.AddComponentParameter(1, "LocationId", _selectedLocationId);
                column.CloseComponent();

                // Schedules appear only when the feature flag is on and the user has permission to
                // view them. If either is false, the panel is left out and the map and nearby
                // panels move up.
                if (_appPrefsService.IsFeatureFlagSchedulesEnabled && _userPermissionService.CanViewSchedules)
                {
                    column.OpenComponent<SiteHubSchedules>(2);
                    column.AddComponentParameter(3, "LocationId", _selectedLocationId);
                    column.CloseComponent();
                }

                column.OpenComponent<SiteHubMap>(4);
                column.AddComponentParameter(5, "LocationId", _selectedLocationId);
                column.CloseComponent();

                column.OpenComponent<SiteHubNearby>(6);
                column.AddComponentParameter(7, "LocationId", _selectedLocationId);
                column.AddComponentParameter(8, "Latitude", _latitude);
                column.AddComponentParameter(9, "Longitude", _longitude);
                column.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Content of the photo dialog: a prompt, then two buttons that lead to the camera and
        /// photo-library handlers.
        /// </summary>
        private void BuildPhotoDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "photo-dialog");
            builder.AddAttribute(2, CssScope);
            builder.AddContent(3, L("Change this photo for everyone"));
            builder.CloseElement();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "button-dialog");
            builder.AddAttribute(6, CssScope);
            AddDialogButton(builder, 7, L("Take Photo"), HandleTakePhotoOption);
            AddDialogButton(builder, 8, L("Choose Existing"), HandleChooseExistingOption);
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps the button in a region at the caller's sequence, so the inner numbers can start at
        /// 0. BuildPhotoDialogContent calls it twice, with sequences 7 and 8.
        /// </summary>
        private void AddDialogButton(RenderTreeBuilder builder, int sequence, string text, Action onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikButton>(0);
            builder.AddComponentParameter(1, "Class", "dialog-button");
            builder.AddComponentParameter(2, "ThemeColor", "primary");
            builder.AddComponentParameter(3, "FillMode", "flat");
            // The callback is created with this component as receiver, so the page re-renders once
            // the handler's synchronous part has run. That render is what hides the dialog right
            // after a choice.
            builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(button => button.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Used at sequence 0 by the offline view and at 10 by the welcome view. The region keeps
        /// the bar's inner sequence numbers independent of those positions.
        /// </summary>
        private void AddNavigationBar(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<NavigationBar>(0);
            builder.AddComponentParameter(1, "Title", "SiteHub");
            builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Close);
            builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, HandleCloseButton));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a card with a message body and one centered primary button. The region lets both
        /// card views reuse the same inner sequence numbers.
        /// </summary>
        private void AddCard(RenderTreeBuilder builder, int sequence, string message, string buttonText, EventCallback<MouseEventArgs> onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikCard>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardBody>(0);
                card.AddComponentParameter(1, "Class", "standard-padding");
                card.AddComponentParameter(2, "ChildContent", (RenderFragment)(body => body.AddContent(0, message)));
                card.CloseComponent();

                card.OpenComponent<CardActions>(3);
                card.AddComponentParameter(4, "Layout", CardActionsLayout.Center);
                card.AddComponentParameter(5, "ChildContent", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<TelerikButton>(0);
                    actions.AddComponentParameter(1, "ThemeColor", "primary");
                    actions.AddComponentParameter(2, "onclick", onClick);
                    actions.AddComponentParameter(3, "ChildContent", (RenderFragment)(button => button.AddContent(0, buttonText)));
                    actions.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        #endregion

        /// <summary>
        /// Runs before the first render, so the view flags and location fields are already set when
        /// BuildRenderTree first runs.
        /// </summary>
        protected override void OnInitialized()
        {
            _analyticsService.Show(AnalyticsService.Feature.SiteHub);

            _persistentCache = _sessionService.CurrentSession?.PersistentCache;
            if (_persistentCache != null)
            {
                var locationIdKey = _persistentCache.GetGuid(LocationIdKey);
                // A null result means nothing is stored, and the id stays Guid.Empty, which leads
                // to the welcome card.
                if (locationIdKey != null)
                {
                    _selectedLocationId = (Guid)locationIdKey;
                }
            }

            UpdateForLocation(_selectedLocationId);
        }

        /// <summary>
        /// The hero image can only load after the first render, because the img element must exist
        /// in the page before script can fill it. Later loads are started explicitly by the
        /// handlers.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            // Load hero image after first render, when we can attach a stream-reference to the image element
            if (firstRender)
            {
                await LoadHeroImage();
            }
        }

        /// <summary>
        /// Decides the view in a fixed order: no connectivity leads to the offline card, an empty
        /// id leads to the welcome card, otherwise the location is fetched. For example, with
        /// connectivity and a found location whose address is missing, both cards are off, the
        /// address button is shown and it reads "Tap to Add Address". If both checks report true,
        /// the partial text is kept because it is assigned last.
        /// </summary>
        private void UpdateForLocation(Guid locationId)
        {
            if (!_connectivityService.HasConnectivity)
            {
                _isWelcomeCardVisible = false;
                _isOfflineCardVisible = true;
            }
            else if (locationId == Guid.Empty)
            {
                _isWelcomeCardVisible = true;
                _isOfflineCardVisible = false;
            }
            else
            {
                var location = _nativeDataService.FetchLocation(locationId);

                if (location == null)
                {
                    // Selected location not in db, send back to welcome screens
                    _persistentCache?.Put(LocationIdKey, Guid.Empty);
                    _selectedLocationId = Guid.Empty;
                    _isWelcomeCardVisible = true;
                    _isOfflineCardVisible = false;
                }
                else
                {
                    _isWelcomeCardVisible = false;
                    _isOfflineCardVisible = false;

                    var addressMissing = location.IsAddressMissing();
                    var addressPartial = location.IsAddressPartial();

                    _isAddressButtonVisible = addressMissing || addressPartial;

                    _locationName = location.Name;
                    _city = location.City;
                    _state = location.State;
                    _latitude = location.Latitude;
                    _longitude = location.Longitude;

                    if (addressMissing)
                    {
                        _addressButtonText = L("Tap to Add Address");
                    }

                    if (addressPartial)
                    {
                        _addressButtonText = L("Tap to Complete Address");
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for an empty id. Otherwise it shows the loader, fetches the image bytes,
        /// and either hands them to setImage or calls hideImage when there are none, then removes
        /// the loader. The explicit StateHasChanged calls are needed because this also runs from
        /// OnAfterRenderAsync, which does not trigger a render by itself.
        /// </summary>
        private async Task LoadHeroImage()
        {
            if (_selectedLocationId != Guid.Empty)
            {
                _isHeroImageLoading = true;
                StateHasChanged();

                var bytes = await _siteHubImageService.GetSiteHubHeroImage(_selectedLocationId);
                if (bytes != null)
                {
                    // A DotNetStreamReference lets the script read the bytes as a stream instead
                    // of receiving them serialized as an array in the interop call.
                    await JS.InvokeVoidAsync("setImage", "heroImage", new DotNetStreamReference(new MemoryStream(bytes)));
                }
                else
                {
                    await JS.InvokeVoidAsync("hideImage", "heroImage");
                }

                _isHeroImageLoading = false;
                StateHasChanged();
            }
        }

        #region UI Event Handlers

        /// <summary>
        /// Stores the choice, then recomputes the state, then loads the image. If the location
        /// cannot be fetched, UpdateForLocation resets the id to Empty, and the following
        /// LoadHeroImage then returns without fetching.
        /// </summary>
        private async Task HandleLocationSelected(Guid locationId)
        {
            _persistentCache?.Put(LocationIdKey, locationId);
            _selectedLocationId = locationId;
            UpdateForLocation(locationId);
            await LoadHeroImage();
        }

        /// <summary>
        /// Records the analytics event and opens the picker through the captured reference.
        /// </summary>
        private void HandleLocationPickerButton()
        {
            _analyticsService.Show(AnalyticsService.Feature.LocationPicker);
            _locationPicker.Open();
        }

        private void HandleChangePhotoButton()
        {
            _isPhotoDialogVisible = true;
        }

        private void HandleAddressButton()
        {
            _isAddressWindowVisible = true;
        }

        /// <summary>
        /// Recomputing after a save hides the address button or changes its text once the address
        /// is complete.
        /// </summary>
        private void HandleAddressUpdated()
        {
            _analyticsService.Update(AnalyticsService.Feature.SiteHub, AnalyticsService.Property.EditUpdateForm);
            UpdateForLocation(_selectedLocationId);
        }

        /// <summary>
        /// Does nothing while still offline, so the offline card stays. Once connectivity is back,
        /// it rebuilds the view for the remembered location and loads its image.
        /// </summary>
        private async Task HandleTryAgainButton()
        {
            if (_connectivityService.HasConnectivity)
            {
                UpdateForLocation(_selectedLocationId);
                await LoadHeroImage();
            }
        }

        private void HandleWidthChange(bool isBig)
        {
            _orientation = isBig ? StackLayoutOrientation.Horizontal : StackLayoutOrientation.Vertical;
        }

        /// <summary>
        /// Closes the dialog before opening the camera. A null path means nothing was captured, so
        /// no upload happens. After an upload, the image is reloaded from the service rather than
        /// shown from the local file. The permission warning is checked separately and stays
        /// visible for 5000 ms.
        /// </summary>
        private async void HandleTakePhotoOption()
        {
            _isPhotoDialogVisible = false;
            (bool hasPermission, string imagePath) = await HostAccess.PresentCameraCapture();

            if (imagePath != null)
            {
                _isHeroImageLoading = true;
                StateHasChanged();
                await _siteHubImageService.PutSiteHubHeroImage(_selectedLocationId, imagePath);
                _isHeroImageLoading = false;
                StateHasChanged();

                await LoadHeroImage();
            }

            if (!hasPermission)
            {
                NotificationService?.Show(new NotificationModel { Text = L("App does not have permission to access the camera"), ThemeColor = "warning", CloseAfter = 5000 });
            }
        }

        /// <summary>
        /// Follows the same sequence as the camera handler but uses the photo library, with its own
        /// permission message.
        /// </summary>
        private async void HandleChooseExistingOption()
        {
            _isPhotoDialogVisible = false;
            (bool hasPermission, string imagePath) = await HostAccess.PresentPhotoLibrary();

            if (imagePath != null)
            {
                _isHeroImageLoading = true;
                StateHasChanged();
                await _siteHubImageService.PutSiteHubHeroImage(_selectedLocationId, imagePath);
                _isHeroImageLoading = false;
                StateHasChanged();

                await LoadHeroImage();
            }

            if (!hasPermission)
            {
                NotificationService?.Show(new NotificationModel { Text = L("App does not have permission to access the photo collection"), ThemeColor = "warning", CloseAfter = 5000 });
            }
        }

        /// <summary>
        /// Clears the in-memory selection and asks the host to dismiss the page. The cached id is
        /// left as it is, so the next visit restores the last location.
        /// </summary>
        private void HandleCloseButton()
        {
            _selectedLocationId = Guid.Empty;
            this.HostAccess?.Dismiss();
        }

        /// <summary>
        /// Every user-visible string passes through here, and the optional arguments are forwarded
        /// to the localization service.
        /// </summary>
        private string L(string s, params object[] args)
        {
            return _localizationService.Localize(s, args);
        }

        #endregion
    }
}
