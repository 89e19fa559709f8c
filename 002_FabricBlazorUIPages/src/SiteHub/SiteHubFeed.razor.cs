/*
 * Shows a live activity feed for one location as a card holding a newest-first list of events,
 * plus a modal window that opens a field-note image in SiteHubImageViewer. When OnAfterRenderAsync
 * sees the first render or a new LocationId, it clears the list and calls DownloadAndUpdateList.
 * That method fetches up to _requestedEventCount events from ISiteHubFeedService, drops rows the
 * service no longer returns and inserts new ones at their sorted position. A one-minute timer
 * repeats that download. Each event type becomes a ListItem through its own CreateItemFor method,
 * which resolves employee, group and cost code details through INativeDataService and localizes
 * text through L.
 */
using System.Collections.ObjectModel;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.LoaderService;
using Fabric.ViewModels.Utils;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.SiteHub;

public class SiteHubFeed : ComponentBase
{
    [Inject] private ILoaderService _loaderService { get; set; } = default!;
    [Inject] private IDeviceInfoService _deviceInfoService { get; set; } = default!;
    [Inject] private IAnalyticsService _analyticsService { get; set; } = default!;
    [Inject] private INativeDataService _nativeDataService { get; set; } = default!;
    [Inject] private IAppPrefsService _appPrefsService { get; set; } = default!;
    [Inject] private ISiteHubFeedService _siteHubFeedService { get; set; } = default!;
    [Inject] private ILocalizationService _localizationService { get; set; } = default!;

    /// <summary>
    /// Compared with _currentLocationId after each render. A different value reloads the feed, and
    /// Guid.Empty stops the periodic refresh.
    /// </summary>
    [Parameter] public Guid LocationId { get; set; }

    /// <summary>
    /// Location the list currently shows. It lags LocationId until OnAfterRenderAsync notices the
    /// difference.
    /// </summary>
    private Guid _currentLocationId;
    private const int _defaultRequestedEventCount = 10;
    /// <summary>
    /// Grows by 10 with each Show more tap (10, 20, 30, ...). It is not reset when the location
    /// changes.
    /// </summary>
    private int _requestedEventCount = _defaultRequestedEventCount;
    /// <summary>
    /// Interval is 60000 ms. DownloadAndUpdateList stops the timer before each download and starts
    /// it afterwards, so the minute is counted from the end of the last download. The timer first
    /// runs after the first download.
    /// </summary>
    private readonly System.Timers.Timer _updateTimer = new(60000); // Update every minute.
    /// <summary>
    /// Passed straight to the list view as Data. FindIndexForListItem keeps it ordered by SortKey,
    /// descending.
    /// </summary>
    private readonly ObservableCollection<ListItem> _listItems = new();
    /// <summary>
    /// Overwritten from the first element of the service's result on every download.
    /// </summary>
    private bool _isMoreButtonVisible;
    private bool _isImageViewerWindowVisible;
    private string? _imageViewerImage;
    /// <summary>
    /// Cost code IDs compared with a punch event's cost-code field to pick clocked-out or
    /// meal-break wording instead of a clock-in.
    /// </summary>
    private static readonly Guid ClockOutId = new("3E7CE3DD-CA59-4878-840B-FCA2ABB43411");
    private static readonly Guid MealBreakId = new("5F6659D5-783A-469F-AF1A-17A192DE9E0C");

    /// <summary>
    /// Renders the feed card and the image window. The window is always in the tree, and its
    /// visibility is driven by _isImageViewerWindowVisible. Sequence numbers belong to each
    /// builder, so nested fragments restart at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikCard>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardHeader>(0);
            cardBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.AddContent(0, L("LIVE FEED"));
            }));
            cardBuilder.CloseComponent();

            cardBuilder.OpenComponent<CardBody>(2);
            cardBuilder.AddAttribute(3, "ChildContent", (RenderFragment)BuildFeedBody);
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<TelerikWindow>(2);
        builder.AddComponentParameter(3, "Class", "no-padding-window standard-background-color");
        builder.AddComponentParameter(4, "Modal", true);
        builder.AddComponentParameter(5, "Width", "60%");
        builder.AddComponentParameter(6, "Height", "80%");
        // On a tablet the window opens at 60% by 80% with a Maximize action (added below). On
        // other devices it opens maximized.
        builder.AddComponentParameter(7, "State", _deviceInfoService.IsTablet ? WindowState.Default : WindowState.Maximized);
        builder.AddComponentParameter(8, "Visible", _isImageViewerWindowVisible);
        // Keeps the field in step when the window closes itself, so the next render does not pass
        // a stale Visible value back to it.
        builder.AddComponentParameter(9, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value =>
        {
            _isImageViewerWindowVisible = value;
        }));
        builder.AddAttribute(10, "WindowActions", (RenderFragment)(actionsBuilder =>
        {
            if (_deviceInfoService.IsTablet)
            {
                actionsBuilder.OpenComponent<WindowAction>(0);
                actionsBuilder.AddComponentParameter(1, "Name", "Maximize");
                actionsBuilder.CloseComponent();
            }
        }));
        builder.AddAttribute(11, "WindowContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<SiteHubImageViewer>(0);
            contentBuilder.AddComponentParameter(1, "Image", _imageViewerImage);
            // The viewer's close button hides the window. Because the callback is created with
            // this, the component re-renders afterwards.
            contentBuilder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, () =>
            {
                _isImageViewerWindowVisible = false;
            }));
            contentBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the list first. The Show more button follows only when the last download reported
    /// that more events exist.
    /// </summary>
    private void BuildFeedBody(RenderTreeBuilder bodyBuilder)
    {
        bodyBuilder.OpenComponent<TelerikListView<ListItem>>(0);
        bodyBuilder.AddComponentParameter(1, "Data", _listItems);
        bodyBuilder.AddComponentParameter(2, "Class", "standard-listview");
        bodyBuilder.AddAttribute(3, "Template", (RenderFragment<ListItem>)BuildListItem);
        bodyBuilder.CloseComponent();

        if (_isMoreButtonVisible)
        {
            bodyBuilder.OpenElement(4, "div");
            bodyBuilder.AddAttribute(5, "class", "center-in-parent button-show-more");
            bodyBuilder.OpenComponent<TelerikButton>(6);
            bodyBuilder.AddComponentParameter(7, "FillMode", "flat");
            bodyBuilder.AddComponentParameter(8, "ThemeColor", "primary");
            bodyBuilder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleMoreButton));
            bodyBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(0, L("Show more"));
            }));
            bodyBuilder.CloseComponent();
            bodyBuilder.CloseElement();
        }
    }

    /// <summary>
    /// Builds one row: an avatar with initials, the title, optional right text, an optional image
    /// and the elapsed time. A click anywhere in the wrapper runs the item's Action, which is a
    /// no-op unless one was set.
    /// </summary>
    private RenderFragment BuildListItem(ListItem context) => itemBuilder =>
    {
        itemBuilder.OpenElement(0, "div");
        itemBuilder.AddAttribute(1, "class", "feed-wrapper");
        // Action receives its own item. For field notes with a thumbnail it opens the viewer, and
        // since the callback is bound to this, the component re-renders to show the window.
        itemBuilder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => context.Action(context)));

        itemBuilder.OpenElement(3, "div");
        itemBuilder.AddAttribute(4, "class", "feed-item");

        itemBuilder.OpenComponent<TelerikAvatar>(5);
        itemBuilder.AddComponentParameter(6, "Class", context.ColorClass);
        itemBuilder.AddComponentParameter(7, "Type", AvatarType.Text);
        itemBuilder.AddComponentParameter(8, "ThemeColor", "primary");
        itemBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(avatarBuilder =>
        {
            avatarBuilder.AddContent(0, context.Initials);
        }));
        itemBuilder.CloseComponent();

        itemBuilder.OpenElement(10, "div");
        itemBuilder.AddAttribute(11, "class", "feed-title");
        itemBuilder.OpenElement(12, "div");
        itemBuilder.AddContent(13, context.Title);
        itemBuilder.CloseElement();
        itemBuilder.CloseElement();

        // Only expense items set RightText, so other rows skip this block.
        if (context.RightText is not null)
        {
            itemBuilder.OpenElement(14, "div");
            itemBuilder.AddAttribute(15, "class", "feed-content");
            itemBuilder.AddContent(16, context.RightText);
            itemBuilder.CloseElement();
        }

        itemBuilder.CloseElement();

        // Only field notes with a thumbnail set Image.
        if (context.Image is not null)
        {
            itemBuilder.OpenElement(17, "div");
            itemBuilder.AddAttribute(18, "class", "feed-image-wrapper");
            itemBuilder.OpenElement(19, "img");
            itemBuilder.AddAttribute(20, "src", context.Image);
            itemBuilder.AddAttribute(21, "class", "feed-image");
            itemBuilder.CloseElement();
            itemBuilder.CloseElement();
        }

        itemBuilder.OpenElement(22, "div");
        itemBuilder.AddAttribute(23, "class", "feed-time");
        itemBuilder.AddContent(24, context.Time);
        itemBuilder.CloseElement();

        itemBuilder.CloseElement();
    };

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Only set up the timer once, since OnInitializedAsync is only called once.
        _updateTimer.Elapsed += async (source, e) => await DownloadAndUpdateList();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // firstRender covers the initial load. The comparison catches a new LocationId from the
        // parent, because a parameter change causes another render.
        if (firstRender || _currentLocationId != LocationId)
        {
            _currentLocationId = LocationId;

            // With an empty location the rows already shown stay, and refreshing stops until a
            // non-empty LocationId triggers a download, which restarts the timer.
            if (_currentLocationId != Guid.Empty)
            {
                _listItems.Clear();
                _isMoreButtonVisible = false;

                _loaderService.Show();
                // Rendering before the await shows the cleared list and the loader while the
                // download runs.
                StateHasChanged();

                await DownloadAndUpdateList();

                _loaderService.Hide();
                StateHasChanged();
            }
            else
            {
                _updateTimer.Enabled = false;
            }
        }
    }

    private async Task DownloadAndUpdateList()
    {
        // Stopped first so no tick fires during this download. Start at the end restarts the full
        // interval.
        _updateTimer.Stop();

        (_isMoreButtonVisible, var events) = await _siteHubFeedService.GetEvents(_currentLocationId, _requestedEventCount);

        // Remove any entries from the current set that we no longer need.
        _listItems.Where(i => !events.Any(e => e.Id == i.Id))
            .Select(i => i.Id)
            .ToList()
            .ForEach(id => _listItems.Remove(_listItems.First(i => i.Id == id)));

        // Insert any that we need.
        var add = from e in events
                  where !_listItems.Any(i => i.Id == e.Id)
                  select e;
        foreach (SiteHubFeedEvent addItem in add)
        {
            ListItem item = await CreateItem(addItem);
            int index = FindIndexForListItem(item, _listItems);
            // Inserting one row at a time at its computed index keeps the collection sorted
            // without re-sorting it.
            _listItems.Insert(index, item);
        }

        _updateTimer.Start();
    }

    /// <summary>
    /// Returns the index of the first item with a smaller SortKey, keeping the list newest first.
    /// SortKey uses the "s" format (yyyy-MM-ddTHH:mm:ss), whose text order follows time order.
    /// Example: with keys 10:05, 10:03 and 10:01 on one day, a new 10:04 gets index 1. Equal keys
    /// land after existing ones, an empty list gives 0, and an item older than all gives Count.
    /// </summary>
    private static int FindIndexForListItem(ListItem item, IList<ListItem> items)
    {
        for (int i = 0; i < items.Count; ++i)
        {
            if (item.SortKey.CompareTo(items[i].SortKey) > 0)
            {
                return i;
            }
        }
        return items.Count;
    }

    /// <summary>
    /// Dispatches on the event type. Any other type throws ArgumentException, which leaves
    /// DownloadAndUpdateList at that point.
    /// </summary>
    private async Task<ListItem> CreateItem(SiteHubFeedEvent e)
    {
        switch (e.Type)
        {
            case SiteHubFeedEventType.SinglePunch:
                return await CreateItemForSinglePunch(e);
            case SiteHubFeedEventType.CrewPunch:
                return await CreateItemForCrewPunch(e);
            case SiteHubFeedEventType.FieldNoteCreate:
                return await CreateItemForFieldNoteCreate(e);
            case SiteHubFeedEventType.ExpenseCreate:
                return await CreateItemForExpenseCreate(e);
            case SiteHubFeedEventType.JobClockCollect:
                return await CreateItemForJobClockCollect(e);
            default:
                throw new ArgumentException($"Unrecognized event type: '{e.Type}'");
        }
    }

    /// <summary>
    /// Custom1 and Custom2 must hold GUID text, because Guid.Parse throws on anything else.
    /// </summary>
    private async Task<ListItem> CreateItemForSinglePunch(SiteHubFeedEvent feedEvent)
    {
        string time = _localizationService.DurationSinceTime(feedEvent.Created);

        // Custom1 = employee ID.
        (string employeeInitials, string employeeName) = await LookupEmployeeNameAndInitials(Guid.Parse(feedEvent.Custom1!)!);

        // Custom2 = cost code ID.
        Guid custom2 = Guid.Parse(feedEvent.Custom2!);

        // ClockOutId gives a red row and MealBreakId an orange one. Any other cost code counts as
        // a clock-in and is shown in green.
        if (custom2 == ClockOutId)
        {
            return new ListItem
            {
                Id = feedEvent.Id,
                SortKey = feedEvent.Created.ToString("s"),
                Title = L("{0} clocked out", employeeName),
                Initials = employeeInitials,
                ColorClass = "icon-margin-right list-avatar-red",
                Time = time
            };
        }
        else if (custom2 == MealBreakId)
        {
            return new ListItem
            {
                Id = feedEvent.Id,
                SortKey = feedEvent.Created.ToString("s"),
                Title = L("{0} started meal break", employeeName),
                Initials = employeeInitials,
                ColorClass = "icon-margin-right list-avatar-orange",
                Time = time
            };
        }
        else
        {
            string title;
            CostCodeDetail? costCode = _nativeDataService.FetchCostCode((Guid)custom2!);
            // A cost code that is not found, or whose description is "In", gives the plain
            // "clocked in" title. Any other code is named.
            if (costCode is not null && costCode.Description != "In")
            {
                title = L("{0} clocked in for {1}", employeeName, costCode.Description!);
            }
            else
            {
                title = L("{0} clocked in", employeeName);
            }
            return new ListItem
            {
                Id = feedEvent.Id,
                SortKey = feedEvent.Created.ToString("s"),
                Title = title,
                Initials = employeeInitials,
                ColorClass = "icon-margin-right list-avatar-green",
                Time = time
            };
        }
    }

    /// <summary>
    /// Fields: Custom1 is the employee, optional Custom2 the group, Custom3 the group number and
    /// Custom4 the cost code. Custom1 and Custom4 must parse as GUIDs.
    /// </summary>
    private async Task<ListItem> CreateItemForCrewPunch(SiteHubFeedEvent feedEvent)
    {
        string time = _localizationService.DurationSinceTime(feedEvent.Created);

        // Custom1 = employee ID.
        (string employeeInitials, string employeeName) = await LookupEmployeeNameAndInitials(Guid.Parse(feedEvent.Custom1!)!);

        string? groupName = null;
        if (feedEvent.Custom2 is not null)
        {
            // Custom2 = group ID.
            Group? group = _nativeDataService.FetchGroup(Guid.Parse(feedEvent.Custom2));
            if (group is not null)
            {
                groupName = group.GroupName;
            }
        }

        // Custom3 = group number.
        string? groupNumber = feedEvent.Custom3;

        // Custom4 = cost code ID.
        Guid custom4 = Guid.Parse(feedEvent.Custom4!);

        string? title = null;
        if (custom4 == ClockOutId)
        {
            // The wording avoids saying "crew" twice. For example, group "North Crew" with number
            // "7" gives "North Crew (7) clocked out by ...", while group "Paving" gives "Paving
            // crew (7) clocked out by ...". ToLower makes the check case-insensitive. Without a
            // found group the generic text is used.
            if (groupName is null)
            {
                title = L("{0} clocked out a crew", employeeName);
            }
            else if (groupName.ToLower().Contains("crew"))
            {
                title = L("{0} ({1}) clocked out by {2}", groupName, groupNumber!, employeeName);
            }
            else
            {
                title = L("{0} crew ({1}) clocked out by {2}", groupName, groupNumber!, employeeName);
            }

            return new ListItem
            {
                Id = feedEvent.Id,
                SortKey = feedEvent.Created.ToString("s"),
                Title = title,
                Initials = employeeInitials,
                ColorClass = "icon-margin-right list-avatar-red",
                Time = time
            };
        }
        else
        {
            if (groupName is null)
            {
                title = L("{0} clocked in a crew", employeeName);
            }
            else if (groupName.ToLower().Contains("crew"))
            {
                title = L("{0} ({1}) clocked in by {2}", groupName, groupNumber!, employeeName);
            }
            else
            {
                title = L("{0} crew ({1}) clocked in by {2}", groupName, groupNumber!, employeeName);
            }

            // Appends the cost code to the clock-in title, for example "... clocked in by ... for
            // <description>". Codes that are not found or are described as "In" add nothing.
            CostCodeDetail? costCode = _nativeDataService.FetchCostCode(custom4);
            if (costCode is not null && costCode.Description != "In")
            {
                title = L("{0} for {1}", title, costCode.Description!);
            }

            return new ListItem
            {
                Id = feedEvent.Id,
                SortKey = feedEvent.Created.ToString("s"),
                Title = title,
                Initials = employeeInitials,
                ColorClass = "icon-margin-right list-avatar-green",
                Time = time
            };
        }
    }

    /// <summary>
    /// Custom2 is the note text shown after the name. Custom3, when present, is a base64 PNG
    /// thumbnail turned into a data URI. Only items with a thumbnail get an Action that opens the
    /// viewer.
    /// </summary>
    private async Task<ListItem> CreateItemForFieldNoteCreate(SiteHubFeedEvent feedEvent)
    {
        string time = _localizationService.DurationSinceTime(feedEvent.Created);

        // Custom1 = employee ID.
        (string employeeInitials, string employeeName) = await LookupEmployeeNameAndInitials(Guid.Parse(feedEvent.Custom1!)!);

        return new ListItem
        {
            Id = feedEvent.Id,
            SortKey = feedEvent.Created.ToString("s"),
            Title = $"{employeeName}: {feedEvent.Custom2!}", // Custom2 = note text.
            Initials = employeeInitials,
            ColorClass = "icon-margin-right list-avatar-primary",
            Time = time,
            Image = feedEvent.Custom3 is null ? null : $"data:image/png;base64, {feedEvent.Custom3}", // Custom3 = thumbnail
            Action = feedEvent.Custom3 is null ? _ => { } : item => HandleFieldNoteImage(item),
        };
    }

    /// <summary>
    /// Custom1 must parse as a GUID. Custom2 is shown as the row's right text, and Custom3
    /// identifies the form item.
    /// </summary>
    private async Task<ListItem> CreateItemForExpenseCreate(SiteHubFeedEvent feedEvent)
    {
        string time = _localizationService.DurationSinceTime(feedEvent.Created);

        // Custom1 = employee ID.
        (string employeeInitials, string employeeName) = await LookupEmployeeNameAndInitials(Guid.Parse(feedEvent.Custom1!));

        string title = L("{0} reported an expense", employeeName);

        // Custom3 = form data configuration item ID.
        string? department = _nativeDataService.FetchValueForDataTypeItem(Guid.Parse(feedEvent.Custom3!), Guid.Parse("8B0D2A3E-8369-4783-A69A-67FDD07468FA"));
        if (department is not null)
        {
            title = L("{0} for {1}", title, department.ToLower());
        }

        return new ListItem
        {
            Id = feedEvent.Id,
            SortKey = feedEvent.Created.ToString("s"),
            Title = title,
            Initials = employeeInitials,
            ColorClass = "icon-margin-right list-avatar-primary",
            Time = time,
            RightText = feedEvent.Custom2
        };
    }

    private async Task<ListItem> CreateItemForJobClockCollect(SiteHubFeedEvent feedEvent)
    {
        string time = _localizationService.DurationSinceTime(feedEvent.Created);

        // Custom1 = employee ID.
        (string employeeInitials, string employeeName) = await LookupEmployeeNameAndInitials(Guid.Parse(feedEvent.Custom1!)!);

        // Compared as text: "1" gives "a record", "5" gives "5 records", and "01" would give "01
        // records".
        string countText = feedEvent.Custom2! == "1" ? L("a record") : L("{0} records", feedEvent.Custom2!);

        return new ListItem
        {
            Id = feedEvent.Id,
            SortKey = feedEvent.Created.ToString("s"),
            Title = L("{0} collected {1}", employeeName, countText),
            Initials = employeeInitials,
            ColorClass = "icon-margin-right list-avatar-primary",
            Time = time
        };
    }

    /// <summary>
    /// Falls back to "An employee" and "AN" when no employee is found. Otherwise the name joins
    /// first name, optional middle name, last name and optional suffix with single spaces, skipping
    /// blank parts. Initials are the first characters of FirstName and LastName, so a FirstName
    /// "Xy" and LastName "Zw" give "XZ". Both names must be non-empty.
    /// </summary>
    private async Task<(string employeeInitials, string employeeName)> LookupEmployeeNameAndInitials(Guid employeeId)
    {
        string employeeName = L("An employee");
        string employeeInitials = L("AN");

        EmployeeDetail? employee = await _nativeDataService.FetchEmployeeAsync(employeeId);
        if (employee is not null)
        {
            employeeName = employee.FirstName;
            if (!StringFormatting.IsNullOrWhiteSpace(employee.MiddleName))
            {
                employeeName += $" {employee.MiddleName}";
            }
            employeeName += $" {employee.LastName}";
            if (!StringFormatting.IsNullOrWhiteSpace(employee.Suffix))
            {
                employeeName += $" {employee.Suffix}";
            }
            employeeInitials = $"{employee.FirstName!.ToCharArray()[0]}{employee.LastName!.ToCharArray()[0]}";
        }

        return (employeeInitials, employeeName);
    }

    private async Task HandleMoreButton()
    {
        _analyticsService.Tap(AnalyticsService.Feature.SitehubList, AnalyticsService.Property.More);

        // The first tap raises the request from 10 to 20. The re-download keeps existing rows and
        // inserts only the events not already shown.
        _requestedEventCount += _defaultRequestedEventCount;
        await DownloadAndUpdateList();
    }

    /// <summary>
    /// Reached from a row click. The row's EventCallback is bound to this, so the component
    /// re-renders and the window opens with this image.
    /// </summary>
    private void HandleFieldNoteImage(ListItem item)
    {
        _imageViewerImage = item.Image;
        _isImageViewerWindowVisible = true;
    }

    /// <summary>
    /// Localizes the text and fills its placeholders, as in "{0} clocked in" with the employee
    /// name.
    /// </summary>
    private string L(string s, params object[] args) => _localizationService.Localize(s, args);

    /// <summary>
    /// One feed row. SortKey orders the list, Time is the elapsed-time text fixed when the row is
    /// created, and Action runs when the row is clicked.
    /// </summary>
    private class ListItem
    {
        public Guid Id { get; set; }
        public string SortKey { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string Initials { get; set; } = string.Empty;
        public string ColorClass { get; set; } = string.Empty;
        public string Time { get; set; } = string.Empty;
        public string? Image { get; set; } = null;
        public string? RightText { get; set; } = null;
        public Action<ListItem> Action { get; set; } = _ => { }; // nop
    }
}
