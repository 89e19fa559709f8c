/*
 * Shows one employee's time cards for a date range taken from the navigation extras. InitialUpdate
 * reads the start and end dates, takes the week start day from preferences and builds a localized
 * heading, then awaits ReloadData. ReloadData fetches cards for that single employee id, and
 * Refresh replaces Items with one TimeCardItem built from them. IsLoading drops overlapping loads,
 * and Unbind clears it. Every failure is logged, and service exceptions also show a snackbar whose
 * text depends on connectivity.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Core;
using Fabric.Services.Data.Employees;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using ReactiveUI;

namespace Fabric.ViewModels
{
	public class ApprovalDetailViewModel : BaseViewModel, IListableViewModel<TimeCardItem>
	{
		/// <summary>
		/// Keys that callers put into the extras; InitialUpdate and ReloadData read the dates,
		/// employee id and name under these names.
		/// </summary>
		public const string StartDateArg     = "StartDateArg";
		public const string EndDateArg       = "EndDateArg";
		public const string EmployeeIdArg    = "EmployeeIdArg";
		public const string EmployeeNameArg  = "EmployeeNameArg";

		private string _weekText;
		public string WeekText
		{
			get => _weekText;
			set => this.RaiseAndSetIfChanged(ref _weekText, value, nameof(WeekText));
		}

		private bool _isLoading;
		public bool IsLoading
		{
			get => _isLoading;
			set => this.RaiseAndSetIfChanged(ref _isLoading, value, nameof(IsLoading));
		}

		public ObservableList<TimeCardItem> Items { get; private set; }

		private readonly IAnalyticsService _analyticsService;
		private readonly IConnectivityService _connectivityService;
		private readonly ITimeCardDataProvider _timeCardDataProvider;
		private readonly IAppPrefsService _appPrefsService;
		private readonly IUserPermissionService _userPermissionService;

		private DateTime _startDate;
		private DateTime _stopDate;
		/// <summary>
		/// Copied from preferences in InitialUpdate before any load, since ReloadData passes it
		/// both to StartOfWeek and to the provider.
		/// </summary>
		private DayOfWeek _startDayOfWeek;

		public ApprovalDetailViewModel(IAnalyticsService analyticsService,
			                           IConnectivityService connectivityService,
		                               ITimeCardDataProvider timeCardDataProvider,
			                           ILocalizationService localizationService,
			                           ISessionService sessionService,
			                           IAppPrefsService appPrefsService,
			                           IUserPermissionService userPermissionService) : base(localizationService, sessionService)
		{
			_analyticsService = analyticsService;
			_connectivityService = connectivityService;
			_timeCardDataProvider = timeCardDataProvider;
			_appPrefsService = appPrefsService;
			_userPermissionService = userPermissionService;

			Title = L("Details");
			Items = new ObservableList<TimeCardItem>();
		}

		/// <summary>
		/// async void, so callers cannot await the load; the dates must be set before ReloadData
		/// runs because it reads _startDate and _stopDate.
		/// </summary>
		public override async void InitialUpdate()
		{
			base.InitialUpdate();

			_startDayOfWeek = _appPrefsService.StartDayOfWeek;

			_startDate = _extras.GetDateTime(StartDateArg);
			_stopDate = _extras.GetDateTime(EndDateArg);

			var culture = _localizationService.GetCultureForUser();
			// With an English culture, a start on 3 March and an end on 9 March give "Mar 3 – Mar
			// 9".
			WeekText = L("{0} – {1}", _startDate.ToString("MMM d", culture), _stopDate.ToString("MMM d", culture));

			await ReloadData();
		}

		public override void Bind()
		{
			base.Bind();

			_analyticsService.Show(AnalyticsService.Feature.ApprovalDetailPage);
		}

		public override void Unbind()
		{
			base.Unbind();
			IsLoading = false;
		}

		public override void ScreenDismissed(Screen screen, string extras)
		{
			base.ScreenDismissed(screen, extras);
		}

		private async Task ReloadData()
		{
			// A call made while a load is still in flight returns at once and loads nothing.
			if (IsLoading)
			{
				return;
			}

			IsLoading = true;

			// The fetch range begins at _startDate passed through StartOfWeek, while Refresh still
			// hands the item the unadjusted _startDate.
			var startDate   = _startDate.StartOfWeek(_startDayOfWeek);
			var employeeId  = _extras.GetGuid(EmployeeIdArg);
			var employeeName = _extras.GetString(EmployeeNameArg);
			var logged      = true;

			try
			{
				var timeCards = await _timeCardDataProvider.GetTimeCards(new List<Guid> { employeeId }, startDate, _stopDate, _startDayOfWeek, logged);

				Refresh(timeCards, employeeId, employeeName);
			}
			catch (Exception ex)
			{
				// Exceptions other than ServiceException are only logged, so the user sees nothing
				// for them.
				LogHost.Default.Error($"ADVM:{nameof(ReloadData)} failed ({(_connectivityService.HasConnectivity ? "network ok" : "no network")})");
				if (ex is ServiceException)
				{
					var msg = _connectivityService.HasConnectivity ? L("There was a problem, try again.") : L("Internet not available.");
					_navigationService.ShowSnackbar(msg);
				}
			}

			// Reached after success and after any caught failure, so the guard is always released.
			IsLoading = false;
		}

		private void Refresh(IEnumerable<TimeCard> timeCards, Guid employeeGuid, string employeeName)
		{
			Items.BeginUpdate();
			// The item is given the end date plus one day: an end of 9 March passes 10 March.
			Items.Set(new List<TimeCardItem>
			{
				new (timeCards, _startDate, _stopDate.AddDays(1), employeeName, employeeGuid, _localizationService, _appPrefsService, _userPermissionService)
			});
			Items.CommitUpdate();
		}
	}
}
