/*
 * Shows one time-off plan balance as a card with a button to start a new request. The button's
 * enabled state is computed once at initialization. Opening the window builds a fresh draft from
 * the plan, and closing it can ask the parent to refresh.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Fabric.Model.DataObjects;
using Telerik.Blazor.Components;
using Fabric.Services;
using Fabric.Model.DataObjects.TimeOff;
using System;
using Fabric.Services.Interfaces;

namespace Fabric.Blazor.UI.Pages.TimeOff;

public partial class TimeOffPlanCard : ComponentBase
{
	#region Parameters

	[CascadingParameter] private TelerikNotification NotificationService { get; set; }

	[Parameter]
	public PlanBalance Plan { get; set; }

	[Parameter]
	public EventCallback OnRefresh { get; set; }

	public EmployeeRequest Request { get; set; }

	[Inject] private ILocalizationService LocalizationService { get; set; }

	[Inject] private IUserPermissionService UserPermissionService { get; set; } = default!;

	#endregion

	#region Variables

	private bool _showRequestWindow = false;
	private bool _enabledRequestButton;

	#endregion

	protected override void OnInitialized()
	{
		base.OnInitialized();
		// The button is enabled only if the user may create their own requests and the plan has a
		// positive balance, has no accrual, or allows a negative balance. For example, a zero
		// balance on an accruing plan with no negative balance gives false.
		_enabledRequestButton = (Plan.AvailableBalance > 0 || Plan.IsNoAccrual || Plan.PlanAllowsNegativeBalance) && UserPermissionService.CanCreateOwnTimeOffRequests;
	}

	private void ViewRequestDetails()
    {
		// Each opening replaces the previous draft, which starts and ends now with no dates
		// selected.
		Request = new EmployeeRequest
		{
			PlanEmployeeId = Plan.PlanEmployeeId,
			EmployeeGuid = Plan.EmployeeGuid,
			PlanName = Plan.PlanName,
			StartDateTime = DateTime.Now,
			EndDateTime = DateTime.Now,
			IncludeWeekends = false,
			AvailableBalance = Plan.AvailableBalance,
			TotalHours = Plan.TotalBalance,
			Dates = new List<Date>()
		};

		_showRequestWindow = true;
    }

	private async Task CloseTelerikWindow(bool shouldRefresh)
	{
		_showRequestWindow = false;

		if (shouldRefresh)
		{
			await OnRefresh.InvokeAsync();
		}
	}

	private string L(string s, params object[] args) => LocalizationService.Localize(s, args);
}
