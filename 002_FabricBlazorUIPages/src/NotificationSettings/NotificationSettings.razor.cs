/*
 * Builds a notification-settings page whose state comes from a remote provider and whose switches
 * write each change back one at a time. On first load it records analytics, reads feature flags
 * and permissions, and then either downloads the settings or shows an offline card with a retry
 * button. The downloaded list sets each switch's value and, for the scheduler items, whether that
 * switch is shown at all. Toggling a switch sends that one setting to the remote provider, and the
 * local value is kept only if the call succeeds. A shared busy flag drives a loader window and
 * disables every switch while any call is in flight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.NotificationSettings;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.NotificationSettings;

[Route("/notificationsettings")]
public class NotificationSettings : ComponentBase
{
	[Inject] private IAppPrefsService _appPrefsService { get; set; }
	[Inject] private IUserPermissionService _userPermissionService { get; set; }
    [Inject] private IAnalyticsService _analyticsService { get; set; }
    [Inject] private INotificationSettingsRemoteDataProvider _remoteDataProvider { get; set; }
    [Inject] private IConnectivityService _connectivityService { get; set; }
    [Inject] private ILocalizationService _localizationService { get; set; }

    /// <summary>
    /// Supplied by the host; the navigation bar's close button calls Dismiss on it and does nothing
    /// if it is null.
    /// </summary>
    [CascadingParameter] public required IBlazorHostAccess HostAccess { get; set; }
    /// <summary>
    /// Cascaded toast component used to report download and save failures.
    /// </summary>
    [CascadingParameter] private TelerikNotification NotificationService { get; set; }
    /// <summary>
    /// Chosen from connectivity at init and on retry; when true, the offline card replaces every
    /// settings section.
    /// </summary>
    private bool IsOffline { get; set; }
    /// <summary>
    /// Set around each remote call; it shows the loader window, disables all switches and hides the
    /// "No notifications are enabled" text.
    /// </summary>
    private bool IsBusy { get; set; }

    /// <summary>
    /// Feature flag read once at init; when false, the whole time-off section is left out.
    /// </summary>
    private bool IsTimeOffFeatureFlagEnabled { get; set; }
    /// <summary>
    /// When false, every switch renders disabled, so the values can be seen but not changed.
    /// </summary>
    private bool CanEditSettings { get; set; } 
    /// <summary>
    /// Read from permissions only when the time-off flag is on; otherwise it keeps its default
    /// false and the pending-approval switch is hidden.
    /// </summary>
    private bool CanApproveTimeOff { get; set; }

    /// <summary>
    /// The time-off values are always set from the downloaded list, with false for any name the
    /// list lacks; their switches are never hidden per item.
    /// </summary>
    private bool TimeOffRequestApproved { get; set; }
    private bool TimeOffRequestDenied { get; set; }
    private bool TimeOffRequestOnBehalfCreatedByAnother { get; set; }
    private bool TimeOffRequestCanceledByAnother { get; set; }
    private bool TimeOffRequestExpired { get; set; }
    private bool TimeOffRequestPendingApproval { get; set; }

    /// <summary>
    /// Feature flag read once at init; when false, the scheduler section is not rendered.
    /// </summary>
    private bool IsSchedulerFeatureFlagEnabled { get; set; }

    /// <summary>
    /// True when at least one of the three personal-schedule switches is visible; this gates that
    /// subsection and its heading.
    /// </summary>
    private bool CanReceiveOwnNotifications =>
        IsSchedulerPreShiftByHourVisible ||
        IsSchedulerLateForShiftVisible ||
        IsSchedulerEndShiftVisible;

    /// <summary>
    /// True when at least one of the five viewset switches is visible; this gates the viewset
    /// subsection and its heading.
    /// </summary>
    private bool CanReceiveOthersNotifications =>
        IsSchedulerLateForShiftSupervisorVisible ||
        IsSchedulerNoShowVisible ||
        IsSchedulerEarlyVisible ||
        IsSchedulerLateClockOutVisible ||
        IsSchedulerWrongLocationVisible;

    /// <summary>
    /// Each scheduler setting pairs a value with a visibility flag; the visibility flag is true
    /// only if the downloaded list contains that setting's name.
    /// </summary>
    private bool SchedulerPreShiftByHour { get; set; }
    private bool IsSchedulerPreShiftByHourVisible { get; set; }
    private bool SchedulerLateForShift { get; set; }
    private bool IsSchedulerLateForShiftVisible { get; set; }
    private bool SchedulerEndShift { get; set; }
    private bool IsSchedulerEndShiftVisible { get; set; }
    private bool SchedulerLateForShiftSupervisor { get; set; }
    private bool IsSchedulerLateForShiftSupervisorVisible { get; set; }
    private bool SchedulerNoShow { get; set; }
    private bool IsSchedulerNoShowVisible { get; set; }
    private bool SchedulerEarly { get; set; }
    private bool IsSchedulerEarlyVisible { get; set; }
    private bool SchedulerLateClockOut { get; set; }
    private bool IsSchedulerLateClockOutVisible { get; set; }
    private bool SchedulerWrongLocation { get; set; }
    private bool IsSchedulerWrongLocationVisible { get; set; }
    
    /// <summary>
    /// Member names double as the setting names on the wire: ToString() of a member is the key
    /// matched in the downloaded list and the Name sent on save, so renaming a member changes which
    /// remote setting it maps to.
    /// </summary>
    private enum SettingItem
    {
        TimeOffRequestApproved,
        TimeOffRequestDenied,
        TimeOffRequestOnBehalfCreatedByAnother,
        TimeOffRequestCanceledByAnother,
        TimeOffRequestExpired,
        TimeOffRequestPendingApproval,
        SchedulerPreShiftByHour,
        SchedulerLateForShift,
        SchedulerEndShift,
        SchedulerLateForShiftSupervisor,
        SchedulerNoShow,
        SchedulerEarly,
        SchedulerLateClockOut,
        SchedulerWrongLocation,
    }

    /// <summary>
    /// Renders the navigation bar, then either the offline card or the enabled sections, and
    /// finally the loader window, which sits outside the offline branch so it can appear in either
    /// state.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Notifications"));
        builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Close);
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, () => HostAccess?.Dismiss()));
        builder.CloseComponent();

        // Each branch is wrapped in its own region, so the helpers can number their frames from
        // zero without clashing with the sequence numbers here.
        builder.OpenElement(4, "div");
        if (IsOffline)
        {
            builder.OpenRegion(5);
            RenderOfflineMessage(builder);
            builder.CloseRegion();
        }
        else
        {
            if (IsTimeOffFeatureFlagEnabled)
            {
                builder.OpenRegion(6);
                RenderTimeOffSettings(builder);
                builder.CloseRegion();
            }
            if (IsSchedulerFeatureFlagEnabled)
            {
                builder.OpenRegion(7);
                RenderSchedulerSettings(builder);
                builder.CloseRegion();
            }
        }
        builder.CloseElement();

        // Modal loader whose visibility follows IsBusy; if the window closes itself,
        // VisibleChanged writes false back to IsBusy.
        builder.OpenComponent<TelerikWindow>(8);
        builder.AddComponentParameter(9, "Size", "sm");
        builder.AddComponentParameter(10, "Visible", IsBusy);
        builder.AddComponentParameter(11, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsBusy = value));
        builder.AddComponentParameter(12, "WindowContent", (RenderFragment)(content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "center-in-parent footer-container");
            content.OpenComponent<TelerikLoader>(2);
            content.AddComponentParameter(3, "Size", "lg");
            content.AddComponentParameter(4, "ThemeColor", "primary");
            content.AddComponentParameter(5, "Type", LoaderType.Pulsing);
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Card that explains the page needs a connection, with a button that rechecks connectivity and
    /// reloads the settings.
    /// </summary>
    private void RenderOfflineMessage(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "offline-message");
        builder.OpenComponent<TelerikCard>(2);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardBody>(0);
            card.AddComponentParameter(1, "Class", "standard-padding");
            card.AddComponentParameter(2, "ChildContent", (RenderFragment)(body =>
                body.AddContent(0, L("Your device needs to be online to access notification settings. Please try again when you have an Internet connection."))));
            card.CloseComponent();

            card.OpenComponent<CardActions>(3);
            card.AddComponentParameter(4, "Layout", CardActionsLayout.Center);
            card.AddComponentParameter(5, "ChildContent", (RenderFragment)(actions =>
            {
                actions.OpenComponent<TelerikButton>(0);
                actions.AddComponentParameter(1, "ThemeColor", "primary");
                actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleTryAgainButton));
                actions.AddComponentParameter(3, "ChildContent", (RenderFragment)(button => button.AddContent(0, L("Try again"))));
                actions.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// The first five switches are always shown when time-off is enabled; the pending-approval
    /// heading and switch appear only for users allowed to approve time off for others.
    /// </summary>
    private void RenderTimeOffSettings(RenderTreeBuilder builder)
    {
        RenderText(builder, 0, "header1", L("Time Off"));
        RenderText(builder, 1, "header1-message", L("Receive notifications when your time off requests are") + ":");
        RenderSwitchItem(builder, 2, L("Approved"), TimeOffRequestApproved, SettingItem.TimeOffRequestApproved);
        RenderSwitchItem(builder, 3, L("Denied"), TimeOffRequestDenied, SettingItem.TimeOffRequestDenied);
        RenderSwitchItem(builder, 4, L("Created on your behalf by another user"), TimeOffRequestOnBehalfCreatedByAnother, SettingItem.TimeOffRequestOnBehalfCreatedByAnother);
        RenderSwitchItem(builder, 5, L("Canceled by another user"), TimeOffRequestCanceledByAnother, SettingItem.TimeOffRequestCanceledByAnother);
        RenderSwitchItem(builder, 6, L("Expired"), TimeOffRequestExpired, SettingItem.TimeOffRequestExpired);

        if (CanApproveTimeOff)
        {
            RenderText(builder, 7, "message-viewset", L("You will receive notifications for users within your viewset") + ":");
            RenderSwitchItem(builder, 8, L("When requests are submitted for approval"), TimeOffRequestPendingApproval, SettingItem.TimeOffRequestPendingApproval);
        }
    }

    /// <summary>
    /// Visibility comes from Update, so before the first successful download every scheduler switch
    /// is hidden.
    /// </summary>
    private void RenderSchedulerSettings(RenderTreeBuilder builder)
    {
        RenderText(builder, 0, "schedule-txt", L("Schedule"));

        // During the first download every visibility flag is still false, so the busy check keeps
        // the "none enabled" text from appearing while the loader is up.
        if (!IsBusy && !CanReceiveOwnNotifications && !CanReceiveOthersNotifications)
        {
            RenderText(builder, 1, "notification-section", L("No notifications are enabled"));
        }

        if (CanReceiveOwnNotifications)
        {
            RenderText(builder, 2, "notification-section", L("Receive notifications about your schedule") + ":");
            if (IsSchedulerPreShiftByHourVisible)
            {
                RenderSwitchItem(builder, 3, L("Shift start reminder"), SchedulerPreShiftByHour, SettingItem.SchedulerPreShiftByHour);
            }
            if (IsSchedulerLateForShiftVisible)
            {
                RenderSwitchItem(builder, 4, L("Missed shift clock in"), SchedulerLateForShift, SettingItem.SchedulerLateForShift);
            }
            if (IsSchedulerEndShiftVisible)
            {
                RenderSwitchItem(builder, 5, L("Shift end clock out reminder"), SchedulerEndShift, SettingItem.SchedulerEndShift);
            }
        }

        // The label shown beside each switch is a literal chosen per call, separate from the
        // setting item it toggles.
        if (CanReceiveOthersNotifications)
        {
            RenderText(builder, 6, "notification-section", L("You will receive notifications for employees within your viewset for") + ":");
            if (IsSchedulerLateForShiftSupervisorVisible)
            {
                RenderSwitchItem(builder, 7, L("Early clock in"), SchedulerLateForShiftSupervisor, SettingItem.SchedulerLateForShiftSupervisor);
            }
            if (IsSchedulerNoShowVisible)
            {
                RenderSwitchItem(builder, 8, L("Late for shift"), SchedulerNoShow, SettingItem.SchedulerNoShow);
            }
            if (IsSchedulerEarlyVisible)
            {
                RenderSwitchItem(builder, 9, L("Wrong location"), SchedulerEarly, SettingItem.SchedulerEarly);
            }
            if (IsSchedulerLateClockOutVisible)
            {
                RenderSwitchItem(builder, 10, L("No show for shift"), SchedulerLateClockOut, SettingItem.SchedulerLateClockOut);
            }
            if (IsSchedulerWrongLocationVisible)
            {
                RenderSwitchItem(builder, 11, L("Missing/late clock out for shift"), SchedulerWrongLocation, SettingItem.SchedulerWrongLocation);
            }
        }
    }

    /// <summary>
    /// Writes one div with a CSS class and text inside a region opened at the caller's sequence
    /// number.
    /// </summary>
    private static void RenderText(RenderTreeBuilder builder, int sequence, string cssClass, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", cssClass);
        builder.AddContent(2, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// One labelled switch row. The region gives each row its own sequence space, so rows that are
    /// skipped by visibility checks do not disturb the diffing of the rows that remain.
    /// </summary>
    private void RenderSwitchItem(RenderTreeBuilder builder, int sequence, string label, bool value, SettingItem item)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "switch-setting-item");
        builder.AddContent(2, label);
        builder.AddMarkupContent(3, "\n");
        builder.OpenComponent<TelerikSwitch<bool>>(4);
        builder.AddComponentParameter(5, "Value", value);
        // Switches are enabled only for users who may edit and only while no remote call is
        // running, which stops a second change before the first one finishes.
        builder.AddComponentParameter(6, "Enabled", CanEditSettings && !IsBusy);
        // The switch does not write to the field; its Value stays tied to the stored property, and
        // SendChangeToApi decides what that property holds after the call.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<bool>(this, val => SendChangeToApi(item, val)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

	/// <summary>
	/// Analytics are sent before anything else, so the offline property is logged even when the
	/// page never loads data.
	/// </summary>
	protected override async Task OnInitializedAsync()
    {
        _analyticsService.Show(AnalyticsService.Feature.NotificationsSettings);
        
        if (!_connectivityService.HasConnectivity)
        {
            _analyticsService.Custom(AnalyticsService.Feature.NotificationsSettings, AnalyticsService.Property.IsOffline, AnalyticsService.Value.True);
        }

        // Flags and permissions are read before the download so that the first busy render already
        // knows which sections to build.
        IsTimeOffFeatureFlagEnabled = _appPrefsService.IsFeatureFlagTimeOffEnabled;
        IsSchedulerFeatureFlagEnabled = _appPrefsService.IsFeatureFlagSchedulesEnabled;

        CanEditSettings = _userPermissionService.CanEditNotificationSettings;

        if (IsTimeOffFeatureFlagEnabled)
        {
            CanApproveTimeOff = _userPermissionService.CanRequestAndApproveTimeOffForOthers;
        }
        
        // Connectivity is checked again here rather than reusing the earlier check; offline means
        // no download, so all values keep their defaults until a retry.
        if (_connectivityService.HasConnectivity)
        {
            IsOffline = false;
            await DownloadSettingsAndUpdate();
        }
        else
        {
            IsOffline = true;
        }
    }

    /// <summary>
    /// Shared by init and the retry button. It shows the loader, replaces all state from the remote
    /// list, and then clears the busy flag.
    /// </summary>
    private async Task DownloadSettingsAndUpdate()
    {
        IsBusy = true;
        // Rendering before the await shows the loader and disables the switches while the request
        // runs.
        StateHasChanged();

        try
        {
            // The result is materialized once, since Update performs one lookup per setting over
            // the same list.
            var settings = (await _remoteDataProvider.GetNotificationSettings()).ToList();
            Update(settings);
        }
        catch (Exception ex)
        {
            // On failure the toast reports the error and all fields keep their prior values, which
            // on first load means everything false and no scheduler switch visible.
            NotificationService.ShowException(ex, _connectivityService, _localizationService);
        }

        // Reached on both paths because the catch takes every exception; this hides the loader and
        // re-enables the switches.
        IsBusy = false;
        StateHasChanged();
    }

    /// <summary>
    /// Matches each setting by the exact name of its enum member. For example, a list holding only
    /// {SchedulerNoShow, enabled} makes just the no-show switch visible and on, sets all six
    /// time-off values to false, and hides the other seven scheduler switches.
    /// </summary>
    private void Update(List<NotificationSetting> settings)
    {
        TimeOffRequestApproved = GetSetting(settings, SettingItem.TimeOffRequestApproved.ToString());
        TimeOffRequestDenied = GetSetting(settings, SettingItem.TimeOffRequestDenied.ToString());
        TimeOffRequestOnBehalfCreatedByAnother = GetSetting(settings, SettingItem.TimeOffRequestOnBehalfCreatedByAnother.ToString());
        TimeOffRequestCanceledByAnother = GetSetting(settings, SettingItem.TimeOffRequestCanceledByAnother.ToString());
        TimeOffRequestExpired = GetSetting(settings, SettingItem.TimeOffRequestExpired.ToString());
        TimeOffRequestPendingApproval = GetSetting(settings, SettingItem.TimeOffRequestPendingApproval.ToString());


        // A scheduler value is assigned only when its setting is present; when absent, the switch
        // is hidden and its field keeps whatever it held before.
        IsSchedulerPreShiftByHourVisible = HasSetting(settings, SettingItem.SchedulerPreShiftByHour.ToString());
        if (IsSchedulerPreShiftByHourVisible)
        {
            SchedulerPreShiftByHour = GetSetting(settings, SettingItem.SchedulerPreShiftByHour.ToString());
        }
        
        IsSchedulerLateForShiftVisible = HasSetting(settings, SettingItem.SchedulerLateForShift.ToString());
        if (IsSchedulerLateForShiftVisible)
        {
            SchedulerLateForShift = GetSetting(settings, SettingItem.SchedulerLateForShift.ToString());
        }
        
        IsSchedulerEndShiftVisible = HasSetting(settings, SettingItem.SchedulerEndShift.ToString());
        if (IsSchedulerEndShiftVisible)
        {
            SchedulerEndShift = GetSetting(settings, SettingItem.SchedulerEndShift.ToString());
        }
        
        IsSchedulerLateForShiftSupervisorVisible = HasSetting(settings, SettingItem.SchedulerLateForShiftSupervisor.ToString());
        if (IsSchedulerLateForShiftSupervisorVisible)
        {
            SchedulerLateForShiftSupervisor = GetSetting(settings, SettingItem.SchedulerLateForShiftSupervisor.ToString());
        }
        
        IsSchedulerNoShowVisible = HasSetting(settings, SettingItem.SchedulerNoShow.ToString());
        if (IsSchedulerNoShowVisible)
        {
            SchedulerNoShow = GetSetting(settings, SettingItem.SchedulerNoShow.ToString());
        }
        
        IsSchedulerEarlyVisible = HasSetting(settings, SettingItem.SchedulerEarly.ToString());
        if (IsSchedulerEarlyVisible)
        {
            SchedulerEarly = GetSetting(settings, SettingItem.SchedulerEarly.ToString());
        }
        
        IsSchedulerLateClockOutVisible = HasSetting(settings, SettingItem.SchedulerLateClockOut.ToString());
        if (IsSchedulerLateClockOutVisible)
        {
            SchedulerLateClockOut = GetSetting(settings, SettingItem.SchedulerLateClockOut.ToString());
        }
        
        IsSchedulerWrongLocationVisible = HasSetting(settings, SettingItem.SchedulerWrongLocation.ToString());
        if (IsSchedulerWrongLocationVisible)
        {
            SchedulerWrongLocation = GetSetting(settings, SettingItem.SchedulerWrongLocation.ToString());
        }
    }

    /// <summary>
    /// Writes one enum item to its backing property; any value outside the listed members is
    /// ignored.
    /// </summary>
    private void UpdateSingleSetting(SettingItem name, bool newValue)
    {
        switch (name)
        {
            case SettingItem.TimeOffRequestApproved:
                TimeOffRequestApproved = newValue;
                break;
            case SettingItem.TimeOffRequestDenied:
                TimeOffRequestDenied = newValue;
                break;
            case SettingItem.TimeOffRequestOnBehalfCreatedByAnother:
                TimeOffRequestOnBehalfCreatedByAnother = newValue;
                break;
            case SettingItem.TimeOffRequestCanceledByAnother:
                TimeOffRequestCanceledByAnother = newValue;
                break;
            case SettingItem.TimeOffRequestExpired:
                TimeOffRequestExpired = newValue;
                break;
            case SettingItem.TimeOffRequestPendingApproval:
                TimeOffRequestPendingApproval = newValue;
                break;
            case SettingItem.SchedulerPreShiftByHour:
                SchedulerPreShiftByHour = newValue;
                break;
            case SettingItem.SchedulerLateForShift:
                SchedulerLateForShift = newValue;
                break;
            case SettingItem.SchedulerEndShift:
                SchedulerEndShift = newValue;
                break;
            case SettingItem.SchedulerLateForShiftSupervisor:
                SchedulerLateForShiftSupervisor = newValue;
                break;
            case SettingItem.SchedulerNoShow:
                SchedulerNoShow = newValue;
                break;
            case SettingItem.SchedulerEarly:
                SchedulerEarly = newValue;
                break;
            case SettingItem.SchedulerLateClockOut:
                SchedulerLateClockOut = newValue;
                break;
            case SettingItem.SchedulerWrongLocation:
                SchedulerWrongLocation = newValue;
                break;
        }
    }

    /// <summary>
    /// Sends one switch change. The stored value moves to the new state only on success; otherwise
    /// it is set back to the opposite of the requested state.
    /// </summary>
    private async void SendChangeToApi(SettingItem name, bool newValue)
    {
        // Busy is raised before the request so that every switch is disabled until this save
        // completes.
        IsBusy = true;
        StateHasChanged();
        // The wire name is the enum member's name, the same key Update looks up.
        var setting = new NotificationSetting
        {
            Name = name.ToString(),
            IsEnabled = newValue
        };
        try
        {
            var result = await _remoteDataProvider.SetNotificationSetting(setting);
            
            // A false result means the provider refused the change without throwing; the user gets
            // a warning instead of an exception toast.
            if (result)
            {
                UpdateSingleSetting(name, newValue);
            }
            else
            {
                NotificationService.ShowWarning(L("There was a problem. Changes were not saved."));
                // A switch flips a bool, so !newValue is the state it showed before the click;
                // storing it keeps the switch matching what the server holds.
                UpdateSingleSetting(name, !newValue);
            }
        }
        catch (Exception ex)
        {
            NotificationService.ShowException(ex, _connectivityService, _localizationService);
            // The same rollback as the refused case, so a failed request also leaves the switch at
            // its previous state.
            UpdateSingleSetting(name, !newValue);
        }
        
        // Re-render with the final value and re-enable the switches; this runs after success,
        // refusal and exception alike.
        IsBusy = false;
        StateHasChanged();
    }
    
    /// <summary>
    /// Retry from the offline card. When online it reloads through DownloadSettingsAndUpdate, which
    /// renders on its own; when still offline only a re-render is needed.
    /// </summary>
    private async Task HandleTryAgainButton()
    {
        if (_connectivityService.HasConnectivity)
        {
            IsOffline = false;
            await DownloadSettingsAndUpdate();
        }
        else
        {
            IsOffline = true;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Returns the first matching entry's flag, and false when the name is missing; with duplicate
    /// names only the first one counts.
    /// </summary>
    public bool GetSetting(List<NotificationSetting> list, string settingName)
    {
        var setting = list.FirstOrDefault(x => x.Name == settingName);
        if (setting == null)
        {
            return false;
        }
        return setting.IsEnabled;
    }

    /// <summary>
    /// Presence check only; an entry that is present but disabled still counts, which is what makes
    /// a scheduler switch visible in the off position.
    /// </summary>
    public bool HasSetting(List<NotificationSetting> list, string settingName)
    {
        return list.Any(x => x.Name == settingName);
    }

    /// <summary>
    /// Every user-facing string goes through the localization service, with the optional arguments
    /// passed on.
    /// </summary>
    private string L(string s, params object[] args) => _localizationService.Localize(s, args);

}
