/*
 * Renders one employee time-off request as a card and lets the viewer open its details or approve
 * it. At initialization, the request status picks a CSS class. A flag opens the details window,
 * and closing the window clears it. Approval checks connectivity, asks the remote provider to
 * change the status, shows a five-second notification, and then invokes OnRefresh so the parent
 * can reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Base;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;
using Fabric.Services;
using Fabric.Services.Data.TimeOff;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Model.Exceptions;
using Fabric.Services.Interfaces;

namespace Fabric.Blazor.UI.Pages.TimeOff;

public partial class TimeOffListContentCard : ComponentBase
{
	#region Properties

	[CascadingParameter] private TelerikNotification NotificationService { get; set; }

	[Parameter]
	public EmployeeRequest Request { get; set; }

	[Parameter] 
	public PlanBalance Plan { get; set; }

	[Parameter]
	public EventCallback OnRefresh { get; set; }

	[Inject]
	private IAppPrefsService AppPrefsService { get; set; }

	[Inject]
	private ITimeOffRemoteDataProvider TimeOffRemoteDataProvider { get; set; }

	[Inject]
	private ILocalizationService LocalizationService { get; set; }

	[Inject]
	private IConnectivityService ConnectivityService { get; set; }

	[Inject]
	private IAnalyticsService AnalyticsService { get; set; }

	[Inject]
	private IUserPermissionService UserPermissionService { get; set; } = default!;

	#endregion

	#region Variables and Dictionaries

	// Request Dictionaries & Variables
	private bool _showRequestWindow = false;
	private string _statusClass = "pending";

	private string _couldNotSaveErrorText => L("There was a problem. Changes were not saved.");
	private string _generalErrorMessage => L("There was a problem, try again.");
	private string _successMessage => L("Request Approved");

	/// <summary>
	/// Only these four statuses are mapped, so any other value makes the lookup in OnInitialized
	/// throw.
	/// </summary>
	private static readonly Dictionary<RequestStatus, string> _requestStatusColorDict = new()
	{
		{ RequestStatus.Approved, "approved" },
		{ RequestStatus.Denied, "denied" },
		{ RequestStatus.Pending, "pending" },
		{ RequestStatus.Canceled, "canceled" }
	};

	#endregion


	protected override void OnInitialized()
	{
		base.OnInitialized();
		// Request must be bound before initialization, because a null request or an unmapped
		// status throws here. This runs once, so a later status change keeps the old class.
		_statusClass = _requestStatusColorDict[Request.Status];
	}

	#region Event Handlers

	private void ViewRequestDetails()
    {
		_showRequestWindow = true;
    }

	private async Task CloseTelerikWindow(bool shouldRefresh)
	{
		_showRequestWindow = false;
		if (shouldRefresh)
		{
			await OnRefresh.InvokeAsync();
		}
		// Forces a re-render so the cleared flag hides the window even when no refresh was asked
		// for.
		base.StateHasChanged();
	}

	private async void ExecuteApproveCommand()
	{
		AnalyticsService.Tap(
			Fabric.Services.AnalyticsService.Feature.TimeOffApproveRequestButtonTap,
			Fabric.Services.AnalyticsService.Property.TimeOff);

		// When offline, nothing is sent and only a warning is shown.
		if (!ConnectivityService.HasConnectivity)
		{
			NotificationService.ShowConnectivityWarning(LocalizationService);
			return;
		}

		try
		{
			// Only the first returned flag decides success. An empty result makes First throw, and
			// the catch below turns that into an exception notification.
			var responseGood = (await TimeOffRemoteDataProvider.ChangeRequestStatus(Request, ChangeRequestOperation.Approve)).First();
			if (responseGood)
			{
				await ShowNotificationAndRefresh(_successMessage, "success");
			}
			else
			{
				await ShowNotificationAndRefresh(_couldNotSaveErrorText, "error");
			}

		}
		catch (Exception e)
		{
			HandleDataServiceError(e);
		}
	}

	#endregion

	#region Helper Method

	private void HandleDataServiceError(Exception e)
	{
		NotificationService.ShowException(e, ConnectivityService, LocalizationService);
	}

	private async Task ShowNotificationAndRefresh(string message, string color)
	{
		NotificationService.Show(new NotificationModel
		{
			Text = message,
			ThemeColor = color,
			CloseAfter = 5000
		});

		// This runs after the message so the parent can reload and show the new status.
		await OnRefresh.InvokeAsync();
	}

	private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

	#endregion
}
