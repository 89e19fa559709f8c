/*
 * Drives the approvals screen by building a mixed list of label, summary, problem and message rows
 * for the logged-in user's pay period and, when the user may approve for others, for each other
 * employee in the viewset. Refresh checks connectivity, shows a placeholder card before the first
 * load, seeds two empty summaries per other employee (current and previous period) and then
 * downloads the user's own summary, which rebuilds Items. Employee rows start without data and are
 * filled one at a time through RetrieveEmployeeSummary, which writes each download back into
 * EmployeeSummaries so later rebuilds keep it. _selectedPayPeriod is shared state: the period
 * loads set it first, and every lookup, approval call and rebuild reads it. An approval change
 * either opens a review screen or calls the remote provider and replaces the affected row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ReactiveUI;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Approval;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.ViewModels.Approval;
using Fabric.ViewModels.Extensions;

namespace Fabric.ViewModels
{
    /// <summary>
    /// Serves as the list source for the view through IListableViewModel. Items holds untyped rows,
    /// and their concrete types (label, summary, problems, message) decide how each row is drawn.
    /// </summary>
    public class ApprovalSummaryViewModel : BaseViewModel, IListableViewModel<object>
    {
        /// <summary>
        /// Set to true by ReloadListWithMyCardSummary once real data has been shown. Refresh builds
        /// the placeholder card only while this is false.
        /// </summary>
        private bool _isInitialized;
        private bool _isLoading;
        private bool _isPrevPayPeriodButtonVisible;
        private string _dateText;
        private bool _isNextPayPeriodButtonVisible;
        private bool _isOffline;
        private string _offlineText;
        private string _tryAgainButtonText;
        private string _weekStatusLabel;
        /// <summary>
        /// Counter exposed to the view. Each successful load increments it, so the value differs
        /// every time and a change notification is raised.
        /// </summary>
        private int _triggerLoadIfNotScrollable;

        private readonly IAnalyticsService _analyticsService;
        private readonly IConnectivityService _connectivityService;
        private readonly IApprovalRemoteDataProvider _approvalRemoteDataProvider;
        private readonly IDateTimeService _dateTimeService;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IAppPrefsService _appPrefsService;
        private readonly IUserPermissionService _userPermissionService;
        private readonly INativeDataService _nativeDataService;

        public ICommand LoadPreviousPayPeriodCommand { get; }
        public ICommand LoadNextPayPeriodCommand { get; }
        public ICommand NavigateToDetailsCommand { get; }
        public ICommand TryAgainCommand { get; }

        public bool IsInitialized
        {
            get { return _isInitialized; }
            set { this.RaiseAndSetIfChanged(ref _isInitialized, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { this.RaiseAndSetIfChanged(ref _isLoading, value); }
        }

        public bool IsPrevPayPeriodButtonVisible
        {
            get { return _isPrevPayPeriodButtonVisible; }
            set { this.RaiseAndSetIfChanged(ref _isPrevPayPeriodButtonVisible, value); }
        }

        public string DateText
        {
            get { return _dateText; }
            set { this.RaiseAndSetIfChanged(ref _dateText, value); }
        }

        public bool IsNextPayPeriodButtonVisible
        {
            get { return _isNextPayPeriodButtonVisible; }
            set { this.RaiseAndSetIfChanged(ref _isNextPayPeriodButtonVisible, value); }
        }

        public bool IsOffline
        {
            get { return _isOffline; }
            set { this.RaiseAndSetIfChanged(ref _isOffline, value); }
        }

        public string OfflineText
        {
            get { return _offlineText; }
            set { this.RaiseAndSetIfChanged(ref _offlineText, value); }
        }

        public string TryAgainButtonText
        {
            get { return _tryAgainButtonText; }
            set { this.RaiseAndSetIfChanged(ref _tryAgainButtonText, value); }
        }

        public string WeekStatusLabel
        {
            get { return _weekStatusLabel; }
            set { this.RaiseAndSetIfChanged(ref _weekStatusLabel, value); }
        }

        public string MyTimeCardText { get; set; }

        public string EmployeeTimeCardsText { get; set; }

        public int TriggerLoadIfNotScrollable
        {
            get { return _triggerLoadIfNotScrollable; }
            set { this.RaiseAndSetIfChanged(ref _triggerLoadIfNotScrollable, value); }
        }

        public ObservableList<object> Items { get; set; }
        /// <summary>
        /// Holds two entries per employee other than the logged-in user, one tagged Current and one
        /// tagged Previous through SelectedPayPeriod. Entries start empty and are filled in place
        /// as rows download, so rebuilding the list keeps data already fetched.
        /// </summary>
        private List<PayPeriodSummary> EmployeeSummaries { get; set; }

        /// <summary>
        /// The period the list is showing. It is set at the start of each own-summary load and read
        /// by employee lookups, approval calls and the extras sent to the review screen.
        /// </summary>
        private ApprovalPayPeriod _selectedPayPeriod;
        /// <summary>
        /// Time of the first successful own-summary load, set once. The timing analytics in
        /// NavigateToDetails and ChangeApproval measure from it and are skipped while it is null.
        /// </summary>
        private DateTime? _whenInitialLoadFinished;
        /// <summary>
        /// Becomes true after the first approval change sent directly to the provider. The timing
        /// event in ChangeApproval is logged only while it is still false.
        /// </summary>
        private bool _didTapApproveOrUnapprove;
        /// <summary>
        /// Read once in the constructor, so a later change to the preference is not seen by this
        /// instance.
        /// </summary>
        private readonly bool _hasMessage;
        private readonly Guid _loggedInUserId;

        public ApprovalSummaryViewModel(IAnalyticsService analyticsService, IConnectivityService connectivityService,
            IApprovalRemoteDataProvider approvalRemoteDataProvider, IDateTimeService dateTimeService,
            IDeviceInfoService deviceInfoService, ILocalizationService localizationService, ISessionService sessionService, IAppPrefsService appPrefsService, IUserPermissionService userPermissionService, INativeDataService nativeDataService) : base(localizationService, sessionService)
        {
            _analyticsService = analyticsService;
            _connectivityService = connectivityService;
            _approvalRemoteDataProvider = approvalRemoteDataProvider;
            _dateTimeService = dateTimeService;
            _deviceInfoService = deviceInfoService;
            _appPrefsService = appPrefsService;
            _userPermissionService = userPermissionService;
            _nativeDataService = nativeDataService;

            Title = L("Approvals");

            LoadPreviousPayPeriodCommand = new RelayCommand(ExecutePreviousPayPeriodCommand);
            LoadNextPayPeriodCommand = new RelayCommand(ExecuteNextPayPeriodCommand);
            NavigateToDetailsCommand = new RelayCommand<ApprovalSummaryItem>(NavigateToDetails);
            TryAgainCommand = new RelayCommand(ExecuteRefreshCommand);
            OfflineText = L("Your device needs to be online to approve. Please try again when you have an Internet connection.");
            TryAgainButtonText = L("Try Again");

            // Only the exact value "message" enables the message row. The values "signature" and
            // "both" are checked in ChangeApproval instead.
            _hasMessage = _appPrefsService.ApprovalSignature == "message";

            MyTimeCardText = L("My Time");
            EmployeeTimeCardsText = L("Employee Time");

            Items = new ObservableList<object>();
            EmployeeSummaries = new List<PayPeriodSummary>();

            _loggedInUserId = _appPrefsService.EmployeeGuid;
        }

        /// <summary>
        /// The load starts here and the caller does not wait for it to finish.
        /// </summary>
        public override async void InitialUpdate()
        {
            base.InitialUpdate();
            await Refresh();
        }

        /// <summary>
        /// Logs a screen view on every bind.
        /// </summary>
        public override void Bind()
        {
            base.Bind();

            _analyticsService.Show(AnalyticsService.Feature.Approvals);
        }

        public override void Unbind()
        {
            base.Unbind();
        }

        public override void ScreenDismissed(Screen screen, string extras)
        {
            base.ScreenDismissed(screen, extras);

            // Only the review screen returns approval flags. All four must be present, otherwise
            // the list is left unchanged.
            if (screen == Screen.ApprovalReview)
            {
                var bundle = new Extras(extras);
                if (bundle.HasExtra("IsEmployeeApproved") && bundle.HasExtra("CanEmployeeChangeApproval") &&
                    bundle.HasExtra("IsSupervisorApproved") && bundle.HasExtra("CanSupervisorChangeApproval"))
                {
                    var isEmployeeApproved = bundle.GetBool("IsEmployeeApproved");
                    var canEmployeeChangeApproval = bundle.GetBool("CanEmployeeChangeApproval");
                    var isSupervisorApproved = bundle.GetBool("IsSupervisorApproved");
                    var canSupervisorChangeApproval = bundle.GetBool("CanSupervisorChangeApproval");

                    // Index 1 is the logged-in user's card, because ReloadListWithMyCardSummary
                    // puts the My Time label at 0 and that card at 1. ChangeApproval opens the
                    // review screen only for the user's own card, so this target matches.
                    UpdateSummaryCardApprovalStatus(1, isEmployeeApproved, canEmployeeChangeApproval, isSupervisorApproved, canSupervisorChangeApproval);
                }
            }
        }

        private async void ExecuteRefreshCommand()
        {
            await Refresh();
        }

        /// <summary>
        /// Previous and next each load only the logged-in user's summary. Employee rows for that
        /// period are filled later on demand.
        /// </summary>
        private async void ExecutePreviousPayPeriodCommand()
        {
            await RetrieveMyPreviousSummaryAndReloadList();
        }

        private async void ExecuteNextPayPeriodCommand()
        {
            await RetrieveMyCurrentSummaryAndReloadList();
        }

        private async Task Refresh()
        {
            // Being offline stops the whole refresh before anything changes. The view can then
            // show OfflineText, and TryAgainCommand calls this method again.
            IsOffline = !_connectivityService.HasConnectivity;
            if (IsOffline)
            {
                return;
            }

            if (!IsInitialized)
            {
                // Shows an empty own card while the first download is in flight. After a
                // successful load, the existing list stays until it is rebuilt.
                ReloadListWithMyCardPlaceholder();
            }

            if (_userPermissionService.CanApproveForOthers)
            {
                // Employee entries must exist before the rebuild below, because
                // ReloadListWithMyCardSummary lists them from EmployeeSummaries.
                LoadEmployeeList();
            }
            // Refresh always returns to the current period, whichever period was shown before.
            await RetrieveMyCurrentSummaryAndReloadList();
        }

        private void LoadEmployeeList()
        {
            var employeeData = _nativeDataService.FetchEmployeesInViewset();
            // The logged-in user is excluded because their card is shown separately under My Time.
            var employees = employeeData.Where(x => x.EmployeeId != _loggedInUserId).ToList();
            foreach (var employee in employees)
            {
                EmployeeSummaries.Add(new PayPeriodSummary
                {
                    Employee = new EmployeeV2
                    {
                        Id = employee.EmployeeId,
                        FirstName = employee.EmployeeFirstName,
                        MiddleName = employee.EmployeeMiddleName,
                        LastName = employee.EmployeeLastName,
                        Number = employee.EmployeeNumber,
                        Suffix = employee.EmployeeSuffix
                    },
                    SelectedPayPeriod = (int)ApprovalPayPeriod.Current,
                    Problems = new List<TimeRecordProblem>()
                });
                // The Previous entry comes from cloning the Current entry just added and retagging
                // it, so each employee gets one entry per period.
                var summary = (PayPeriodSummary)EmployeeSummaries.Last().Clone();
                summary.SelectedPayPeriod = (int)ApprovalPayPeriod.Previous;
                EmployeeSummaries.Add(summary);
            }
            // The bucketed count is one less than the size of the fetched list. Example: 25
            // fetched gives 24, which logs TwentyOneToThirty; 11 fetched gives 10, which logs
            // ZeroToTen.
            var employeeCount = employeeData.Count - 1;

			// Each bucket includes its lower bound and excludes its upper bound. Values of 51 and
			// above fall through to FiftyPlus.
			if (employeeCount < 11)
			{
				_analyticsService.Custom(AnalyticsService.Feature.Approvals, AnalyticsService.Property.NumberOfEmployees, AnalyticsService.Value.ZeroToTen);
			}
			else if (11 <= employeeCount && employeeCount < 21)
			{
				_analyticsService.Custom(AnalyticsService.Feature.Approvals, AnalyticsService.Property.NumberOfEmployees, AnalyticsService.Value.ElevenToTwenty);
			}
			else if (21 <= employeeCount && employeeCount < 31)
			{
				_analyticsService.Custom(AnalyticsService.Feature.Approvals, AnalyticsService.Property.NumberOfEmployees, AnalyticsService.Value.TwentyOneToThirty);
			}
			else if (31 <= employeeCount && employeeCount < 41)
			{
				_analyticsService.Custom(AnalyticsService.Feature.Approvals, AnalyticsService.Property.NumberOfEmployees, AnalyticsService.Value.ThirtyOneToForty);
			}
			else if (41 <= employeeCount && employeeCount < 51)
			{
				_analyticsService.Custom(AnalyticsService.Feature.Approvals, AnalyticsService.Property.NumberOfEmployees, AnalyticsService.Value.FortyOneToFifty);
			}
			else
			{
				_analyticsService.Custom(AnalyticsService.Feature.Approvals, AnalyticsService.Property.NumberOfEmployees, AnalyticsService.Value.FiftyPlus);
			}
        }

        // Stay statefull!! Must update the employee summaries for it to work!! Do not overwrite EmployeeSummaries!!
        private void UpdateEmployeeSummary(Guid employeeId, PayPeriodSummary summary)
        {
            // Matches on both the employee and the selected period, so only that period's entry
            // changes. The entry must exist; RetrieveEmployeeSummary checks for it before calling
            // here.
            var data = EmployeeSummaries.FirstOrDefault(x =>
                x.Employee.Id == employeeId && x.SelectedPayPeriod == (int)_selectedPayPeriod);
            data.StartDate = summary.StartDate;
            data.StopDate = summary.StopDate;
            data.Reg = summary.Reg;
            data.OT1 = summary.OT1;
            data.OT2 = summary.OT2;
            data.Break = summary.Break;
            data.IsEmployeeApproved = summary.IsEmployeeApproved;
            data.CanEmployeeChangeApproval = summary.CanEmployeeChangeApproval;
            data.IsSupervisorApproved = summary.IsSupervisorApproved;
            data.CanSupervisorChangeApproval = summary.CanSupervisorChangeApproval;
            data.Problems = summary.Problems;
            data.IsDownloaded = summary.IsDownloaded;
        }

        private void NavigateToDetails(ApprovalSummaryItem arg)
        {
            // Looks up the row currently in Items for that employee, because the tapped item may
            // be an older instance that was replaced after a download or an approval change.
            // DidTapDetails is then set on the live row.
            var model = Items.Where(x => x.GetType() == typeof(ApprovalSummaryItem)).Select(y => (ApprovalSummaryItem)y).First(z => z.EmployeeId == arg.EmployeeId);

            var property = arg.IsLoggedInUser ? AnalyticsService.Property.MyTimeCard : AnalyticsService.Property.EmployeeTimeCard;
            _analyticsService.Tap(AnalyticsService.Feature.Approvals, property);
            
            // Logs Within5Seconds only for the first details tap on a row, and only when that tap
            // comes less than 5 seconds after the first load finished.
            if (!model.DidTapDetails && _whenInitialLoadFinished.HasValue)
            {
                var difference = _dateTimeService.Now - _whenInitialLoadFinished.Value;
                if (difference.TotalSeconds < 5)
                {
                    _analyticsService.Custom(AnalyticsService.Feature.Approvals, property, AnalyticsService.Value.Within5Seconds);
                }
            }
            // ChangeApproval reads this flag to log approvals made without opening details.
            model.DidTapDetails = true;

            // Builds the display name from the summary's employee using the user's name-format
            // preferences. A null employee gives null for every name part.
            var employeeName = new Employee
            {
                EmployeeNumber = arg.PayPeriodSummary.Employee?.Number,
                EmployeeFirstName = arg.PayPeriodSummary.Employee?.FirstName,
                EmployeeMiddleName = arg.PayPeriodSummary.Employee?.MiddleName,
                EmployeeLastName = arg.PayPeriodSummary.Employee?.LastName,
                EmployeeSuffix = arg.PayPeriodSummary.Employee?.Suffix,
            }.FormatName(_appPrefsService);
            
            var extras = new Extras();
            extras.Put("StartDateArg", arg.PayPeriodSummary.StartDate);
            extras.Put("EndDateArg", arg.PayPeriodSummary.StopDate);
            extras.Put("EmployeeIdArg", arg.PayPeriodSummary.Employee.Id);
            extras.Put("EmployeeNameArg", employeeName);
            // The details screen receives the period dates and the employee identity through
            // extras keyed by these strings.
            _navigationService.Present(Id, Screen.ApprovalDetails, extras);
        }

        private async Task RetrieveMyCurrentSummaryAndReloadList()
        {
            // The period is set before the await, so row lookups and the rebuild use the Current
            // entries.
            _selectedPayPeriod = ApprovalPayPeriod.Current;
            IsLoading = true;
            try
            {
                var summary = await _approvalRemoteDataProvider.LegacyCurrentSummary(_loggedInUserId);
                // IsDownloaded marks the card as holding real data rather than a placeholder.
                summary.IsDownloaded = true;
                ReloadListWithMyCardSummary(summary);
                // Only the first success records the time, so later reloads leave the analytics
                // baseline unchanged.
                if (!_whenInitialLoadFinished.HasValue)
                {
                    _whenInitialLoadFinished = _dateTimeService.Now;
                }
                IsPrevPayPeriodButtonVisible = true;
                IsNextPayPeriodButtonVisible = false;
                TriggerLoadIfNotScrollable++;
            }
            catch (Exception e)
            {
                // Only a ServiceException shows a snackbar, worded by whether the device is
                // online. Any other exception only sets HasBusyOperationFailed.
                if (e is ServiceException)
                {
                    var message = _connectivityService.HasConnectivity
                            ? L("There was a problem, try again.")
                            : L("Internet not available.");

                    _navigationService.ShowSnackbar(message);
                }
                HasBusyOperationFailed = true;
            }
            // Runs after both success and failure, so the loading state is always cleared.
            IsLoading = false;
        }

        private async Task RetrieveMyPreviousSummaryAndReloadList()
        {
            // The analytics event is logged before the request, so a switch to the previous period
            // is counted even when the load fails.
            _analyticsService.Custom(AnalyticsService.Feature.Approvals, AnalyticsService.Property.PayPeriod, AnalyticsService.Value.Previous);
            _selectedPayPeriod = ApprovalPayPeriod.Previous;
            IsLoading = true;
            try
            {
                var summary = await _approvalRemoteDataProvider.LegacyPreviousSummary(_loggedInUserId);
                summary.IsDownloaded = true;
                ReloadListWithMyCardSummary(summary);
                IsPrevPayPeriodButtonVisible = false;
                IsNextPayPeriodButtonVisible = true;
                TriggerLoadIfNotScrollable++;
            }
            catch (Exception e)
            {
                if (e is ServiceException)
                {
                    var message = _connectivityService.HasConnectivity
                            ? L("There was a problem, try again.")
                            : L("Internet not available.");

                    _navigationService.ShowSnackbar(message);
                }
                HasBusyOperationFailed = true;
            }
            IsLoading = false;
        }

        /// <summary>
        /// Fills one employee row on demand. The callback receives the row index, the resulting
        /// item, and true when the load failed; its return value is ignored.
        /// </summary>
        public async Task RetrieveEmployeeSummary(int index, Func<int, ApprovalSummaryItem, bool, bool> callback)
        {
            // The index must point at an ApprovalSummaryItem. The cast throws for label, problems
            // or message rows.
            var model = (ApprovalSummaryItem)Items[index];
            var summary = EmployeeSummaries.FirstOrDefault(x =>
                x.Employee.Id == model.EmployeeId && x.SelectedPayPeriod == (int)_selectedPayPeriod);
            // If there is no entry for this employee in the selected period, as with the logged-in
            // user's card, nothing is loaded and the callback is not called.
            if (summary == null)
            {
                return;
            }

            if (_selectedPayPeriod == ApprovalPayPeriod.Current)
            {
                try
                {
                    var employeeSummary = await _approvalRemoteDataProvider.LegacyCurrentSummary(model.EmployeeId);
                    employeeSummary.IsDownloaded = true;
                    // Writes the download back into EmployeeSummaries so the next rebuild of Items
                    // shows it without downloading again.
                    UpdateEmployeeSummary(model.EmployeeId, employeeSummary);

                    model = CreateSummaryItem(employeeSummary);
                    // A new item replaces the row and carries fresh labels, hours and approval
                    // state.
                    Items[index] = model;
                    callback(index, model, false);
                }
                catch (Exception e)
                {
                    if (e is ServiceException)
                    {
                        var message = _connectivityService.HasConnectivity
                                ? L("There was a problem, try again.")
                                : L("Internet not available.");

                        _navigationService.ShowSnackbar(message);
                    }
                    // On failure, the original row is passed back unchanged with the failed flag
                    // set.
                    callback(index, model, true);
                }
            }
            else
            {
                try
                {
                    // Same steps as the Current branch, but fetching the previous period.
                    var employeeSummary = await _approvalRemoteDataProvider.LegacyPreviousSummary(model.EmployeeId);
                    employeeSummary.IsDownloaded = true;
                    UpdateEmployeeSummary(model.EmployeeId, employeeSummary);

                    model = CreateSummaryItem(employeeSummary);
                    Items[index] = model;
                    callback(index, model, false);
                }
                catch (Exception e)
                {
                    if (e is ServiceException)
                    {
                        var message = _connectivityService.HasConnectivity
                                ? L("There was a problem, try again.")
                                : L("Internet not available.");

                        _navigationService.ShowSnackbar(message);
                    }
                    callback(index, model, true);
                }
            }
        }

        public void ReloadListWithMyCardPlaceholder()
        {
            var today = new DateTime();
            // Each offset is (weekday minus target weekday, plus 7) mod 7 days; adding 7 keeps the
            // value non-negative before the modulo. Example: for a Wednesday (3) against Monday
            // (1), (7 + 2) % 7 = 2, so two days are added.
            var startDate = today.AddDays((7 + ((int)today.DayOfWeek - (int)DayOfWeek.Monday)) % 7);
            var stopDate = today.AddDays((7 + ((int)today.DayOfWeek - (int)DayOfWeek.Friday)) % 7);
            // Zero hours and an empty problem list, with IsDownloaded left false.
            var summary = new PayPeriodSummary
            {
                StartDate = startDate,
                StopDate = stopDate,
                Reg = 0,
                OT1 = 0,
                OT2 = 0,
                Break = 0,
                Problems = new List<TimeRecordProblem>()
            };
            var summaryItem = CreateSummaryItem(summary);
            // Replaces the whole list with the single placeholder card.
            Items.Clear();
            Items.BeginUpdate();
            Items.Insert(0, summaryItem);
            Items.CommitUpdate();
        }

        public void ReloadListWithMyCardSummary(PayPeriodSummary summary)
        {
            // Marks that real data has been shown, which stops Refresh from building the
            // placeholder again.
            IsInitialized = true;

            var culture = _localizationService.GetCultureForUser();
            // The range text shows the abbreviated month and the day of each end, in the user's
            // culture.
            DateText = L("{0} – {1}", summary.StartDate.ToString("MMM d", culture), summary.StopDate.ToString("MMM d", culture));

            // Button visibility follows the period: the Current period offers only Previous, and
            // the Previous period offers only Next.
            if (_selectedPayPeriod == ApprovalPayPeriod.Current)
            {
                IsPrevPayPeriodButtonVisible = true;
                IsNextPayPeriodButtonVisible = false;
            }
            else
            {
                IsPrevPayPeriodButtonVisible = false;
                IsNextPayPeriodButtonVisible = true;
            }

            // The Closed label appears only when the summary reports the week as closed. Otherwise
            // the label is emptied.
            WeekStatusLabel = summary.IsClosed ? L("Closed") : string.Empty;

            var myCardSummaryItem = CreateSummaryItem(summary);
            var problemsItem = CreateProblemsItem(summary.Problems);
            var messageItem = CreateMessageItem();

            // Row order is the My Time label at 0, the own card at 1, then the optional problems
            // and message rows, then the Employee Time label and the employee cards. Example: with
            // problems and no message, the Employee Time label lands at 3 and the first employee
            // card at 4. ScreenDismissed relies on the own card being at 1.
            Items.Clear();
            Items.BeginUpdate();
            var index = 0;
            Items.Insert(index++, new ApprovalLabelItem(ApprovalLabelItem.LabelType.MyTimeCardText));
            Items.Insert(index++, myCardSummaryItem);

            if (problemsItem != null)
            {
                Items.Insert(index++, problemsItem);
            }

            if (messageItem != null)
            {
                Items.Insert(index++, messageItem);
            }

            if (_userPermissionService.CanApproveForOthers)
            {
                Items.Insert(index++, new ApprovalLabelItem(ApprovalLabelItem.LabelType.EmployeeTimeCardsText));
                // Lists only entries tagged with the selected period. Entries not yet downloaded
                // appear as rows that RetrieveEmployeeSummary fills later.
                var selectedSummaries = EmployeeSummaries.Where(x => x.SelectedPayPeriod == (int)_selectedPayPeriod)
                    .ToList();
                foreach (var s in selectedSummaries)
                {
                    Items.Insert(index++, CreateSummaryItem(s));
                }
            }

            Items.CommitUpdate();
        }

        public async void ChangeApproval(int index, ApprovalSummaryItem summary, Func<int, ApprovalSummaryItem, bool, bool> callback)
        {
            // The card's current state decides the direction of the change: an approved card is
            // unapproved, and an unapproved card is approved.
            var isApproved = summary.IsApproved;
            var approvalType = summary.IsLoggedInUser ? ApprovalType.MyTimeCard : ApprovalType.EmployeeTimeCard;

            if (isApproved)
            {
                var property = summary.IsLoggedInUser ? AnalyticsService.Property.MyTimeCardUnapprove : AnalyticsService.Property.EmployeeTimeCardUnapprove;
                _analyticsService.Tap(AnalyticsService.Feature.Approvals, property);
            }
            else
            {
                var property = summary.IsLoggedInUser ? AnalyticsService.Property.MyTimeCardApprove : AnalyticsService.Property.EmployeeTimeCardApprove;
                _analyticsService.Tap(AnalyticsService.Feature.Approvals, property);
                // Logs Never when a card is approved without its details having been opened.
                if (!summary.DidTapDetails)
                {
                    _analyticsService.Custom(AnalyticsService.Feature.Approvals, property, AnalyticsService.Value.Never);
                }
                if (!_didTapApproveOrUnapprove && _whenInitialLoadFinished.HasValue)
                {
                    var difference = _dateTimeService.Now - _whenInitialLoadFinished.Value;
                    // Timing buckets: under 5 seconds logs Within5Seconds, 5 to 30 seconds
                    // inclusive logs Within30Seconds, and anything longer logs After30Seconds.
                    // Example: 12 seconds after the first load logs Within30Seconds.
                    var analyticsValue = difference.TotalSeconds < 5 ? AnalyticsService.Value.Within5Seconds :
                        difference.TotalSeconds <= 30 ? AnalyticsService.Value.Within30Seconds :
                        AnalyticsService.Value.After30Seconds;
                    _analyticsService.Custom(AnalyticsService.Feature.Approvals, property, analyticsValue);
                }
            }

            var signature = _appPrefsService.ApprovalSignature;
            // Approving the user's own card when a signature is required opens the review screen
            // instead of calling the provider, and the result comes back through ScreenDismissed.
            // Unapproving, and any employee card, skip review.
            if ((signature == "signature" || signature == "both") && !isApproved && approvalType == ApprovalType.MyTimeCard)
            {
                var extras = new Extras();
                extras.Put("selectedPayPeriod", _selectedPayPeriod.ToString());
                extras.Put("approvalType", approvalType.ToString());
                _navigationService.Present(Id, Screen.ApprovalReview, extras);
            }
            else
            {
                _didTapApproveOrUnapprove = true;
                IsBusyVisible = true;
                // Any platform other than iOS is reported as Android.
                var deviceType = _deviceInfoService.Platform == DevicePlatform.iOS ? "iPhone" : "Android";
                try
                {
                    // Sends the toggled state for the selected period. The provider returns both
                    // the employee and the supervisor flags, which then update the row.
                    var myCardApprovalStatus = await _approvalRemoteDataProvider.LegacyChangePayPeriodApproval(summary.EmployeeId, _selectedPayPeriod, !isApproved, deviceType, null, null, approvalType);
                    UpdateSummaryCardApprovalStatus(index, myCardApprovalStatus.IsEmployeeApproved, myCardApprovalStatus.CanEmployeeChangeApproval,
                        myCardApprovalStatus.IsSupervisorApproved, myCardApprovalStatus.CanSupervisorChangeApproval);
                    // On success the callback runs only for employee cards.
                    if (approvalType == ApprovalType.EmployeeTimeCard)
                    {
                        // Reads the row after UpdateSummaryCardApprovalStatus has replaced it, so
                        // the callback receives the new item.
                        var item = (ApprovalSummaryItem) Items[index];
                        callback(index, item, false);
                    }
                }
                catch (Exception e)
                {
                    if (e is ServiceException)
                    {
                        var errorMessage = _connectivityService.HasConnectivity
                            ? isApproved ? L("Unable to unapprove") : L("Unable to approve")
                            : L("Internet not available.");

                        _navigationService.ShowSnackbar(errorMessage);
                    }
                    // On failure the callback receives null with the failed flag, for either card
                    // type.
                    callback(index, null, true);
                    HasBusyOperationFailed = true;
                }
                // Cleared after both outcomes.
                IsBusyVisible = false;
            }
        }

        private void UpdateSummaryCardApprovalStatus(int index, bool isEmployeeApproved, bool canEmployeeChangeApproval, bool isSupervisorApproved, bool canSupervisorChangeApproval)
        {
            // The index must hold an ApprovalSummaryItem; otherwise the as-cast gives null.
            var item = Items[index] as ApprovalSummaryItem;
            // The user's own card shows the employee flags, and anyone else's card shows the
            // supervisor flags.
            if (item.IsLoggedInUser)
            {
                item.IsApproved = isEmployeeApproved;
                item.CanChangeApproval = canEmployeeChangeApproval;
            }
            else
            {
                item.IsApproved = isSupervisorApproved;
                item.CanChangeApproval = canSupervisorChangeApproval;
            }
            // All four flags are stored on the summary as well, because the replacement row is
            // built from it.
            item.PayPeriodSummary.IsEmployeeApproved = isEmployeeApproved;
            item.PayPeriodSummary.CanEmployeeChangeApproval = canEmployeeChangeApproval;
            item.PayPeriodSummary.IsSupervisorApproved = isSupervisorApproved;
            item.PayPeriodSummary.CanSupervisorChangeApproval = canSupervisorChangeApproval;
            // The row is replaced by one built from the updated summary, so button text and
            // CanChangeApproval are recomputed. This includes the problems check in
            // CreateSummaryItem, which can turn the CanChangeApproval set above back to false.
            Items.BeginUpdate();
            Items.Delete(Items[index]);
            Items.Insert(index, CreateSummaryItem(item.PayPeriodSummary));
            Items.CommitUpdate();
        }

        public ApprovalSummaryItem CreateSummaryItem(PayPeriodSummary summary)
        {
            // A summary without an employee gets Guid.Empty as its id.
            var summaryEmployeeGuid = summary.Employee != null ? summary.Employee.Id : Guid.Empty;
            var isLoggedInUser = _loggedInUserId == summaryEmployeeGuid;
            // The user's own card shows employee-level approval, and other cards show
            // supervisor-level approval.
            var isApprovedStatus = isLoggedInUser ? summary.IsEmployeeApproved : summary.IsSupervisorApproved;

            var canChangeApproval = false;
            if (isLoggedInUser)
            {
                canChangeApproval = summary.CanEmployeeChangeApproval;
                // Problems block a change to the user's own card unless they may approve their own
                // time with exceptions. Example: CanEmployeeChangeApproval true, one problem and
                // no permission gives false.
                if (canChangeApproval && summary.Problems.Any() && !_userPermissionService.CanApproveOwnTimeWithExceptions)
                {
                    canChangeApproval = false;
                }
            }
            else
            {
                canChangeApproval = summary.CanSupervisorChangeApproval;
                // Same rule at supervisor level, using the supervisor exceptions permission.
                if (canChangeApproval && summary.Problems.Any() && !_userPermissionService.CanApproveWithExceptionsAtSupervisorLevel)
                {
                    canChangeApproval = false;
                }
            }

            var employeeName = new Employee
            {
                EmployeeNumber = summary.Employee?.Number,
                EmployeeFirstName = summary.Employee?.FirstName,
                EmployeeMiddleName = summary.Employee?.MiddleName,
                EmployeeLastName = summary.Employee?.LastName,
                EmployeeSuffix = summary.Employee?.Suffix,
            }.FormatName(_appPrefsService);

            // Total is Reg + OT1 + OT2; Break is shown separately and not added. Example: Reg 40,
            // OT1 5, OT2 1 and Break 2 give a total of 46. HasProblems is set only on other
            // employees' cards, because the user's own problems get their own row from
            // CreateProblemsItem.
            var summaryItem = new ApprovalSummaryItem
            {
                EmployeeName = employeeName,
                EmployeeId = summaryEmployeeGuid,
                TotalHoursLabel = L("Total"),
                RegularHoursLabel = L("Reg"),
                Overtime1HoursLabel = L("OT1"),
                Overtime2HoursLabel = L("OT2"),
                BreakHoursLabel = L("Unp"),
                DetailsButtonText = L("Details").ToUpper(),
                TotalHours = new TimeCardHours(summary.Reg + summary.OT1 + summary.OT2, _localizationService),
                RegularHours = new TimeCardHours(summary.Reg, _localizationService),
                Overtime1Hours = new TimeCardHours(summary.OT1, _localizationService),
                Overtime2Hours = new TimeCardHours(summary.OT2, _localizationService),
                BreakHours = new TimeCardHours(summary.Break, _localizationService),
                PayPeriodSummary = summary,
                IsDownloaded = summary.IsDownloaded,
                IsLoggedInUser = isLoggedInUser,
                ErrorMessage = L("Time card has errors"),
                EmployeeApprovedLabel = L("Employee Approved"),
                SupervisorApprovedLabel = L("Supervisor Approved"),
                LoadingTimePlaceholderText = L("Loading Time"),
                LoadingTotalPlaceholderText = L("Loading Total"),
                ApproveButtonText = isApprovedStatus ? L("Unapprove") : L("Approve"),
                HasProblems = !isLoggedInUser && summary.Problems.Any(),
                IsApproved = isApprovedStatus,
                CanChangeApproval = canChangeApproval,
            };
            return summaryItem;
        }

        public ApprovalProblemsItem CreateProblemsItem(IList<TimeRecordProblem> problems)
        {
            // An empty problem list returns null, so ReloadListWithMyCardSummary adds no problems
            // row.
            if (problems.Any())
            {
                // Problems and meal warnings are kept in separate lists and shown under separate
                // headings.
                var (Problems, Warnings) = ConvertProblemsToText(problems);
                return new ApprovalProblemsItem
                {
                    ProblemsMessage = L("Time Card Problems"),
                    Problems = Problems,
                    WarningsMessage = L("Meal Break Problems"),
                    Warnings = Warnings,
                };
            }
            return null;
        }

        private (List<string> Problems, List<string> Warnings) ConvertProblemsToText(IList<TimeRecordProblem> problems)
        {
            var problemStrings = new List<string>();
            var warningStrings = new List<string>();
            // Problems are sorted by time record time so the lines appear in time order.
            foreach (var problem in problems.OrderBy(x => x.TimeRecordTime))
            {
                var culture = _localizationService.GetCultureForUser();
                // Each problem line starts with the abbreviated weekday, month, day and short time
                // in the user's culture.
                var timeRecordTime = problem.TimeRecordTime.ToString("ddd MMM d", culture) + " " + problem.TimeRecordTime.ToString("t", culture);

                // InvalidSequence is exclusive: a record with it yields only that line, and its
                // meal warnings are dropped too.
                if (problem.Problems.Contains(TimeRecordProblems.InvalidSequence))
                {
                    problemStrings.Add($"{timeRecordTime} {L("Problem with Punch")}");
                }
                else
                {
                    // MissingInPunch hides the cost code and location lines for the same record,
                    // but the out-punch, overlap and meal checks below still run. Example:
                    // MissingInPunch plus MissingCostCode plus MissedMeal gives one Missing In
                    // Punch problem and one Missed Meal Break warning.
                    if (problem.Problems.Contains(TimeRecordProblems.MissingInPunch))
                    {
                        problemStrings.Add($"{timeRecordTime} {L("Missing In Punch")}");
                    }
                    else
                    {
                        if (problem.Problems.Contains(TimeRecordProblems.MissingCostCode))
                        {
                            problemStrings.Add($"{timeRecordTime} {L("Missing Cost Code")}");
                        }

                        if (problem.Problems.Contains(TimeRecordProblems.MissingLocation))
                        {
                            problemStrings.Add($"{timeRecordTime} {L("Missing Location")}");
                        }
                    }

                    if (problem.Problems.Contains(TimeRecordProblems.MissingPayrollOutPunch))
                    {
                        problemStrings.Add($"{timeRecordTime} {L("Missing Out Punch")}");
                    }

                    if (problem.Problems.Contains(TimeRecordProblems.OverlappingTime))
                    {
                        problemStrings.Add($"{timeRecordTime} {L("Overlapping Time")}");
                    }

                    if (problem.Problems.Contains(TimeRecordProblems.MissedMeal))
                    {
                        // Warnings carry no time prefix, so two records with the same warning
                        // produce two identical lines.
                        warningStrings.Add($"{L("Missed Meal Break")}");
                    }
                    
                    if (problem.Problems.Contains(TimeRecordProblems.InvalidMealDuration))
                    {
                        warningStrings.Add($"{L("Punched in early from meal break")}");
                    }
                }
            }
			return (problemStrings, warningStrings);
        }
        
        public ApprovalMessageItem CreateMessageItem()
        {
            // No message row appears unless the preference was "message" when this instance was
            // built.
            if (!_hasMessage)
            {
                return null;
            }
            var defaultEnglishMessage = _appPrefsService.ApprovalMessageEn;
            var userLanguage = (UserLanguage)_appPrefsService.EmployeeLanguage;
            var spanishMessage = _appPrefsService.ApprovalMessageEs;
            var frenchMessage = _appPrefsService.ApprovalMessageFr;
            // Spanish or French text replaces the English text only when the user's language
            // matches and that text is not blank. Every other case keeps the English text.
            if (userLanguage == UserLanguage.Spanish && !string.IsNullOrWhiteSpace(spanishMessage))
            {
                defaultEnglishMessage = spanishMessage;
            }
            else if (userLanguage == UserLanguage.French && !string.IsNullOrWhiteSpace(frenchMessage))
            {
                defaultEnglishMessage = frenchMessage;
            }
            return new ApprovalMessageItem
            {
                Message = defaultEnglishMessage,
            };
        }
    }
}
