/*
 * Shows a five-week window of work schedules for one or more chosen employees, one week at a time,
 * with a card per employee listing that week's shifts and time-off events by day. After the first
 * render the component loads the saved employee selection, then downloads every schedule for the
 * whole window in one request. Recurring events are expanded into single occurrences, and
 * UpdateCards turns the stored schedules into the view models that BuildRenderTree draws. Moving
 * between weeks only filters data already held in memory. The update button and a new employee
 * selection start a fresh download. A details window and a clock-in action hang off each event
 * card.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Blazor.UI.Pages.EmployeePicker;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Schedules;
using Fabric.Services.Data.TimeOff;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.Schedules
{
    /// <summary>
    /// Rendered for the "/schedules" route; the markup is built by hand in BuildRenderTree rather
    /// than from a template.
    /// </summary>
    [Route("/schedules")]
    public class Schedules : ComponentBase
    {
        // MARK: - Injected Services

        [Inject] ISessionService SessionService { get; set; }
        [Inject] ITimeOffRemoteDataProvider _timeOffDataProvider { get; set; }
        [Inject] IDeviceInfoService _deviceInfoService { get; set; }
        [Inject] IAnalyticsService _analyticsService { get; set; }
        [Inject] INativeDataService _nativeDataService { get; set; }
        [Inject] IUserPermissionService _userPermissionService { get; set; }
        [Inject] IConnectivityService _connectivityService { get; set; }
        [Inject] IAppPrefsService _appPrefsService { get; set; }
        [Inject] ISchedulesDataProvider _schedulesDataProvider { get; set; }
        [Inject] ILocalizationService _localizationService { get; set; }

        // MARK: - Cascading Properties

        [CascadingParameter] protected IBlazorHostAccess HostAccess { get; set; }
        /// <summary>
        /// Cascaded notification host, used to report any exception thrown while schedules are
        /// downloaded or turned into cards.
        /// </summary>
        [CascadingParameter] TelerikNotification NotificationService { get; set; }

        // MARK: - State Properties

        const string EmployeeIdsKey = "Schedules.EmployeeIdsKey";

        /// <summary>
        /// Taken from the current session in OnInitialized; it stores the employee selection under
        /// EmployeeIdsKey so the selection is kept between visits.
        /// </summary>
        IPersistentCache _persistentCache;

        /// <summary>
        /// Employees whose schedules are requested; filled after the first render from the cache,
        /// or with the signed-in employee, and replaced by each picker selection.
        /// </summary>
        List<Guid> _selectedEmployeeIds;
        /// <summary>
        /// Downloaded schedules; after UpdateCards runs, their recurring events have been replaced
        /// by single occurrences, which HandleDetailsButton searches by Id and OccurrenceId.
        /// </summary>
        List<EmployeeSchedule> _schedules;

        /// <summary>
        /// Weeks away from today, kept between -1 and 3 by the enabled state of the previous and
        /// next buttons, so every reachable week lies inside AllWeeksStart..AllWeeksStop.
        /// </summary>
        int _currentWeekOffset;

        /// <summary>
        /// True while a download is running; it blocks a second download and drives the loader and
        /// the update button.
        /// </summary>
        bool _isLoading;
        bool _isDetailWindowVisible;

        /// <summary>
        /// The event currently passed to the details window; set just before the window is made
        /// visible.
        /// </summary>
        ScheduleEvent _detailScheduleEvent;

        // MARK: - Computed Properties

        DateTime CurrentWeekStart => DateTime.Today + _currentWeekOffset * TimeSpan.FromDays(7);
        /// <summary>
        /// The week runs from midnight of its first day to one second before the next week. With
        /// offset 2 it starts at today plus 14 days and ends at today plus 21 days minus one
        /// second.
        /// </summary>
        DateTime CurrentWeekStop => CurrentWeekStart.AddDays(7) - TimeSpan.FromSeconds(1);

        /// <summary>
        /// One week before today, matching offset -1; the download request and recurrence expansion
        /// both use this as the range start.
        /// </summary>
        DateTime AllWeeksStart => DateTime.Today - TimeSpan.FromDays(7);
        /// <summary>
        /// Four weeks after today minus one second, the end of the week at offset 3, so offsets -1
        /// through 3 cover exactly this range.
        /// </summary>
        DateTime AllWeeksStop => DateTime.Today + TimeSpan.FromDays(28) - TimeSpan.FromSeconds(1);

        // MARK: - Header and Cards State

        HeaderModel _header = new HeaderModel();
        /// <summary>
        /// Card view models last built by UpdateCards; BuildRenderTree renders one card per entry.
        /// </summary>
        List<ScheduleItem> _scheduleItems = new List<ScheduleItem>();

        // MARK: - Initialization

        public Schedules()
        {
            // Both lists start empty, so the first render before data arrives shows no cards.
            _selectedEmployeeIds = new List<Guid>();
            _schedules = new List<EmployeeSchedule>();
        }

        protected override void OnInitialized()
        {
            // The null-conditional read leaves the cache null when there is no current session.
            _persistentCache = SessionService.CurrentSession?.PersistentCache;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            if (firstRender)
            {
                // Done only on the first render, so the page view is logged once per component
                // instance.
                _analyticsService.Show(AnalyticsService.Feature.Schedules, _connectivityService.HasConnectivity);
                var empGuids = _persistentCache.GetGuids(EmployeeIdsKey);
                // When nothing is cached for the key, the signed-in employee is the default
                // selection.
                empGuids ??= new List<Guid>() { _appPrefsService.EmployeeGuid };
                _selectedEmployeeIds.AddRange(empGuids);
                UpdateHeaderModel();
                // The download only starts after the first render, so the page first appears with
                // its header and no cards.
                await DownloadSchedulesAndUpdateCards();
            }
        }

        // MARK: - Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers in this method are fixed per source position so Blazor can diff
            // renders; each nested fragment and region starts its own numbering.
            builder.OpenComponent<NavigationBar>(0);
            builder.AddComponentParameter(1, "Title", L("Schedules"));
            builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Close);
            // Closing asks the host to dismiss the whole page; nothing happens if no host is
            // cascaded.
            builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, () => { HostAccess?.Dismiss(); }));
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "date-range-wrapper");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "date-range-container");

            builder.OpenElement(8, "div");
            // The region gives RenderIconButton its own sequence-number space, so its numbers 0 to
            // 8 do not clash with the numbers used here.
            builder.OpenRegion(9);
            RenderIconButton(builder, _header.IsPreviousButtonEnabled, EventCallback.Factory.Create<MouseEventArgs>(this, HandlePreviousButton), SvgIcon.ChevronLeft);
            builder.CloseRegion();
            builder.AddMarkupContent(10, " ");
            // Text such as a localized "Mar 3 – Mar 9" range set by UpdateHeaderModel.
            builder.AddContent(11, _header.WeekDescription);
            builder.AddMarkupContent(12, " ");
            builder.OpenRegion(13);
            RenderIconButton(builder, _header.IsNextButtonEnabled, EventCallback.Factory.Create<MouseEventArgs>(this, HandleNextButton), SvgIcon.ChevronRight);
            builder.CloseRegion();
            builder.CloseElement();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "header-right-actions");
            builder.OpenComponent<TelerikLoader>(16);
            // The loader shows while a download runs, because UpdateHeaderModel copies _isLoading
            // into this flag.
            builder.AddComponentParameter(17, "Visible", _header.IsLoaderVisible);
            builder.AddComponentParameter(18, "Size", "md");
            builder.AddComponentParameter(19, "ThemeColor", "primary");
            builder.AddComponentParameter(20, "Type", LoaderType.Pulsing);
            builder.CloseComponent();
            builder.OpenComponent<EmployeePickerButton>(21);
            // The picker gets the current list so it can show the present selection; its callback
            // replaces the list and starts a new download.
            builder.AddComponentParameter(22, "PreviouslySelectedEmployees", _selectedEmployeeIds);
            builder.AddComponentParameter(23, "SelectedEmployeeCallback", EventCallback.Factory.Create<List<Guid>>(this, HandleEmployeeSelected));
            builder.CloseComponent();
            builder.OpenRegion(24);
            RenderIconButton(builder, _header.IsUpdateButtonEnabled, EventCallback.Factory.Create<MouseEventArgs>(this, HandleUpdateButton), SvgIcon.ArrowRotateCcw);
            builder.CloseRegion();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "k-card-list item-wrapper");
            // One TelerikCard per employee; each card's content is built by RenderScheduleCard.
            foreach (var schedule in _scheduleItems)
            {
                builder.OpenComponent<TelerikCard>(27);
                builder.AddAttribute(28, "ChildContent", RenderScheduleCard(schedule));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenComponent<TelerikWindow>(29);
            builder.AddComponentParameter(30, "Class", "no-padding-window standard-background-color");
            builder.AddComponentParameter(31, "Modal", true);
            builder.AddComponentParameter(32, "Width", "60%");
            builder.AddComponentParameter(33, "Height", "80%");
            // Tablets get a normal-sized 60% by 80% window, while other devices show it maximized.
            builder.AddComponentParameter(34, "State", _deviceInfoService.IsTablet ? WindowState.Default : WindowState.Maximized);
            builder.AddComponentParameter(35, "Visible", _isDetailWindowVisible);
            // Writes the window's own visibility changes back into the field, so closing it from
            // the title bar is remembered across renders.
            builder.AddComponentParameter(36, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => _isDetailWindowVisible = value));
            builder.AddAttribute(37, "WindowActions", (RenderFragment)RenderDetailWindowActions);
            builder.AddAttribute(38, "WindowContent", (RenderFragment)RenderDetailWindowContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Draws a link-style icon button; callers wrap each call in a region because this method
        /// reuses the sequence numbers 0 to 8.
        /// </summary>
        void RenderIconButton(RenderTreeBuilder builder, bool enabled, EventCallback<MouseEventArgs> onClick, ISvgIcon icon)
        {
            builder.OpenComponent<TelerikButton>(0);
            builder.AddComponentParameter(1, "Enabled", enabled);
            builder.AddComponentParameter(2, "Class", "zero-border-width");
            builder.AddComponentParameter(3, "FillMode", "link");
            builder.AddComponentParameter(4, "onclick", onClick);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<TelerikSvgIcon>(6);
                content.AddComponentParameter(7, "Icon", icon);
                content.AddComponentParameter(8, "Size", "lg");
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The header shows the employee's initials in a text avatar next to the name, the body
        /// shows the week's days, and the footer shows when the data was current.
        /// </summary>
        RenderFragment RenderScheduleCard(ScheduleItem schedule) => builder =>
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<TelerikAvatar>(2);
                header.AddComponentParameter(3, "Type", AvatarType.Text);
                header.AddComponentParameter(4, "ThemeColor", "primary");
                header.AddAttribute(5, "ChildContent", (RenderFragment)(avatar => avatar.AddContent(6, schedule.Initials)));
                header.CloseComponent();
                header.AddMarkupContent(7, " ");
                header.AddContent(8, schedule.Name);
            }));
            builder.CloseComponent();

            builder.OpenComponent<CardBody>(9);
            builder.AddComponentParameter(10, "Class", "no-padding");
            builder.AddAttribute(11, "ChildContent", RenderScheduleDays(schedule));
            builder.CloseComponent();

            builder.OpenComponent<CardFooter>(12);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(footer =>
            {
                footer.OpenElement(14, "span");
                footer.AddAttribute(15, "class", "lastRefresh");
                footer.AddContent(16, schedule.LastRefresh);
                footer.CloseElement();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Days with events appear as an expandable panel bar; a week with no matching events shows
        /// a localized "No schedule to display" message instead.
        /// </summary>
        RenderFragment RenderScheduleDays(ScheduleItem schedule) => builder =>
        {
            if (schedule.Days.Count > 0)
            {
                builder.OpenComponent<TelerikPanelBar>(0);
                builder.AddComponentParameter(1, "Class", "no-selection-panelbar");
                // Expanding a day only records an analytics tap; the content itself is already
                // bound.
                builder.AddComponentParameter(2, "OnExpand", EventCallback.Factory.Create<PanelBarExpandEventArgs>(this, HandleDayExpanded));
                builder.AddComponentParameter(3, "Data", (IEnumerable<object>)schedule.Days);
                builder.AddAttribute(4, "PanelBarBindings", (RenderFragment)(bindings =>
                {
                    bindings.OpenComponent<PanelBarBinding>(5);
                    // Panel bar items arrive as object, so each template casts back to DayItem
                    // before rendering.
                    bindings.AddAttribute(6, "HeaderTemplate", (RenderFragment<object>)(context => RenderDayHeader(context as DayItem)));
                    bindings.CloseComponent();
                    bindings.OpenComponent<PanelBarBinding>(7);
                    bindings.AddComponentParameter(8, "ItemsField", "Items");
                    bindings.AddAttribute(9, "ContentTemplate", (RenderFragment<object>)(context => RenderDayEvents(context as DayItem)));
                    bindings.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "no-schedule");
                builder.AddContent(12, L("No schedule to display"));
                builder.CloseElement();
            }
        };

        RenderFragment RenderDayHeader(DayItem day) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "title-wrapper");
            builder.OpenElement(2, "div");
            builder.AddContent(3, day.Title);
            builder.CloseElement();
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "normal-font-weight");
            // EventCount is already text such as "1 Shift" or "3 Events", built in UpdateCards.
            builder.AddContent(6, day.EventCount);
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Each event becomes its own card; scheduler shifts and other events get different CSS
        /// classes so their colours differ.
        /// </summary>
        RenderFragment RenderDayEvents(DayItem day) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "day-wrapper");
            foreach (var eventItem in day.Events)
            {
                builder.OpenComponent<TelerikCard>(2);
                // Shifts use the colored card style, other events a fixed color.
                builder.AddComponentParameter(3, "Class", eventItem.IsSchedulerEvent ? "card-list-colored" : "card-list-fixed-color");
                builder.AddAttribute(4, "ChildContent", RenderEventCard(eventItem));
                builder.CloseComponent();
            }
            builder.CloseElement();
        };

        RenderFragment RenderEventCard(EventItem eventItem) => builder =>
        {
            builder.OpenComponent<CardBody>(0);
            builder.AddComponentParameter(1, "Class", "standard-padding");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(body =>
            {
                body.OpenElement(3, "div");
                body.AddAttribute(4, "class", "event-card-layout");

                body.OpenElement(5, "div");
                body.OpenElement(6, "div");
                body.AddContent(7, eventItem.Title);
                body.CloseElement();
                body.OpenElement(8, "div");
                body.AddContent(9, eventItem.Time);
                body.CloseElement();
                // Shifts show cost code and location, while non-scheduler events show their
                // localized status and duration instead.
                if (eventItem.IsSchedulerEvent)
                {
                    body.OpenElement(10, "div");
                    body.AddContent(11, eventItem.CostCodeName);
                    body.CloseElement();
                    body.OpenElement(12, "div");
                    body.AddContent(13, eventItem.LocationName);
                    body.CloseElement();
                }
                else
                {
                    body.OpenElement(14, "div");
                    body.AddContent(15, eventItem.Status);
                    body.CloseElement();
                    body.OpenElement(16, "div");
                    body.AddContent(17, eventItem.Duration);
                    body.CloseElement();
                }
                body.CloseElement();

                body.OpenElement(18, "div");
                body.AddAttribute(19, "class", "task-attach-wrapper");
                body.OpenElement(20, "div");
                // Task and attachment counters appear only when their counts are above zero, so an
                // event with neither keeps an empty wrapper.
                if (eventItem.TaskCount > 0)
                {
                    body.OpenElement(21, "div");
                    body.AddAttribute(22, "class", "taskwrapper");
                    body.OpenComponent<TelerikSvgIcon>(23);
                    body.AddComponentParameter(24, "Icon", SvgIcon.CheckboxChecked);
                    body.AddComponentParameter(25, "Size", "sm");
                    body.CloseComponent();
                    body.AddMarkupContent(26, " ");
                    body.AddContent(27, eventItem.TaskCount);
                    body.CloseElement();
                }
                if (eventItem.AttachmentCount > 0)
                {
                    body.OpenElement(28, "div");
                    body.AddAttribute(29, "class", "taskwrapper attachCount");
                    body.OpenComponent<TelerikSvgIcon>(30);
                    body.AddComponentParameter(31, "Icon", SvgIcon.Paperclip);
                    body.AddComponentParameter(32, "Size", "sm");
                    body.CloseComponent();
                    body.AddMarkupContent(33, " ");
                    body.AddContent(34, eventItem.AttachmentCount);
                    body.CloseElement();
                }
                body.CloseElement();
                body.CloseElement();

                body.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<CardActions>(35);
            builder.AddComponentParameter(36, "Layout", CardActionsLayout.Center);
            builder.AddAttribute(37, "ChildContent", (RenderFragment)(actions =>
            {
                actions.OpenComponent<TelerikButton>(38);
                actions.AddComponentParameter(39, "FillMode", "flat");
                actions.AddComponentParameter(40, "ThemeColor", "primary");
                // The lambda captures this card's eventItem, so each Details button opens its own
                // event.
                actions.AddComponentParameter(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleDetailsButton(eventItem)));
                actions.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, L("Details"))));
                actions.CloseComponent();
                // Visibility was worked out once in UpdateCards; see IsClockInButtonVisible there.
                if (eventItem.IsClockInButtonVisible)
                {
                    actions.OpenComponent<TelerikButton>(44);
                    actions.AddComponentParameter(45, "ThemeColor", "primary");
                    actions.AddComponentParameter(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleClockInButton(eventItem)));
                    actions.AddAttribute(47, "ChildContent", (RenderFragment)(text => text.AddContent(48, L("Clock in"))));
                    actions.CloseComponent();
                }
            }));
            builder.CloseComponent();
        };

        void RenderDetailWindowActions(RenderTreeBuilder builder)
        {
            // Only tablets get a Maximize action, since on other devices the window already opens
            // maximized.
            if (_deviceInfoService.IsTablet)
            {
                builder.OpenComponent<WindowAction>(0);
                builder.AddComponentParameter(1, "Name", "Maximize");
                builder.CloseComponent();
            }
        }

        void RenderDetailWindowContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SchedulesDetail>(0);
            builder.AddComponentParameter(1, "Event", _detailScheduleEvent);
            // The detail component can close the window itself by clearing the visibility flag.
            builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, () => { _isDetailWindowVisible = false; }));
            builder.CloseComponent();
        }

        void UpdateHeaderModel()
        {
            var cultureInfo = _localizationService.GetCultureForUser();
            // Week bounds are shown in the user's culture as month and day, joined by a localized
            // "{0} – {1}" pattern.
            _header.WeekDescription = L("{0} – {1}", CurrentWeekStart.ToString("MMM d", cultureInfo), CurrentWeekStop.ToString("MMM d", cultureInfo));
            // Offset -1 is the first reachable week and 3 the last, matching the downloaded range
            // of one week back to four weeks ahead.
            _header.IsPreviousButtonEnabled = _currentWeekOffset != -1;
            _header.IsNextButtonEnabled = _currentWeekOffset != 3;
            _header.IsLoaderVisible = _isLoading;
            // While loading, the update and picker flags are turned off and the loader is shown,
            // and they flip back when loading ends.
            _header.IsUpdateButtonEnabled = !_isLoading;
            _header.IsEmployeePickerButtonEnabled = !_isLoading;
        }

        /// <summary>
        /// Downloads schedules for the whole five-week range, stores them and rebuilds the cards,
        /// showing the loader meanwhile. A call made while another is running returns at once, so
        /// repeated taps do not start overlapping requests.
        /// </summary>
        async Task DownloadSchedulesAndUpdateCards()
        {
            if (_isLoading)
                return;

            _isLoading = true;
            UpdateHeaderModel();
            // The render is forced before the await so the loader appears while the request is
            // running.
            StateHasChanged();

            try
            {
                // The request always covers AllWeeksStart to AllWeeksStop, so week navigation
                // afterwards needs no further network call.
                var response = await _schedulesDataProvider.Request(_selectedEmployeeIds, AllWeeksStart, AllWeeksStop);
                var schedules = response.ToList();
                SaveAndUpdateCards(schedules);
            }
            catch (Exception e)
            {
                // Any failure in the request or in building the cards is shown as a notification;
                // the previous cards stay in place.
                NotificationService.ShowException(e, _connectivityService, _localizationService);
            }

            // Because the catch takes every exception, the loading flag is always cleared and the
            // header restored after an attempt.
            _isLoading = false;
            UpdateHeaderModel();
            StateHasChanged();
        }

        /// <summary>
        /// Replaces the stored schedules with a materialized copy of the response and rebuilds the
        /// cards from it.
        /// </summary>
        void SaveAndUpdateCards(IEnumerable<EmployeeSchedule> employeeSchedules)
        {
            _schedules = employeeSchedules.ToList();
            UpdateCards();
        }

        /// <summary>
        /// Rebuilds all card view models for the current week from _schedules. It is called after a
        /// download and on each week change, so it must not need network access.
        /// </summary>
        void UpdateCards()
        {
            var scheduleItems = new List<ScheduleItem>();
            var culture = _localizationService.GetCultureForUser();

            // Expansion nulls each occurrence's RecurrenceRule, so when later week changes run
            // this again, the events already expanded pass through unchanged.
            foreach (var schedule in _schedules)
                schedule.ScheduleEvents = ExpandRecurrences(schedule.ScheduleEvents);

            var allEmployees = _nativeDataService.FetchEmployeesInViewset();
            foreach (var schedule in _schedules)
            {
                // First throws if a schedule's employee is missing from the viewset; inside a
                // download the catch turns that into a notification.
                var employee = allEmployees.First(e => e.EmployeeId == schedule.EmployeeId);
                var employeeName = employee.FormatName(_appPrefsService);
                // Initials come from the first character of the first and last name, so both names
                // must be non-empty or the array index throws.
                var initials = $"{employee.EmployeeFirstName.ToCharArray()[0]}{employee.EmployeeLastName.ToCharArray()[0]}";
                var scheduleEvents = schedule.ScheduleEvents;
                // Events are sorted by start, kept only when they start strictly after the week
                // start and stop by the week end, then grouped by start date. An event that starts
                // on one day and ends on the next is listed under its start day.
                var days = scheduleEvents.OrderBy(e => e.Start).Where(e => e.Start > CurrentWeekStart && e.Stop <= CurrentWeekStop).GroupBy(i => i.Start.Date).ToList();
                scheduleItems.Add(new ScheduleItem
                {
                    Name = employeeName,
                    Initials = initials,
                    LastRefresh = L("Current as of: {0}", _localizationService.PreciseTimeWithDate(schedule.LastRefresh)),
                    Days = days.Select(day =>
                    {
                        // A day holding any non-scheduler event is counted in events, otherwise in
                        // shifts; for example two shifts give "2 Shifts" and a single time-off
                        // entry gives "1 Event".
                        var title = day.Any(x => !x.IsSchedulerEvent) ? "Event" : "Shift";
                        var titles = day.Any(x => !x.IsSchedulerEvent) ? "Events" : "Shifts";
                        // Each event's Id and OccurrenceId are copied so HandleDetailsButton can
                        // find the source event again.
                        return new DayItem
                        {
                            Title = day.Key.ToString("ddd MMM d", culture),
                            EventCount = day.Count() == 1 ? "1 " + title : $"{day.Count()} {titles}",
                            Events = day.Select(e => new EventItem
                            {
                                Id = e.Id,
                                OccurrenceId = e.OccurrenceId,
                                Title = e.TitleForLanguage(_appPrefsService.EmployeeLanguage),
                                Time = e.Start.ToString("t", culture) + " - " + e.Stop.ToString("t", culture),
                                LocationName = e.LocationAndCostCode == null ? L("Multiple Locations") : e.LocationAndCostCode.LocationName,
                                CostCodeName = e.LocationAndCostCode == null ? L("Multiple Cost Codes") : e.LocationAndCostCode.CostCodeName,
                                ClockInEmployeeId = e.EmployeeId,
                                ClockInEmployeeName = employeeName,
                                ClockInLocationId = e.LocationAndCostCode?.LocationId,
                                ClockInCostCodeId = e.LocationAndCostCode?.CostCodeId,
                                BelongsToUser = e.EmployeeId == _appPrefsService.EmployeeGuid,
                                TaskCount = e.Tasks.Count,
                                AttachmentCount = e.Attachments.Count,
                                IsSchedulerEvent = e.IsSchedulerEvent,
                                Duration = e.Duration,
                                Status = e.Status.LocalizeTimeOffStatusText(_localizationService),
                                IsClockInButtonVisible = employee.EntryMethod == EntryMethods.Timeclock && _userPermissionService.CanClockInToSchedules
                                                         && e.Start > DateTime.Today && e.LocationAndCostCode != null
                                                         && (e.EmployeeId == _appPrefsService.EmployeeGuid || (e.EmployeeId != _appPrefsService.EmployeeGuid && _userPermissionService.CanClockForOthers))
                            }).ToList()
                        };
                    }).ToList()
                });
            }

            // The list is swapped in whole after it is fully built, so a render never sees a
            // half-built set of cards.
            _scheduleItems = scheduleItems;
            StateHasChanged();
        }

        /// <summary>
        /// Turns each recurring event into one concrete event per occurrence inside
        /// AllWeeksStart..AllWeeksStop, using the Telerik recurrence engine and the event's
        /// exclusion dates. Events without a rule are passed through unchanged.
        /// </summary>
        List<ScheduleEvent> ExpandRecurrences(IEnumerable<ScheduleEvent> scheduleEvents)
        {
            var result = new List<ScheduleEvent>();

            foreach (var scheduleEvent in scheduleEvents)
            {
                if (scheduleEvent.RecurrenceRule == null)
                {
                    result.Add(scheduleEvent);
                    continue;
                }

                // The stored rule text is first rewritten by FormatRecurrenceStringForDotNet into
                // a form the Telerik parser accepts.
                var rule = Telerik.Recurrence.RecurrenceRule.Parse(FormatRecurrenceStringForDotNet(scheduleEvent.RecurrenceRule));
                var recurrenceOptions = new Telerik.Recurrence.RecurrenceOptions()
                {
                    RecurrenceRule = rule,
                    StartDate = scheduleEvent.Start,
                    Duration = scheduleEvent.Stop - scheduleEvent.Start,
                    ExceptionDates = scheduleEvent.RecurrenceExclusions,
                    RangeStart = AllWeeksStart,
                    RangeEnd = AllWeeksStop
                };

                var occurrences = rule.ExpandRecurrence(recurrenceOptions);

                // Occurrences of one event share its Id and get OccurrenceIds 0, 1, 2 and so on in
                // expansion order; together the two form the lookup key in HandleDetailsButton.
                var idx = 0;
                foreach (var occurrence in occurrences)
                {
                    var expandedEvent = scheduleEvent.Clone();
                    expandedEvent.OccurrenceId = (long?) idx++;
                    expandedEvent.Start = occurrence.Start;
                    expandedEvent.Stop = occurrence.End;
                    // Clearing the rule and exclusions marks the copy as a single event, so a
                    // later expansion pass keeps it as it is.
                    expandedEvent.RecurrenceRule = null;
                    expandedEvent.RecurrenceExclusions = new List<DateTime>();
                    result.Add(expandedEvent);
                }
            }

            return result;
        }

        // MARK: - Button Event Handlers

        void HandlePreviousButton()
        {
            // Only the week filter changes; the stored schedules are reused without downloading
            // again.
            _currentWeekOffset--;
            UpdateHeaderModel();
            UpdateCards();
        }

        void HandleNextButton()
        {
            _currentWeekOffset++;
            UpdateHeaderModel();
            UpdateCards();
        }

        async Task HandleUpdateButton()
        {
            // Logged as an update tap, including when it is reached through
            // HandleEmployeeSelected.
            _analyticsService.Tap(AnalyticsService.Feature.Schedules, AnalyticsService.Property.UpdateSchedule);
            await DownloadSchedulesAndUpdateCards();
        }

        void HandleDayExpanded()
        {
            _analyticsService.Tap(AnalyticsService.Feature.Schedules, AnalyticsService.Property.SelectDay);
        }

        async Task HandleEmployeeSelected(List<Guid> employees)
        {
            // An empty selection falls back to the signed-in employee, so the page always requests
            // at least one schedule.
            if (employees.Any())
            {
                _selectedEmployeeIds = employees;
                _persistentCache.Put(EmployeeIdsKey, employees);
                if (_selectedEmployeeIds.Count > 1)
                {
                    // Selecting more than one employee is recorded as a separate analytics value.
                    _analyticsService.Custom(AnalyticsService.Feature.Schedules, AnalyticsService.Property.EmployeesSelected, AnalyticsService.Value.MultipleEmployees);
                }
            }
            else
            {
                _selectedEmployeeIds = new List<Guid>() { _appPrefsService.EmployeeGuid };
                _persistentCache.Put(EmployeeIdsKey, _appPrefsService.EmployeeGuid);
            }

            // Every selection change triggers a download, even when the fall-back employee was
            // already shown.
            await HandleUpdateButton();
        }

        void HandleDetailsButton(EventItem e)
        {
            // Lookup the schedule event
            _detailScheduleEvent = _schedules.SelectMany(s => s.ScheduleEvents).First(s => s.Id == e.Id && s.OccurrenceId == e.OccurrenceId);

            // Show Detail Window
            _isDetailWindowVisible = true;
        }

        void HandleDetailWindowCloseButton()
        {
            _isDetailWindowVisible = false;
        }

        /// <summary>
        /// Opens the host's own clock-in flow for the signed-in employee, or the clock-for-others
        /// flow with the event's employee; nothing happens without a host.
        /// </summary>
        void HandleClockInButton(EventItem e)
        {
            if (e.BelongsToUser)
            {
                // The button only shows for events with a location and cost code, and these Value
                // reads depend on that.
                HostAccess?.PresentClockIn(
                    e.ClockInLocationId.Value,
                    e.LocationName,
                    e.ClockInCostCodeId.Value,
                    e.CostCodeName,
                    AnalyticsService.Feature.Schedules,
                    true);
                return;
            }

            HostAccess?.PresentClockFor(
                e.ClockInEmployeeId,
                e.ClockInEmployeeName,
                e.ClockInLocationId.Value,
                e.LocationName,
                e.ClockInCostCodeId.Value,
                e.CostCodeName,
                AnalyticsService.Feature.Schedules);
        }

        /// <summary>
        /// Rewrites a semicolon-separated recurrence rule part by part, keeping FREQ as it is,
        /// reformatting UNTIL and copying every other part with a leading semicolon. For example,
        /// "FREQ=DAILY;COUNT=5" comes back unchanged. Null or empty input returns null.
        /// </summary>
        static string FormatRecurrenceStringForDotNet(string recurrenceRuleString)
        {
            if (string.IsNullOrEmpty(recurrenceRuleString))
                return null;

            string result = null;

            foreach (string s in recurrenceRuleString.Split(';'))
            {
                var args = s.Split('=');

                // Keys are compared in upper case, while values are copied as given.
                var key = args[0].ToUpper();
                var val = args.Length > 1 ? args[1] : "";

                switch (key)
                {
                    case "FREQ":
                        // FREQ is appended with no separator, so the output is only well formed
                        // when FREQ is the first part of the input.
                        result += s;
                        break;
                    case "UNTIL":
                        // UNTIL is read in the compact yyyyMMddTHHmmssZ form and written back in
                        // UTC as an extended timestamp with hyphens, colons and milliseconds.
                        var dt = DateTime.ParseExact(val, @"yyyyMMddTHHmmssZ", CultureInfo.InvariantCulture).ToUniversalTime();
                        result += ";UNTIL=" + dt.ToString(@"yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'");
                        break;
                    default:
                        result += ";" + s;
                        break;
                }
            }

            return result;
        }

        // MARK: - Localization

        string L(string s, params object[] args) => _localizationService.Localize(s, args);

        // MARK: - Private Types

        class HeaderModel
        {
            /// <summary>
            /// Header state rebuilt by UpdateHeaderModel and read by BuildRenderTree.
            /// </summary>
            public string WeekDescription { get; set; }
            public bool IsPreviousButtonEnabled { get; set; }
            public bool IsNextButtonEnabled { get; set; }
            public bool IsUpdateButtonEnabled { get; set; }
            public bool IsEmployeePickerButtonEnabled { get; set; }
            public bool IsLoaderVisible { get; set; }
        }

        /// <summary>
        /// One employee card: display name, initials for the avatar, localized refresh text and the
        /// days of the current week.
        /// </summary>
        class ScheduleItem
        {
            public string Name { get; set; }
            public string Initials { get; set; }
            public string LastRefresh { get; set; }
            public List<DayItem> Days { get; set; } = new List<DayItem>();
        }

        /// <summary>
        /// One expandable day on a card, with a culture-formatted title and count text already
        /// built for display.
        /// </summary>
        class DayItem
        {
            public string Title { get; set; }
            public string EventCount { get; set; }
            public List<EventItem> Events { get; set; } = new List<EventItem>();
        }
        
        /// <summary>
        /// Display and action data for one event card, flattened in UpdateCards so rendering needs
        /// no further lookups.
        /// </summary>
        class EventItem
        {
            public long Id { get; set; }
            /// <summary>
            /// Null for events that were never recurring, and the expansion index for occurrences.
            /// </summary>
            public long? OccurrenceId { get; set; }
            public string Title { get; set; }
            public string Time { get; set; }
            public string CostCodeName { get; set; }
            public string LocationName { get; set; }
            public int TaskCount { get; set; }
            public int AttachmentCount { get; set; }
            public bool IsClockInButtonVisible { get; set; }
            public bool BelongsToUser { get; set; }
            public Guid ClockInEmployeeId { get; set; }
            public string ClockInEmployeeName { get; set; } = string.Empty;
            /// <summary>
            /// Nullable because an event may lack a location and cost code; clock-in is only
            /// offered when both are present.
            /// </summary>
            public Guid? ClockInLocationId { get; set; }
            public Guid? ClockInCostCodeId { get; set; }
            public string Status { get; set; }
            public string Duration { get; set; }
            /// <summary>
            /// True for scheduled shifts; false for other events such as time off, which show
            /// status and duration instead.
            /// </summary>
            public bool IsSchedulerEvent { get; set; }
        }

    }
}
