/*
 * Backs a Blazor page that adds time for one or more employees, or edits one existing timesheet
 * record. The mode comes from the parameters: a TimesheetId means editing a record fetched from
 * the remote provider; an EmployeeGuid without one means adding time for that employee; neither
 * means a bulk add limited to employee ids read from the session's persistent cache. Picker
 * callbacks write selections and display text into one form model bound to an EditContext, then
 * notify that field so its validation reruns. On valid submit the form becomes a TimesheetDto,
 * bulk adds may first pause behind an approval-removal modal, and after saving and awaiting policy
 * updates the page navigates back to its source tab.
 */
namespace Fabric.Blazor.UI.Pages.Timesheet
{
    using System.Collections;
    using System.ComponentModel.DataAnnotations;
    using Fabric.Blazor.UI.Pages.CostCodePicker;
    using Fabric.Blazor.UI.Pages.DatePicker;
    using Fabric.Blazor.UI.Pages.EmployeePicker;
    using Fabric.Blazor.UI.Pages.LocationPicker;
    using Fabric.Model.DataObjects;
    using Fabric.Services;
    using Fabric.Services.Data.Policy;
    using Fabric.Services.Data.Timesheet;
    using Fabric.Services.Data.Timesheet.Dto;
    using Fabric.Services.Data.UserSession;
    using Fabric.Services.LoaderService;
    using Fabric.ViewModels;
    using Fabric.ViewModels.Extensions;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Telerik.Blazor.Components;
    using static Timesheet;

    /// <summary>
    /// Partial class for the <see cref="AddTime"/> component.
    /// </summary>
    public partial class AddTime
    {
        /// <summary>
        /// Form model bound to the EditContext. Data annotations and Validate check it, and in edit
        /// mode Clone and Equals compare it with a snapshot of the loaded record.
        /// </summary>
        private sealed class AddTimeForm : IValidatableObject
        {
            [MinLength(1, ErrorMessage = "Select an employee.")]
            public List<Guid> EmployeeGuids { get; set; } = new List<Guid>();

            [Required(ErrorMessage = "Please select a location.")]
            public Guid? LocationGuid { get; set; }

            [Required(ErrorMessage = "Please select a cost code.")]
            public Guid? CostCodeGuid { get; set; }

            [Required(ErrorMessage = "Please select at least one date.")]
            public List<DateOnly>? WorkDates { get; set; }

            /// <summary>
            /// Range and ValidHours work together: Range rejects zero and anything above 24, and
            /// ValidHours requires a multiple of a quarter hour. For example, 1.3 fails because 1.3
            /// % 0.25 is 0.05, while 3.75 passes.
            /// </summary>
            [Range(0.01, 24, ErrorMessage = "Hours cannot be zero.")]
            [ValidHours(ErrorMessage = "Please enter time in decimal format using only .25, .5, or .75 (e.g., 1.25, 2.5, or 3.75 hours).")]
            public decimal Hours { get; set; } = 0.25m;

            /// <summary>
            /// Free text with no validation; an empty string rather than null is the default.
            /// </summary>
            public string Comments { get; set; } = string.Empty;

            /// <summary>
            /// Is not set by any handler on this page; the submitted DTO takes its own LocalTime
            /// from the clock.
            /// </summary>
            public DateTimeOffset LocalTime { get; set; }

            /// <summary>
            /// The *Text properties only hold display strings built by the selection handlers, and
            /// Equals ignores them.
            /// </summary>
            public string? DateText { get; set; }

            public string? LocationText { get; set; }

            public string? CostCodeText { get; set; }

            public string? EmployeesText { get; set; }

            /// <summary>
            /// Repeats the employee check in code. The member name "EmployeeGuids" ties the error
            /// to that field, so the message shows beside the employee picker.
            /// </summary>
            public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
            {
                var errors = new List<ValidationResult>();

                if (EmployeeGuids == null || EmployeeGuids.Count == 0)
                {
                    errors.Add(new ValidationResult("Select an employee", new[] { "EmployeeGuids" }));
                }

                return errors;
            }

            /// <summary>
            /// Copies both lists into new List instances, so the snapshot keeps its values when the
            /// live form's lists are mutated, for example when an employee id is added to
            /// EmployeeGuids.
            /// </summary>
            public AddTimeForm Clone()
            {
                return new AddTimeForm
                {
                    EmployeeGuids = new List<Guid>(EmployeeGuids),
                    LocationGuid = LocationGuid,
                    LocationText = LocationText,
                    CostCodeGuid = CostCodeGuid,
                    CostCodeText = CostCodeText,
                    WorkDates = WorkDates != null ? new List<DateOnly>(WorkDates) : null,
                    DateText = DateText,
                    Hours = Hours,
                    Comments = Comments,
                    LocalTime = LocalTime,
                };
            }

            /// <summary>
            /// Compares only the values that are saved. Employee ids must match in order, while
            /// work dates are compared regardless of order through CompareWorkDates.
            /// </summary>
            public override bool Equals(object? obj)
            {
                if (obj is not AddTimeForm other)
                {
                    return false;
                }

                bool employeeGuidsEqual = EmployeeGuids.SequenceEqual(other.EmployeeGuids);
                bool locationEqual = LocationGuid == other.LocationGuid;
                bool costCodeEqual = CostCodeGuid == other.CostCodeGuid;
                bool workDatesEqual = CompareWorkDates(WorkDates, other.WorkDates);
                bool hoursEqual = Hours == other.Hours;
                bool commentsEqual = Comments == other.Comments;
                bool localTimeEqual = LocalTime == other.LocalTime;

                return employeeGuidsEqual && locationEqual && costCodeEqual && workDatesEqual && hoursEqual && commentsEqual && localTimeEqual;
            }

            /// <summary>
            /// Mixes the employee ids, location, cost code, each work date, hours, comments and
            /// local time into one hash.
            /// </summary>
            public override int GetHashCode()
            {
                var hash = new HashCode();

                foreach (var guid in EmployeeGuids)
                {
                    hash.Add(guid);
                }

                hash.Add(LocationGuid);
                hash.Add(CostCodeGuid);

                if (WorkDates != null)
                {
                    foreach (var date in WorkDates)
                    {
                        hash.Add(date);
                    }
                }

                hash.Add(Hours);
                hash.Add(Comments);
                hash.Add(LocalTime);

                return hash.ToHashCode();
            }
        }

        /// <summary>
        /// Turns the value into a string and parses it as a decimal; null becomes "0". Zero and
        /// negative values pass here so that Range reports them, and only positive values must be
        /// whole quarters.
        /// </summary>
        public class ValidHoursAttribute : ValidationAttribute
        {
            public override bool IsValid(object? value)
            {
                var stringValue = value?.ToString() ?? "0";
                decimal hours = decimal.Parse(stringValue);
                return hours <= 0 || hours % 0.25m == 0;
            }
        }

        /// <summary>
        /// Two null lists count as equal, and one null list never equals a non-null one. Otherwise
        /// both lists are sorted before comparing, so {d2, d1} equals {d1, d2}.
        /// </summary>
        private static bool CompareWorkDates(List<DateOnly>? list1, List<DateOnly>? list2)
        {
            if (list1 == null && list2 == null)
            {
                return true;
            }

            if (list1 == null || list2 == null)
            {
                return false;
            }

            return list1.OrderBy(d => d).SequenceEqual(list2.OrderBy(d => d));
        }

        /// <summary>
        /// Filled from the "disabled" query string value or from a parameter.
        /// </summary>
        [SupplyParameterFromQuery(Name = "disabled")]
        [Parameter]
        public DateTime[] DisabledDates { get; set; }

        public List<DateOnly> DisabledDateOnlys { get; set; } = new List<DateOnly>();

        /// <summary>
        /// The timesheet tab to return to, used by OnClose and after a successful submission.
        /// </summary>
        [SupplyParameterFromQuery(Name = "sourceTab")]
        public string SourceTab { get; set; } = TimesheetTabs.MyTimesheet.ToString();

        [CascadingParameter]
        public TelerikNotification NotificationService { get; set; }

        [Parameter]
        public int? TimesheetId { get; set; }

        [Parameter]
        public string StartDate { get; set; }

        [Parameter]
        public string EndDate { get; set; }

        [Parameter]
        public Guid? EmployeeGuid { get; set; }

        public bool IsApprovalRemovalModalVisible { get; set; }

        [Inject]
        private IConnectivityService ConnectivityService { get; set; }

        [Inject]
        private ILoaderService LoaderService { get; set; }

        [Inject]
        private IPolicyRemoteDataProvider PolicyDataService { get; set; }

        [Inject]
        private IAppPrefsService AppPrefsService { get; set; }

        [Inject]
        private ITimesheetRemoteDataProvider TimesheetRemoteDataProvider { get; set; }

        [Inject]
        private NavigationManager Navigation { get; set; }

        [Inject]
        private INativeDataService NativeDataService { get; set; }

        [Inject]
        private ILocalizationService LocalizationService { get; set; }

        [Inject]
        private ISessionService SessionService { get; set; }

        /// <summary>
        /// Readonly because the EditContext created in OnInitializedAsync holds this exact
        /// instance, so every handler must change its properties rather than replace it.
        /// </summary>
        private readonly AddTimeForm _timesheetFormContext = new ();
        /// <summary>
        /// Snapshot of the form as first loaded. In edit mode OnFormChanged compares the live form
        /// with it.
        /// </summary>
        private AddTimeForm _editTimesheetFormContext = new ();
        private EditContext _editContext;
        private bool _enableSave;
        private readonly EventHandler<FieldChangedEventArgs> _onFieldChangedHandler;
        private List<DateOnly> _previouslySelectedDates = new ();
        private DatePicker _datePicker;
        private LocationPicker _locationPicker;
        private CostCodePicker _costCodePicker;
        private EmployeePicker _employeePicker;
        private FieldIdentifier _selectedLocationFieldIdentifier;
        private FieldIdentifier _selectedCostCodeFieldIdentifier;
        private FieldIdentifier _selectedDatesFieldIdentifier;
        private FieldIdentifier _selectedEmployeesFieldIdentifier;
        private List<Guid> _previouslySelectedEmployees { get; set; } = new ();
        private List<Guid> _listingSelectedEmployees { get; set; } = new ();
        /// <summary>
        /// Lets every employee through by default; bulk add narrows it to the cached ids.
        /// </summary>
        private Func<Employee, bool> Filter { get; set; } = _ => true;

        /// <summary>
        /// Keeps cost codes whose Type is "timestamp" out of the picker.
        /// </summary>
        private Func<CostCode, bool> FilterCostCode { get; set; } = cc => cc.Type != "timestamp";

        private List<string> _employeesWithApprovalsToBeRemoved = new ();

        private const string PageCachePrefix = "TimesheetsViewModel";

        private string _changedText = string.Empty;
        private IPersistentCache _persistentCache;
        /// <summary>
        /// The three modes exclude each other: any TimesheetId means editing, even after
        /// SyncOriginalRecordAndForm sets EmployeeGuid.
        /// </summary>
        private bool _isEditing => TimesheetId != null;
        private bool _isBulkAdd => EmployeeGuid == null && !_isEditing;
        private bool _isSingleAdd => EmployeeGuid != null && !_isEditing;
        private string EmployeeIdsKey => PageCachePrefix + "." + "EmployeeIdsKey";
        private const string _offlineEditingErrorMessage = "Your device needs to be online to add/edit or delete time, please try again when you have an internet connection.";

        /// <summary>
        /// The snapshot is cloned before any data loads, and SetupFieldIdentifiers must run after
        /// the EditContext exists because it asks that context for fields.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            _changedText = L("Changed");
            _editTimesheetFormContext = _timesheetFormContext.Clone();
            _editContext = new EditContext(_timesheetFormContext);

            SetupFieldIdentifiers();

            if (_isBulkAdd)
            {
                _persistentCache = SessionService.CurrentSession?.PersistentCache;
                // A missing cache entry gives an empty list, and the filter below then hides every
                // employee.
                _listingSelectedEmployees = _persistentCache.GetGuids(EmployeeIdsKey)?.ToList() ?? new ();
                Filter = e => _listingSelectedEmployees.Contains(e.EmployeeId);
            }

            if (_isEditing)
            {
                // The loader covers the remote fetch; StateHasChanged redraws the form with the
                // loaded values before the loader hides.
                LoaderService.Show();
                SyncOriginalRecordAndForm(await GetTimesheetRecord());
                StateHasChanged();
                LoaderService.Hide();
            }
            else
            {
                // In both add modes Save is enabled at once; single add also pre-selects the given
                // employee.
                if (!_isBulkAdd)
                {
                    _timesheetFormContext.EmployeeGuids.Add(EmployeeGuid!.Value);
                    _enableSave = true;
                }
                else
                {
                    _enableSave = true;
                }
            }
        }

        /// <summary>
        /// Only edit mode compares against the snapshot, so changing a field back to its original
        /// value disables Save again.
        /// </summary>
        private void OnFormChanged(object obj)
        {
            if (_isEditing)
            {
                _enableSave = !_editTimesheetFormContext.Equals(_timesheetFormContext);
            }
        }

        /// <summary>
        /// Stores a FieldIdentifier for each picker-driven property, so each handler can notify its
        /// own field and refresh that field's validation messages.
        /// </summary>
        private void SetupFieldIdentifiers()
        {
            _selectedLocationFieldIdentifier = _editContext.Field(nameof(AddTimeForm.LocationGuid));
            _selectedCostCodeFieldIdentifier = _editContext.Field(nameof(AddTimeForm.CostCodeGuid));
            _selectedDatesFieldIdentifier = _editContext.Field(nameof(AddTimeForm.WorkDates));
            _selectedEmployeesFieldIdentifier = _editContext.Field(nameof(AddTimeForm.EmployeeGuids));
        }

        private async Task<TimesheetDto> GetTimesheetRecord()
        {
            return await TimesheetRemoteDataProvider.GetTimesheet(TimesheetId!.Value);
        }

        /// <summary>
        /// A null record leaves the form untouched. Only the first employee id is used, and the
        /// form is filled before the picker handlers run so they build the display texts from the
        /// loaded values. The snapshot is taken last, and Save is disabled until something changes.
        /// </summary>
        private void SyncOriginalRecordAndForm(TimesheetDto timesheet)
        {
            if (timesheet != null)
            {
                _previouslySelectedDates = timesheet.WorkDates;
                EmployeeGuid = timesheet.EmployeeGuids[0];
                _timesheetFormContext.EmployeeGuids.Add(timesheet.EmployeeGuids[0]);
                _timesheetFormContext.WorkDates = timesheet.WorkDates;
                _timesheetFormContext.LocationGuid = timesheet.LocationGuid;
                _timesheetFormContext.CostCodeGuid = timesheet.CostCodeGuid;
                _timesheetFormContext.Hours = timesheet.Hours;
                _timesheetFormContext.Comments = timesheet.Comments;

                HandleDatesSelected(_timesheetFormContext.WorkDates);
                // The location was assigned just above, so the id matches and the handler keeps
                // the cost code loaded from the record.
                HandleLocationSelected(_timesheetFormContext.LocationGuid.Value);
                HandleCostCodeSelected(new List<Guid> { _timesheetFormContext.CostCodeGuid.Value });

                _editTimesheetFormContext = _timesheetFormContext.Clone();
                _enableSave = false;
            }
        }

        /// <summary>
        /// Builds text such as the first date in "ddd MMM d" form, in the user's culture, followed
        /// by " + 2 Dates" when three dates are picked. An empty pick sets WorkDates to null, so
        /// the Required rule fails.
        /// </summary>
        private void HandleDatesSelected(List<DateOnly> selectedDates)
        {
            _timesheetFormContext.WorkDates = selectedDates;
            _previouslySelectedDates = selectedDates;

            if (selectedDates.Count > 0)
            {
                _ = selectedDates.Count == 1 ? L("Date") : L("Dates"); // Hack for Fabric.LanguageAssistant
                var singleDate = selectedDates[0].ToString("ddd MMM d", LocalizationService.GetCultureForUser());
                _timesheetFormContext.DateText = $"{singleDate} {GetMultiSelectFieldDisplayText(selectedDates, "Date", "Dates")}";
            }
            else
            {
                _timesheetFormContext.DateText = null;
                _timesheetFormContext.WorkDates = null;
            }

            CloseDatePicker();
            _editContext.NotifyFieldChanged(_selectedDatesFieldIdentifier);
        }

        /// <summary>
        /// extraValuesCount is the total count minus one, and the label depends on the total. Two
        /// values give " + 1 Dates", three give " + 2 Dates", and a single value gives an empty
        /// string.
        /// </summary>
        private string GetMultiSelectFieldDisplayText<T>(IEnumerable<T> values, string singular, string plural)
        {
            int extraValuesCount = values.Count() - 1;
            string valueDisplayText = values.Count() == 1 ? L(singular) : L(plural);
            if (extraValuesCount > 0)
            {
                return $" + {extraValuesCount} {valueDisplayText}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Picking a different location clears the cost code and its text, so a new cost code must
        /// be chosen. Picking the same location keeps both. The location name comes from
        /// FetchLocation.
        /// </summary>
        private void HandleLocationSelected(Guid locationId)
        {
            if (locationId != _timesheetFormContext.LocationGuid)
            {
                _timesheetFormContext.CostCodeText = null;
                _timesheetFormContext.CostCodeGuid = null;
            }

            _timesheetFormContext.LocationGuid = locationId;
            _timesheetFormContext.LocationText = NativeDataService.FetchLocation(locationId)?.Name;

            _editContext.NotifyFieldChanged(_selectedLocationFieldIdentifier);
        }

        /// <summary>
        /// An empty selection leaves the previous cost code in place but still notifies the field.
        /// </summary>
        private void HandleCostCodeSelected(List<Guid> selectedCostCode)
        {
            if (selectedCostCode.Count > 0)
            {
                // We only set the first costcode because the multi select logic for cost codes changes the result of MultiSelectCostCodes
                // and we want to make sure it is reverted back to the first time they open the costcode picker
                var firstSelectedGuid = selectedCostCode.FirstOrDefault();
                _timesheetFormContext.CostCodeGuid = firstSelectedGuid;
                _timesheetFormContext.CostCodeText = NativeDataService.FetchCostCode(firstSelectedGuid)?.Description;
            }

            _editContext.NotifyFieldChanged(_selectedCostCodeFieldIdentifier);
        }

        /// <summary>
        /// The display text uses the first employee's formatted name plus a count suffix. An empty
        /// selection keeps the old text, but EmployeeGuids becomes empty and fails validation.
        /// </summary>
        private async Task HandleEmployeeSelected(List<Guid> selectedEmployees)
        {
            _previouslySelectedEmployees = selectedEmployees;

            if (selectedEmployees.Count > 0)
            {
                var firstSelectedEmployee = await NativeDataService.FetchEmployeeAsync(selectedEmployees[0]);
                _timesheetFormContext.EmployeesText = $"{firstSelectedEmployee.FormatName(AppPrefsService)} {GetMultiSelectFieldDisplayText(selectedEmployees, "Employee", "Employees")}";
            }

            _timesheetFormContext.EmployeeGuids = selectedEmployees;
            _editContext.NotifyFieldChanged(_selectedEmployeesFieldIdentifier);
        }

        private void CloseDatePicker()
        {
            _datePicker.Close();
            StateHasChanged();
        }

        /// <summary>
        /// Returns to the source tab, replacing the current history entry instead of adding one.
        /// </summary>
        private void OnClose()
        {
            Navigation.NavigateTo($"/timesheet?targetTab={SourceTab}", false, true);
        }

        /// <summary>
        /// Runs only after the form has passed validation, so the nullable values read below have
        /// been required. In edit mode nothing is sent until a change enables Save. When the device
        /// is offline, a warning is shown and nothing is sent.
        /// </summary>
        private async Task OnValidSubmit()
        {
            if (!_enableSave)
            {
                return;
            }

            if (!CheckConnectivityAndNotify())
            {
                return;
            }

            ArgumentNullException.ThrowIfNull(_timesheetFormContext, nameof(_timesheetFormContext));

            var timesheetDto = new TimesheetDto
            {
                WorkDates = _timesheetFormContext.WorkDates!,
                EmployeeGuids = _timesheetFormContext.EmployeeGuids!,
                LocationGuid = _timesheetFormContext.LocationGuid!.Value,
                CostCodeGuid = _timesheetFormContext.CostCodeGuid!.Value,
                Hours = _timesheetFormContext.Hours,
                Comments = _timesheetFormContext.Comments,
                LocalTime = DateTimeOffset.Now,
            };

            LoaderService.Show();
            StateHasChanged();

            bool shouldSubmit = true;

            // Only check for adds
            if (_isBulkAdd)
            {
                // Check for removal of approval
                var response = await TimesheetRemoteDataProvider.PreviewApprovalRemovals(timesheetDto);
                if (response is { Count: > 0 })
                {
                    _employeesWithApprovalsToBeRemoved = response.Select(x => x.DisplayName).ToList();
                    IsApprovalRemovalModalVisible = true;
                    shouldSubmit = false;
                    LoaderService.Hide();
                    StateHasChanged();
                }
            }

            if (shouldSubmit)
            {
                await DoSubmission(timesheetDto);
            }
        }

        /// <summary>
        /// Runs after the approval-removal modal is confirmed. It closes the modal and rebuilds the
        /// DTO from the form as it stands, with a new LocalTime.
        /// </summary>
        private async Task ContinueSubmission()
        {
            IsApprovalRemovalModalVisible = false;
            LoaderService.Show();
            StateHasChanged();
            var timesheetDto = new TimesheetDto
            {
                WorkDates = _timesheetFormContext.WorkDates!,
                EmployeeGuids = _timesheetFormContext.EmployeeGuids!,
                LocationGuid = _timesheetFormContext.LocationGuid!.Value,
                CostCodeGuid = _timesheetFormContext.CostCodeGuid!.Value,
                Hours = _timesheetFormContext.Hours,
                Comments = _timesheetFormContext.Comments,
                LocalTime = DateTimeOffset.Now,
            };
            await DoSubmission(timesheetDto);
        }

        /// <summary>
        /// Editing returns one status, which is wrapped in an array so OnSubmitComplete handles
        /// both paths alike; adding returns a status for each created record. The page navigates
        /// back whether or not the policy wait succeeds.
        /// </summary>
        private async Task DoSubmission(TimesheetDto timesheetDto)
        {
            if (_isEditing)
            {
                var response = await TimesheetRemoteDataProvider.EditTimesheet((int)TimesheetId!, timesheetDto);
                await OnSubmitComplete(new[] { response });
            }
            else
            {
                var newTimesheetIds = await TimesheetRemoteDataProvider.AddTimesheet(timesheetDto);
                await OnSubmitComplete(newTimesheetIds);
            }

            LoaderService.Hide();
            StateHasChanged();
            Navigation.NavigateTo($"/timesheet?targetTab={SourceTab}", false, true);
        }

        /// <summary>
        /// When WaitForTimesheets reports false for the returned statuses, an error notification is
        /// shown; the caller still navigates away afterwards.
        /// </summary>
        private async Task OnSubmitComplete(IEnumerable<TimeRecordStatusDto> statuses)
        {
            var success = await PolicyWaiter.WaitForTimesheets(AppPrefsService, PolicyDataService, statuses.ToList());
            if (!success)
            {
                NotificationService.ShowError("Unable to update");
            }
        }

        /// <summary>
        /// Passes the key and any format arguments to the localization service.
        /// </summary>
        private string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }

        /// <summary>
        /// Returns false and shows a localized warning when the device has no connectivity.
        /// </summary>
        private bool CheckConnectivityAndNotify()
        {
            if (!ConnectivityService.HasConnectivity)
            {
                NotificationService?.ShowWarning(L(_offlineEditingErrorMessage));
                return false;
            }

            return true;
        }
    }
}
