/*
 * A Blazor page for adding a new expense or editing an existing one, whose UI is built directly
 * with a RenderTreeBuilder instead of markup. On initialization it takes the persistent cache from
 * the current session. With a route Guid it loads that expense into private fields; without one it
 * prefills date, employee, location and type from values cached after the last successful save.
 * Three picker components are captured by reference, opened from flat buttons, and report choices
 * back through callbacks that update the fields and re-render. Saving builds an Expense from the
 * fields, adds or updates it through the data service, caches the choices and returns via browser
 * history, while deleting goes through a confirmation dialog.
 */
using System.Linq.Expressions;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.Shared;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Expenses
{
    /// <summary>
    /// Both routes map to this component, but only the edit route binds ExpenseGuid. Refresh treats
    /// a null ExpenseGuid as add mode. The guid constraint means an edit URL whose last segment is
    /// not a Guid does not match this page.
    /// </summary>
    [Route("/expenses/add")]
    [Route("/expenses/edit/{ExpenseGuid:guid}")]
    public class ExpenseDetail : ComponentBase
    {
        /// <summary>
        /// These keys are written together in OnSaveAsync and read back in Refresh. They carry the
        /// last saved selections into the next add. The two location keys are written only when a
        /// location was chosen.
        /// </summary>
        private const string EmployeeIdKey = "AddExpense.EmployeeIdKey";
        private const string EmployeeNameKey = "AddExpense.EmployeeNameKey";
        private const string LocationIdKey = "AddExpense.LocationIdKey";
        private const string LocationNameKey = "AddExpense.LocationNameKey";
        private const string TypeIdKey = "AddExpense.TypeIdKey";
        private const string TypeNameKey = "AddExpense.TypeNameKey";
        private const string DateKey = "AddExpense.DateKey";

        [Inject]
        private ISessionService SessionService { get; set; }

        [Inject]
        private IAppPrefsService AppPrefsService { get; set; }

        [Inject]
        private INativeDataService NativeDataService { get; set; }

        [Inject]
        private ILocalizationService LocalizationService { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Null when there is no current session; every read and write below checks for null first.
        /// </summary>
        private IPersistentCache _persistentCache;
        /// <summary>
        /// The three picker references are assigned by AddComponentReferenceCapture during
        /// rendering. They are therefore only set once the first render has run, and the picker
        /// buttons call into them.
        /// </summary>
        private LocationPicker.LocationPicker _locationPicker;
        private EmployeePicker.EmployeePicker _employeePicker;
        private ExpenseTypePicker _expenseTypePicker;

        /// <summary>
        /// Defaults to today; Refresh overwrites it from the loaded expense or from the cached
        /// date.
        /// </summary>
        private DateTime _selectedDate = DateTime.Today;

        private string _title = string.Empty;
        /// <summary>
        /// Starts at 0, so in add mode Save stays disabled until a positive amount is entered.
        /// </summary>
        private decimal _amount;
        private string _comments;
        /// <summary>
        /// Bound to the dialog's Visible parameter. The Delete expense button sets it true; the
        /// dialog's Cancel button and its VisibleChanged callback (for example on an overlay click)
        /// set it false.
        /// </summary>
        private bool _isDeleteDialogVisible;

        /// <summary>
        /// Guid.Empty means nothing has been selected. IsSaveEnabled and the placeholder text logic
        /// in Refresh both test for it.
        /// </summary>
        private Guid _typeId = Guid.Empty;
        private string _typeText = string.Empty;
        private Guid _employeeId = Guid.Empty;
        private string _employeeText = string.Empty;
        private Guid _locationId = Guid.Empty;
        private string _locationText = string.Empty;
        /// <summary>
        /// Null in add mode. When set, it selects the edit title, the change-based Save rule, the
        /// Delete button and the update path in OnSaveAsync.
        /// </summary>
        private Expense _originalExpense = null;

        [CascadingParameter]
        protected IBlazorHostAccess HostAccess { get; set; }

        [CascadingParameter]
        private TelerikNotification NotificationService { get; set; }

        [Parameter]
        public Guid? ExpenseGuid { get; set; }

        /// <summary>
        /// Re-evaluated on every render, so the Save button's Enabled state follows field edits
        /// once the component re-renders.
        /// </summary>
        private bool _isSaveEnabled => IsSaveEnabled();

        /// <summary>
        /// Sequence numbers are fixed literals so the diff matches frames between renders. The
        /// conditional delete block has its own range, 61 to 69, so adding or removing it does not
        /// shift the numbers that follow. The pickers and the dialog are rendered after the form
        /// div, outside it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Fabric.Blazor.UI.Shared.NavigationBar>(0);
            builder.AddComponentParameter(1, "Title", _title);
            builder.AddComponentParameter(2, "Mode", Fabric.Blazor.UI.Shared.NavigationBar.Modes.Back);
            builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, GoBackAsync));
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "form-default form-background");

            // The suffix marks required fields with "*". Location, which IsSaveEnabled does not
            // require, gets ":" instead.
            RenderHeader(builder, 6, L("Date"), "*");

            builder.OpenComponent<TelerikDatePicker<DateTime>>(7);
            builder.AddComponentParameter(8, "Value", _selectedDate);
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => { _selectedDate = value; }));
            // ValueExpression is passed alongside Value and ValueChanged, the same trio that
            // @bind-Value would produce in markup.
            builder.AddComponentParameter(10, "ValueExpression", (Expression<Func<DateTime>>)(() => _selectedDate));
            builder.CloseComponent();

            RenderHeader(builder, 11, L("Employee"), "*");
            // The button text is either the chosen employee's name or the upper-cased placeholder
            // set in Refresh.
            RenderPickerButton(builder, 12, _employeeText,
                EventCallback.Factory.Create<MouseEventArgs>(this, _ => { _employeePicker.Open(); }));

            RenderHeader(builder, 13, L("Location"), ":");
            RenderPickerButton(builder, 14, _locationText,
                EventCallback.Factory.Create<MouseEventArgs>(this, _ => { _locationPicker.Open(); }));

            RenderHeader(builder, 15, L("Type"), "*");
            // Unlike the other two pickers, the type picker is opened through an awaited
            // OpenAsync.
            RenderPickerButton(builder, 16, _typeText,
                EventCallback.Factory.Create<MouseEventArgs>(this, async () => await _expenseTypePicker.OpenAsync()));

            RenderHeader(builder, 17, L("Amount"), "*");

            // The input is limited to 0.01 steps, two decimals, N2 display and a maximum of
            // 9,999,999.99. The "$" prefix is a fixed string and is not localized.
            builder.OpenComponent<TelerikNumericTextBox<decimal>>(18);
            builder.AddComponentParameter(19, "Format", "N2");
            builder.AddComponentParameter(20, "Max", 9999999.99m);
            builder.AddComponentParameter(21, "Decimals", 2);
            builder.AddComponentParameter(22, "Step", 0.01m);
            builder.AddComponentParameter(23, "Size", "small");
            builder.AddComponentParameter(24, "Value", _amount);
            builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => { _amount = value; }));
            builder.AddComponentParameter(26, "ValueExpression", (Expression<Func<decimal>>)(() => _amount));
            builder.AddComponentParameter(27, "NumericTextBoxPrefixTemplate", (RenderFragment)(prefix => prefix.AddContent(0, "$")));
            builder.CloseComponent();

            // Built inline instead of with RenderHeader because the suffix here is an italic,
            // localized "(optional)", not plain text.
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "fn-header");
            builder.OpenElement(30, "label");
            builder.AddContent(31, L("Comments"));
            builder.AddContent(32, " ");
            builder.OpenElement(33, "i");
            builder.AddContent(34, "(");
            builder.AddContent(35, L("optional"));
            builder.AddContent(36, ")");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "form-text-area");
            builder.OpenComponent<TelerikTextArea>(39);
            // Caps the comments at 4000 characters; the value is cast to int? to match the
            // parameter's type.
            builder.AddComponentParameter(40, "MaxLength", (int?)4000);
            builder.AddComponentParameter(41, "Value", _comments);
            builder.AddComponentParameter(42, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _comments = value; }));
            builder.AddComponentParameter(43, "ValueExpression", (Expression<Func<string>>)(() => _comments));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "fn-header");

            builder.OpenComponent<TelerikButton>(46);
            builder.AddComponentParameter(47, "Class", "grow-button");
            builder.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBackAsync));
            builder.AddComponentParameter(49, "ButtonType", ButtonType.Button);
            builder.AddComponentParameter(50, "ThemeColor", "base");
            builder.AddComponentParameter(51, "FillMode", "solid");
            builder.AddComponentParameter(52, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Cancel"))));
            builder.CloseComponent();

            // Enabled comes from IsSaveEnabled on each render, so clicks reach OnSaveAsync only
            // while its rule holds.
            builder.OpenComponent<TelerikButton>(53);
            builder.AddComponentParameter(54, "Class", "grow-button");
            builder.AddComponentParameter(55, "Enabled", _isSaveEnabled);
            builder.AddComponentParameter(56, "ButtonType", ButtonType.Submit);
            builder.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSaveAsync));
            builder.AddComponentParameter(58, "ThemeColor", "primary");
            builder.AddComponentParameter(59, "FillMode", "solid");
            builder.AddComponentParameter(60, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Save"))));
            builder.CloseComponent();

            builder.CloseElement();

            // The delete option appears only in edit mode, which is what guarantees OnDeleteAsync
            // has an expense to delete.
            if (_originalExpense != null)
            {
                builder.OpenElement(61, "div");
                builder.AddAttribute(62, "class", "fn-header");
                builder.OpenComponent<TelerikButton>(63);
                builder.AddComponentParameter(64, "Class", "grow-button");
                builder.AddComponentParameter(65, "ButtonType", ButtonType.Button);
                builder.AddComponentParameter(66, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { _isDeleteDialogVisible = true; }));
                builder.AddComponentParameter(67, "ThemeColor", "warning");
                builder.AddComponentParameter(68, "FillMode", "solid");
                builder.AddComponentParameter(69, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Delete expense"))));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.OpenComponent<EmployeePicker.EmployeePicker>(70);
            // With multi-select off, the list handed to HandleEmployeeSelectedAsync is expected to
            // carry a single id, of which only the first is used.
            builder.AddComponentParameter(71, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleEmployeeSelectedAsync));
            builder.AddComponentParameter(72, "MultiSelectEmployees", false);
            builder.AddComponentReferenceCapture(73, picker => _employeePicker = (EmployeePicker.EmployeePicker)picker);
            builder.CloseComponent();

            builder.OpenComponent<LocationPicker.LocationPicker>(74);
            builder.AddComponentParameter(75, "OnSelected", EventCallback.Factory.Create<Guid>(this, HandleLocationSelected));
            builder.AddComponentReferenceCapture(76, picker => _locationPicker = (LocationPicker.LocationPicker)picker);
            builder.CloseComponent();

            builder.OpenComponent<ExpenseTypePicker>(77);
            builder.AddComponentParameter(78, "OnSelected", EventCallback.Factory.Create<ExpenseType>(this, HandleTypeSelected));
            builder.AddComponentReferenceCapture(79, picker => _expenseTypePicker = (ExpenseTypePicker)picker);
            builder.CloseComponent();

            // Visible and VisibleChanged give two-way visibility. With CloseOnOverlayClick,
            // clicking outside the dialog raises VisibleChanged with false.
            builder.OpenComponent<TelerikDialog>(80);
            builder.AddComponentParameter(81, "Width", "320px");
            builder.AddComponentParameter(82, "ShowCloseButton", false);
            builder.AddComponentParameter(83, "CloseOnOverlayClick", true);
            builder.AddComponentParameter(84, "FocusedElementSelector", ".none");
            builder.AddComponentParameter(85, "Visible", _isDeleteDialogVisible);
            builder.AddComponentParameter(86, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _isDeleteDialogVisible = value; }));
            builder.AddComponentParameter(87, "DialogContent", (RenderFragment)RenderDeleteDialogContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// OpenRegion gives this helper its own sequence space. Its inner numbers 0 to 3 then
        /// cannot clash with the caller's, as long as each call passes a distinct outer sequence
        /// (6, 11, 13, 15 and 17 above).
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder, int sequence, string label, string suffix)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "fn-header");
            builder.AddContent(2, label);
            builder.AddContent(3, suffix);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Uses the same region technique as RenderHeader. The text is captured in the ChildContent
        /// closure, so it reflects the field value at the time of this render.
        /// </summary>
        private void RenderPickerButton(RenderTreeBuilder builder, int sequence, string text, EventCallback<MouseEventArgs> onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikButton>(0);
            builder.AddComponentParameter(1, "Class", "picker-button");
            builder.AddComponentParameter(2, "ButtonType", ButtonType.Button);
            builder.AddComponentParameter(3, "OnClick", onClick);
            builder.AddComponentParameter(4, "ThemeColor", "primary");
            builder.AddComponentParameter(5, "FillMode", "flat");
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Passed as the dialog's DialogContent fragment. Cancel only hides the dialog, while
        /// Delete hands control to OnDeleteAsync.
        /// </summary>
        private void RenderDeleteDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            builder.AddContent(1, L("Delete expense"));
            builder.CloseElement();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dialog-content");
            builder.AddContent(4, L("Do you want to delete this expense?"));
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "dialog-action-button-row");

            builder.OpenComponent<TelerikButton>(7);
            builder.AddComponentParameter(8, "ThemeColor", "light");
            builder.AddComponentParameter(9, "FillMode", "solid");
            builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { _isDeleteDialogVisible = false; }));
            builder.AddComponentParameter(11, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Cancel"))));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(12);
            builder.AddComponentParameter(13, "ThemeColor", "primary");
            builder.AddComponentParameter(14, "FillMode", "solid");
            builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDeleteAsync));
            builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Delete"))));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Steps back one browser history entry through JS interop, so the destination is whichever
        /// page led here.
        /// </summary>
        private async Task GoBackAsync()
        {
            await this.JSRuntime.InvokeVoidAsync("history.back");
        }

        protected override async Task OnInitializedAsync()
        {
            // The cache must be in place before Refresh, because the add branch of Refresh reads
            // from it.
            this._persistentCache = this.SessionService.CurrentSession?.PersistentCache;
            await Refresh();

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// In edit mode, a missing expense shows an error and navigates back without filling any
        /// field. Otherwise every form field is copied from the loaded expense, and a null
        /// LocationId becomes Guid.Empty. In add mode, the cached date acts as the marker that an
        /// earlier save stored values, and employee and type are read under it. Because OnSaveAsync
        /// writes location keys only when a location was chosen, a later save without one leaves
        /// the earlier cached location in place, and it is prefilled here.
        /// </summary>
        private async Task Refresh()
        {
            if (this.ExpenseGuid.HasValue)
            {
                var exp = await this.NativeDataService.FetchExpense(ExpenseGuid.Value);
                if(exp == null)
                {
                    this.NotificationService.ShowError(L("Expense not found"));
                    await this.JSRuntime.InvokeVoidAsync("history.back");
                    return;
                }
                _originalExpense = exp;
                _title = L("Edit Expense");
                this._selectedDate = _originalExpense.CreatedDate;
                _employeeId = _originalExpense.EmployeeId.Value;
                _employeeText = _originalExpense.EmployeeName;
                _locationId = _originalExpense.LocationId ?? Guid.Empty;
                _locationText = _originalExpense.LocationName;
                _typeId = _originalExpense.TypeId.Value;
                _typeText = _originalExpense.TypeName;
                _amount = _originalExpense.Amount;
                _comments = _originalExpense.Comments;
            }
            else
            {
                _title = L("Add Expense");
                if (this._persistentCache != null)
                {
                    var date = this._persistentCache.GetDateTime(DateKey);
                    if (date != null)
                    {
                        this._selectedDate = date.Value;
                        this._employeeId = this._persistentCache.GetGuid(EmployeeIdKey).Value;
                        this._employeeText = this._persistentCache.GetString(EmployeeNameKey);

                        var locationId = this._persistentCache.GetGuid(LocationIdKey);
                        if (locationId != null)
                        {
                            _locationId = locationId.Value;
                            _locationText = this._persistentCache.GetString(LocationNameKey);
                        }

                        this._typeId = this._persistentCache.GetGuid(TypeIdKey).Value;
                        this._typeText = this._persistentCache.GetString(TypeNameKey);
                    }
                }

                // These placeholders are shown on the picker buttons only while nothing is
                // selected; they are upper-cased after localization.
                if (_typeId == Guid.Empty)
                {
                    _typeText = L("Select type").ToUpper();
                }
                if (_employeeId == Guid.Empty)
                {
                    _employeeText = L("Select employee").ToUpper();
                }
            }

            // Applies in both modes, since the location may also be absent on a loaded expense.
            if (_locationId == Guid.Empty)
            {
                _locationText = L("Select Location").ToUpper();
            }

            // StateHasChanged is marshalled through InvokeAsync so the re-render runs on the
            // renderer's synchronization context.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// In add mode, Save needs an employee, a type and an amount above zero; location and
        /// comments are optional. In edit mode, it only checks whether any field differs from the
        /// loaded expense and does not reapply the add-mode requirements. For example, changing
        /// just the comments from "taxi" to "taxi fare" enables Save, and changing them back
        /// disables it again.
        /// </summary>
        private bool IsSaveEnabled()
        {
            bool enabled;
            if(_originalExpense == null)
            {
                enabled = (this._employeeId != Guid.Empty && this._typeId != Guid.Empty && this._amount > 0.0m);
            }
            else
            {
                enabled =
                    this._selectedDate != this._originalExpense.CreatedDate
                    || this._employeeId != this._originalExpense.EmployeeId
                    || this._locationId != this._originalExpense.LocationId
                    || this._typeId != this._originalExpense.TypeId
                    || this._amount != this._originalExpense.Amount
                    || this._comments != this._originalExpense.Comments;
            }

            return enabled;
        }

        /// <summary>
        /// The location picker returns only an id, so the display name is looked up from the data
        /// service by that id.
        /// </summary>
        private void HandleLocationSelected(Guid locationId)
        {
            this._locationId = locationId;
            this._locationText = this.NativeDataService.FetchLocation(locationId).Name;
            this.StateHasChanged();
        }

        /// <summary>
        /// Only the first id is used. If the employee cannot be fetched, an empty EmployeeDetail is
        /// formatted instead. The display name comes from FormatName with the app preferences, so
        /// it follows the app's name-format settings.
        /// </summary>
        private async void HandleEmployeeSelectedAsync(List<Guid> employeeIds)
        {
            this._employeeId = employeeIds.First();
            var employee = await this.NativeDataService.FetchEmployeeAsync(_employeeId) ?? new EmployeeDetail();
            this._employeeText = employee.FormatName(this.AppPrefsService);
            this.StateHasChanged();
        }

        /// <summary>
        /// The picker returns the whole ExpenseType, so both id and name are taken directly without
        /// a lookup.
        /// </summary>
        private void HandleTypeSelected(ExpenseType type)
        {
            this._typeId = type.Guid;
            this._typeText = type.Name;
            this.StateHasChanged();
        }

        /// <summary>
        /// A fresh Expense is built from the fields. In edit mode, the original Guid is copied so
        /// the data service updates the same record, while in add mode no Guid is set. When no
        /// location was chosen, LocationId is stored as Guid.Empty. Only a successful result writes
        /// the cache and navigates back. On failure the form stays open with its edits and an error
        /// is shown. Names are cached next to ids so a later add can show them without a lookup.
        /// </summary>
        private async Task OnSaveAsync()
        {
            Expense expense = new Expense
            {
                CreatedDate = this._selectedDate,
                EmployeeId = this._employeeId,
                LocationId = this._locationId,
                TypeId = this._typeId,
                Amount = this._amount,
                Comments = this._comments
            };
            bool result = false;

            if(_originalExpense != null)
            {
                expense.Guid = _originalExpense.Guid;
                result = await this.NativeDataService.UpdateUnsentExpense(expense);
            }
            else
            {
                result = await this.NativeDataService.AddNewExpense(expense);
            }
            if (result)
            {
                if (this._persistentCache != null)
                {
                    this._persistentCache.Put(EmployeeIdKey, _employeeId);
                    this._persistentCache.Put(EmployeeNameKey, _employeeText);
                    if (_locationId != Guid.Empty)
                    {
                        this._persistentCache.Put(LocationIdKey, _locationId);
                        this._persistentCache.Put(LocationNameKey, _locationText);
                    }
                    this._persistentCache.Put(DateKey, _selectedDate);
                    this._persistentCache.Put(TypeIdKey, _typeId);
                    this._persistentCache.Put(TypeNameKey, _typeText);
                }

                await this.JSRuntime.InvokeVoidAsync("history.back");
            }
            else
            {
                this.NotificationService.ShowError(L("There was a problem. Changes were not saved."));
            }
        }

        /// <summary>
        /// Reached only through the dialog, which can be opened only when _originalExpense is set.
        /// It deletes by that expense's Guid and then returns to the previous page.
        /// </summary>
        private async void OnDeleteAsync()
        {
            await this.NativeDataService.DeleteUnsentExpense(_originalExpense.Guid.Value);
            await this.JSRuntime.InvokeVoidAsync("history.back");
        }

        /// <summary>
        /// Every user-visible string passes through here. The optional args are forwarded to
        /// Localize, though every call in this class passes none.
        /// </summary>
        private string L(string s, params object[] args)
        {
            return this.LocalizationService.Localize(s, args);
        }
    }
}
