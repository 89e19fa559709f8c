/*
 * Renders the notification settings page and keeps one bool per setting in sync with a remote
 * provider. At initialization it reads feature flags and permissions, then, if online, downloads
 * the user's settings and maps them by name onto those bools. For schedule items it also sets a
 * visibility flag only when the server returned that name. The page is built by hand with
 * RenderTreeBuilder: a navigation bar, then either an offline card with a retry button or up to
 * two panel bars (time off and schedule), then a loader window bound to IsBusy. Each switch sends
 * only its own change. Afterwards the field for that item holds the requested value on success and
 * its opposite otherwise.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.NotificationSettings;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Settings
{
	[Route("/settings/notifications")]
	public class Notification : ComponentBase
	{
		// Scope attribute that ties the rendered elements to the page's isolated styles.
		private const string CssScope = "b-v7ve3zhhip";

		[CascadingParameter] public required IBlazorHostAccess HostAccess { get; set; }
		/// <summary>
		/// Supplied by an ancestor component; every warning and exception on this page is shown
		/// through it.
		/// </summary>
		[CascadingParameter] private TelerikNotification NotificationService { get; set; }

		/// <summary>
		/// Chooses between the offline card and the settings panels; set at initialization and
		/// again by the Try again button.
		/// </summary>
		private bool IsOffline { get; set; } = false;
		/// <summary>
		/// True while a remote call runs. It shows the loader window, disables every switch and
		/// hides the "No notifications are enabled" message.
		/// </summary>
		private bool IsBusy { get; set; } = false;

		[Inject] private IJSRuntime JSRuntime { get; set; }
		[Inject] private IAppPrefsService _appPrefsService { get; set; }
		[Inject] private IUserPermissionService _userPermissionService { get; set; }
		[Inject] private IAnalyticsService _analyticsService { get; set; }
		[Inject] private INotificationSettingsRemoteDataProvider _remoteDataProvider { get; set; }
		[Inject] private IConnectivityService _connectivityService { get; set; }
		[Inject] private ILocalizationService _localizationService { get; set; }

		/// <summary>
		/// These three are read once in OnInitializedAsync. CanApproveTimeOff is only read when the
		/// time off flag is on, so it stays false otherwise.
		/// </summary>
		private bool IsTimeOffFeatureFlagEnabled { get; set; } = false;
		private bool CanEditSettings { get; set; } = false;
		private bool CanApproveTimeOff { get; set; } = false;

		/// <summary>
		/// Time off values have no visibility flags: all five user lines always render, and a name
		/// missing from the server reads as false.
		/// </summary>
		private bool TimeOffRequestApproved { get; set; }
		private bool TimeOffRequestDenied { get; set; }
		private bool TimeOffRequestOnBehalfCreatedByAnother { get; set; }
		private bool TimeOffRequestCanceledByAnother { get; set; }
		private bool TimeOffRequestExpired { get; set; }
		private bool TimeOffRequestPendingApproval { get; set; }

		private bool IsSchedulerFeatureFlagEnabled { get; set; } = false;

		/// <summary>
		/// The single item is the data for both panel bars, so each bar shows exactly one
		/// expandable entry. Expansion is tracked separately for each bar by the two collections
		/// below.
		/// </summary>
		private List<PanelBarItem> _panelBarList { get; set; } = new()
		{
			new PanelBarItem() { Id = 1 }
		};
		public class PanelBarItem
		{
			public int Id { get; set; }
		}
		/// <summary>
		/// An empty collection means collapsed; a collection holding _panelBarList[0] means
		/// expanded. SendChangeToApi sets this so the panel stays open across the re-render.
		/// </summary>
		IEnumerable<object> _isTimeOffExpanded { get; set; } = [];
		IEnumerable<object> _isSchedulesExpanded { get; set; } = [];

		// Here we define what the different settings are in enum, to make
		// it easier to handle them in code.
		enum SettingItem
		{
			/// <summary>
			/// Member names are sent to the API and matched against server names through ToString,
			/// so renaming a member changes the name exchanged. The first six members (values 0 to
			/// 5) must stay the time off items, because SendChangeToApi picks the panel by
			/// comparing the numeric value with 5.
			/// </summary>
			TimeOffRequestApproved,
			TimeOffRequestDenied,
			TimeOffRequestOnBehalfCreatedByAnother,
			TimeOffRequestCanceledByAnother,
			TimeOffRequestExpired,
			TimeOffRequestPendingApproval,

			/// <summary>
			/// Scheduler items start at value 6.
			/// </summary>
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
		/// True when any of the three own-schedule names came back from the server; this gates that
		/// subtitle and its group of lines.
		/// </summary>
		private bool CanReceiveOwnNotifications =>
			IsSchedulerPreShiftByHourVisible ||
			IsSchedulerLateForShiftVisible ||
			IsSchedulerEndShiftVisible;

		/// <summary>
		/// True when any of the five viewset names came back from the server; this gates the second
		/// scheduler group.
		/// </summary>
		private bool CanReceiveOthersNotifications =>
			IsSchedulerLateForShiftSupervisorVisible ||
			IsSchedulerNoShowVisible ||
			IsSchedulerEarlyVisible ||
			IsSchedulerLateClockOutVisible ||
			IsSchedulerWrongLocationVisible;

		/// <summary>
		/// Each scheduler setting pairs a value with a visibility flag. Update writes the value
		/// only when the flag is true, so a missing name keeps the earlier value (false on first
		/// load).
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

		// Page layout: navigation bar, offline card or the settings panels, and the busy overlay.
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// The sequence numbers are fixed literals because Blazor diffs frames by sequence. The
			// regions below give each helper its own numbering starting at 0.
			builder.OpenComponent<NavigationBar>(0);
			builder.AddComponentParameter(1, "Title", L("Notifications"));
			builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Back);
			// The back button asks the browser to go one step back in history through JS interop.
			builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, async () => await JSRuntime.InvokeVoidAsync("history.back")));
			builder.CloseComponent();

			builder.OpenElement(4, "div");
			// Marks the element with the scope attribute so the page's isolated styles apply to
			// it.
			builder.AddAttribute(5, CssScope);
			if (IsOffline)
			{
				builder.OpenRegion(6);
				RenderOfflineCard(builder);
				builder.CloseRegion();
			}
			else
			{
				// Both panels can show at once. With both flags off, the container stays empty.
				if (IsTimeOffFeatureFlagEnabled)
				{
					builder.OpenRegion(7);
					RenderPanelBar(builder, _isTimeOffExpanded, value => _isTimeOffExpanded = value, "Time Off", RenderTimeOffContent);
					builder.CloseRegion();
				}
				if (IsSchedulerFeatureFlagEnabled)
				{
					builder.OpenRegion(8);
					RenderPanelBar(builder, _isSchedulesExpanded, value => _isSchedulesExpanded = value, "Schedule", RenderScheduleContent);
					builder.CloseRegion();
				}
			}
			builder.CloseElement();

			// Loader window shown while IsBusy is true; VisibleChanged writes a close back into
			// IsBusy.
			builder.OpenComponent<TelerikWindow>(9);
			builder.AddComponentParameter(10, "Size", "sm");
			builder.AddComponentParameter(11, "Visible", IsBusy);
			builder.AddComponentParameter(12, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsBusy = value));
			builder.AddAttribute(13, "WindowContent", (RenderFragment)(windowBuilder =>
			{
				windowBuilder.OpenElement(0, "div");
				windowBuilder.AddAttribute(1, "class", "center-in-parent notification-loader");
				windowBuilder.AddAttribute(2, CssScope);
				windowBuilder.OpenComponent<TelerikLoader>(3);
				windowBuilder.AddComponentParameter(4, "Size", "lg");
				windowBuilder.AddComponentParameter(5, "ThemeColor", "primary");
				windowBuilder.AddComponentParameter(6, "Type", LoaderType.Pulsing);
				windowBuilder.CloseComponent();
				windowBuilder.CloseElement();
			}));
			builder.CloseComponent();
		}

		// Card shown when the device has no connection, with a button to try again.
		private void RenderOfflineCard(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "notification-offline");
			builder.AddAttribute(2, CssScope);
			builder.OpenComponent<TelerikCard>(3);
			builder.AddAttribute(4, "ChildContent", (RenderFragment)(cardBuilder =>
			{
				cardBuilder.OpenComponent<CardBody>(0);
				cardBuilder.AddComponentParameter(1, "Class", "standard-padding");
				cardBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(bodyBuilder =>
				{
					bodyBuilder.AddContent(0, L("Your device needs to be online to access notification settings. Please try again when you have an Internet connection."));
				}));
				cardBuilder.CloseComponent();

				cardBuilder.OpenComponent<CardActions>(3);
				cardBuilder.AddComponentParameter(4, "Layout", CardActionsLayout.Center);
				cardBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(actionsBuilder =>
				{
					actionsBuilder.OpenComponent<TelerikButton>(0);
					actionsBuilder.AddComponentParameter(1, "ThemeColor", "primary");
					// The button retries through HandleTryAgainButton, which checks connectivity
					// again.
					actionsBuilder.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleTryAgainButton));
					actionsBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(buttonBuilder =>
					{
						buttonBuilder.AddContent(0, L("Try again"));
					}));
					actionsBuilder.CloseComponent();
				}));
				cardBuilder.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseElement();
		}

		// Expandable panel with a localized header and the given content.
		private void RenderPanelBar(RenderTreeBuilder builder, IEnumerable<object> expandedItems, Action<IEnumerable<object>> setExpandedItems, string header, RenderFragment content)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "notifications-listview-item");
			builder.AddAttribute(2, CssScope);
			builder.OpenComponent<TelerikPanelBar>(3);
			builder.AddComponentParameter(4, "Class", "no-selection-panelbar notifications-panelbar");
			// Both bars bind to the same one-item list; only the ExpandedItems collection differs
			// between them.
			builder.AddComponentParameter(5, "Data", (IEnumerable<object>)_panelBarList);
			builder.AddComponentParameter(6, "ExpandedItems", expandedItems);
			// The callback runs the setter passed in, which overwrites the matching expanded field
			// of this page.
			builder.AddComponentParameter(7, "ExpandedItemsChanged", EventCallback.Factory.Create<IEnumerable<object>>(this, setExpandedItems));
			builder.AddAttribute(8, "PanelBarBindings", (RenderFragment)(bindingsBuilder =>
			{
				bindingsBuilder.OpenComponent<PanelBarBinding>(0);
				// The header ignores the item context and shows the localized header text.
				bindingsBuilder.AddAttribute(1, "HeaderTemplate", (RenderFragment<object>)(context => headerBuilder =>
				{
					headerBuilder.OpenElement(0, "div");
					headerBuilder.AddAttribute(1, "class", "line-standard notifications-listview-item-header");
					headerBuilder.AddAttribute(2, CssScope);
					headerBuilder.AddContent(3, L(header));
					headerBuilder.CloseElement();
				}));
				bindingsBuilder.CloseComponent();

				bindingsBuilder.OpenComponent<PanelBarBinding>(2);
				// Returns the same content fragment for any item; with a one-item list it renders
				// once.
				bindingsBuilder.AddAttribute(3, "ContentTemplate", (RenderFragment<object>)(context => content));
				bindingsBuilder.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseElement();
		}

		private void RenderTimeOffContent(RenderTreeBuilder builder)
		{
			// Each helper opens its own region with the sequence passed in, so sequences 0 to 7
			// here only need to be distinct within this fragment.
			RenderSubtitle(builder, 0, "Receive notifications when your time off requests are");
			RenderSettingLine(builder, 1, "Approved", TimeOffRequestApproved, SettingItem.TimeOffRequestApproved);
			RenderSettingLine(builder, 2, "Denied", TimeOffRequestDenied, SettingItem.TimeOffRequestDenied);
			RenderSettingLine(builder, 3, "Created on your behalf by another user", TimeOffRequestOnBehalfCreatedByAnother, SettingItem.TimeOffRequestOnBehalfCreatedByAnother);
			RenderSettingLine(builder, 4, "Canceled by another user", TimeOffRequestCanceledByAnother, SettingItem.TimeOffRequestCanceledByAnother);
			RenderSettingLine(builder, 5, "Expired", TimeOffRequestExpired, SettingItem.TimeOffRequestExpired);

			// Only users who can approve time off for others see the pending approval line. Its
			// value is still loaded in Update either way.
			if (CanApproveTimeOff)
			{
				RenderSubtitle(builder, 6, "You will receive notifications for users within your viewset");
				RenderSettingLine(builder, 7, "When requests are submitted for approval", TimeOffRequestPendingApproval, SettingItem.TimeOffRequestPendingApproval);
			}
		}

		private void RenderScheduleContent(RenderTreeBuilder builder)
		{
			// Shown when no scheduler names were returned. During loading all visibility flags are
			// still false, so the IsBusy check keeps the message hidden until the download ends.
			if (!IsBusy && !CanReceiveOwnNotifications && !CanReceiveOthersNotifications)
			{
				builder.OpenElement(0, "div");
				builder.AddAttribute(1, "class", "no-notifications");
				builder.AddAttribute(2, CssScope);
				builder.AddContent(3, L("No notifications are enabled"));
				builder.CloseElement();
			}

			if (CanReceiveOwnNotifications)
			{
				RenderSubtitle(builder, 4, "Receive notifications about your schedule");
				if (IsSchedulerPreShiftByHourVisible)
					RenderSettingLine(builder, 5, "Shift start reminder", SchedulerPreShiftByHour, SettingItem.SchedulerPreShiftByHour);
				if (IsSchedulerLateForShiftVisible)
					RenderSettingLine(builder, 6, "Missed shift clock in", SchedulerLateForShift, SettingItem.SchedulerLateForShift);
				if (IsSchedulerEndShiftVisible)
					RenderSettingLine(builder, 7, "Shift end clock out reminder", SchedulerEndShift, SettingItem.SchedulerEndShift);
			}

			if (CanReceiveOthersNotifications)
			{
				RenderSubtitle(builder, 8, "You will receive notifications for employees within your viewset for");
				// Each line renders only if its name was present in the downloaded settings.
				if (IsSchedulerLateForShiftSupervisorVisible)
					RenderSettingLine(builder, 9, "Early clock in", SchedulerLateForShiftSupervisor, SettingItem.SchedulerLateForShiftSupervisor);
				if (IsSchedulerNoShowVisible)
					RenderSettingLine(builder, 10, "Late for shift", SchedulerNoShow, SettingItem.SchedulerNoShow);
				if (IsSchedulerEarlyVisible)
					RenderSettingLine(builder, 11, "Wrong location", SchedulerEarly, SettingItem.SchedulerEarly);
				if (IsSchedulerLateClockOutVisible)
					RenderSettingLine(builder, 12, "No show for shift", SchedulerLateClockOut, SettingItem.SchedulerLateClockOut);
				if (IsSchedulerWrongLocationVisible)
					RenderSettingLine(builder, 13, "Missing/late clock out for shift", SchedulerWrongLocation, SettingItem.SchedulerWrongLocation);
			}
		}

		// Blue subtitle above a group of settings, followed by a colon.
		private void RenderSubtitle(RenderTreeBuilder builder, int sequence, string text)
		{
			// The region lets the inner sequences restart at 0 for every subtitle.
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "subtitle-blue");
			builder.AddAttribute(2, CssScope);
			builder.AddContent(3, L(text));
			builder.AddContent(4, ":");
			builder.CloseElement();
			builder.CloseRegion();
		}

		// One line with a title and a switch that sends its change to the API.
		private void RenderSettingLine(RenderTreeBuilder builder, int sequence, string title, bool value, SettingItem item)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "line-standard");
			builder.AddAttribute(2, CssScope);

			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "text-line-title");
			builder.AddAttribute(5, CssScope);
			builder.AddContent(6, L(title));
			builder.CloseElement();

			builder.OpenElement(7, "div");
			builder.AddAttribute(8, "class", "text-line-subitem");
			builder.AddAttribute(9, CssScope);
			builder.OpenComponent<TelerikSwitch<bool>>(10);
			// The switch shows the field value passed in, so it only changes once SendChangeToApi
			// writes the field and the page re-renders.
			builder.AddComponentParameter(11, "Value", value);
			// Switches are editable only with edit permission and while no request is running,
			// which keeps changes from overlapping.
			builder.AddComponentParameter(12, "Enabled", CanEditSettings && !IsBusy);
			// Each switch carries its own SettingItem, so the handler knows which field and which
			// name to send.
			builder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<bool>(this, val => SendChangeToApi(item, val)));
			builder.CloseComponent();
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseRegion();
		}

		protected override async Task OnInitializedAsync()
		{
			// Logs the page view. When offline it also logs a not-OK online property.
			_analyticsService.Show(AnalyticsService.Feature.NotificationSettings);
			if (!_connectivityService.HasConnectivity)
				_analyticsService.Custom(AnalyticsService.Feature.NotificationSettings, AnalyticsService.Property.Online, AnalyticsService.Value.NotOK); // Log pageview as not-ok

			// Feature flags are read once; changing them later does not affect an open page.
			IsTimeOffFeatureFlagEnabled = _appPrefsService.IsFeatureFlagTimeOffEnabled;
			IsSchedulerFeatureFlagEnabled = _appPrefsService.IsFeatureFlagSchedulesEnabled;

			CanEditSettings = _userPermissionService.CanEditNotificationSettings;

			if (IsTimeOffFeatureFlagEnabled)
			{
				CanApproveTimeOff = _userPermissionService.CanRequestAndApproveTimeOffForOthers;
			}

			// Connectivity is checked here. When online, the settings load before initialization
			// completes.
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

		// Called on page load.
		private async Task DownloadSettingsAndUpdate()
		{
			// Re-renders before the await so the loader window appears during the download.
			IsBusy = true;
			StateHasChanged();

			try
			{
				// The result is turned into a list once, and each name lookup in Update scans that
				// list.
				var settings = await _remoteDataProvider.GetNotificationSettings();

				// Parse the results into the setting properties
				Update(settings.ToList());
			}
			catch (Exception ex)
			{
				// On failure the fields keep their previous values and every scheduler visibility
				// flag stays as it was (false on first load).
				NotificationService.ShowException(ex, _connectivityService, _localizationService);
			}
			// Reached after both success and a caught exception, so the loader always closes.
			IsBusy = false;
			StateHasChanged();
		}

		// Loads the settings into the UI.
		private void Update(List<NotificationSetting> settings)
		{
			// first batch -- time off
			TimeOffRequestApproved = GetSetting(settings, SettingItem.TimeOffRequestApproved.ToString());
			TimeOffRequestDenied = GetSetting(settings, SettingItem.TimeOffRequestDenied.ToString());
			TimeOffRequestOnBehalfCreatedByAnother = GetSetting(settings, SettingItem.TimeOffRequestOnBehalfCreatedByAnother.ToString());
			TimeOffRequestCanceledByAnother = GetSetting(settings, SettingItem.TimeOffRequestCanceledByAnother.ToString());
			TimeOffRequestExpired = GetSetting(settings, SettingItem.TimeOffRequestExpired.ToString());
			// Loaded regardless of CanApproveTimeOff; that permission only affects rendering.
			TimeOffRequestPendingApproval = GetSetting(settings, SettingItem.TimeOffRequestPendingApproval.ToString());

			// second batch -- scheduler
			IsSchedulerPreShiftByHourVisible = HasSetting(settings, SettingItem.SchedulerPreShiftByHour.ToString());
			// Presence decides visibility; IsEnabled is read only for names that are present.
			if (IsSchedulerPreShiftByHourVisible)
				SchedulerPreShiftByHour = GetSetting(settings, SettingItem.SchedulerPreShiftByHour.ToString());

			IsSchedulerLateForShiftVisible = HasSetting(settings, SettingItem.SchedulerLateForShift.ToString());
			if (IsSchedulerLateForShiftVisible)
				SchedulerLateForShift = GetSetting(settings, SettingItem.SchedulerLateForShift.ToString());

			IsSchedulerEndShiftVisible = HasSetting(settings, SettingItem.SchedulerEndShift.ToString());
			if (IsSchedulerEndShiftVisible)
				SchedulerEndShift = GetSetting(settings, SettingItem.SchedulerEndShift.ToString());

			IsSchedulerLateForShiftSupervisorVisible = HasSetting(settings, SettingItem.SchedulerLateForShiftSupervisor.ToString());
			if (IsSchedulerLateForShiftSupervisorVisible)
				SchedulerLateForShiftSupervisor = GetSetting(settings, SettingItem.SchedulerLateForShiftSupervisor.ToString());

			IsSchedulerNoShowVisible = HasSetting(settings, SettingItem.SchedulerNoShow.ToString());
			if (IsSchedulerNoShowVisible)
				SchedulerNoShow = GetSetting(settings, SettingItem.SchedulerNoShow.ToString());

			IsSchedulerEarlyVisible = HasSetting(settings, SettingItem.SchedulerEarly.ToString());
			if (IsSchedulerEarlyVisible)
				SchedulerEarly = GetSetting(settings, SettingItem.SchedulerEarly.ToString());

			IsSchedulerLateClockOutVisible = HasSetting(settings, SettingItem.SchedulerLateClockOut.ToString());
			if (IsSchedulerLateClockOutVisible)
				SchedulerLateClockOut = GetSetting(settings, SettingItem.SchedulerLateClockOut.ToString());

			IsSchedulerWrongLocationVisible = HasSetting(settings, SettingItem.SchedulerWrongLocation.ToString());
			if (IsSchedulerWrongLocationVisible)
				SchedulerWrongLocation = GetSetting(settings, SettingItem.SchedulerWrongLocation.ToString());
		}

		// Update only one setting in the list, because we do not want to re-download the list
		// again when the user clicks on a switch. So this is the quicker option. On error,
		// the switch is reverted.
		private void UpdateSingleSetting(SettingItem name, bool newValue)
		{
			// Maps an item to its backing field. A value outside the defined members falls to
			// default and changes nothing.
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
				default:
					break;
			}
		}

		// Sends the new setting to the API, where it will save that as the user's new settings.
		// If the API returns error, then the switch is reverted to its previous value.
		private async void SendChangeToApi(SettingItem name, bool newValue)
		{
			// The panel is chosen from the enum value. For example, TimeOffRequestExpired is 4, so
			// the time off panel stays open; SchedulerPreShiftByHour is 6, so the schedule panel
			// stays open.
			bool isTimeOffItem = (int)name <= 5; // all the indexes until 5 are the timeoff items

			// Assigning a new one-item list marks that panel's single entry as expanded.
			if (isTimeOffItem)
				_isTimeOffExpanded = new List<object>() { _panelBarList[0] };
			else
				_isSchedulesExpanded = new List<object>() { _panelBarList[0] };

			// Disables every switch and shows the loader before the request starts.
			IsBusy = true;
			StateHasChanged();

			// The name sent is the enum member name, the same string Update matches on.
			var setting = new NotificationSetting() { Name = name.ToString(), IsEnabled = newValue };

			try
			{
				// The provider returns a bool; false is treated as not saved.
				var response = await _remoteDataProvider.SetNotificationSetting(setting);

				if (response)
				{
					UpdateSingleSetting(name, newValue);
				}
				else
				{
					NotificationService.ShowWarning(L("There was a problem. Changes were not saved."));
					// Writes the opposite of the requested value. For example, turning a switch
					// from off to on sends true, and a failed save writes false, so the switch
					// shows off again after re-render.
					UpdateSingleSetting(name, !newValue); // Revert the switch state
				}
			}
			catch (Exception ex)
			{
				NotificationService.ShowException(ex, _connectivityService, _localizationService);
				// The same rollback applies when the call throws, after the exception is shown.
				UpdateSingleSetting(name, !newValue); // Revert the switch state
			}

			// Runs after every outcome, re-enabling the switches and closing the loader.
			IsBusy = false;
			StateHasChanged();
		}

		// Called when trying to connect again.
		private async Task HandleTryAgainButton()
		{
			// When online, DownloadSettingsAndUpdate re-renders by itself. The offline branch
			// needs its own StateHasChanged.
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

		public bool GetSetting(List<NotificationSetting> list, string settingName)
		{
			// Names are compared with ordinary string equality; if the list holds a name twice,
			// the first entry wins.
			var s = list.FirstOrDefault(x => x.Name == settingName);

			if (s is null)
			{
				// A missing name counts as disabled.
				return false;
			}

			return s.IsEnabled;
		}

		public bool HasSetting(List<NotificationSetting> list, string settingName)
		{
			// True when the name is present at all, whether enabled or not.
			return list.Any(x => x.Name == settingName);
		}

		private string L(string s, params object[] args)
		{
			// All display text, including panel headers, subtitles and line titles, passes through
			// the localization service with any arguments forwarded.
			return _localizationService.Localize(s, args);
		}
	}
}
