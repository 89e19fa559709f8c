/*
 * Backs a settings page that shows and saves how one kind of entity is displayed (name/ID format,
 * sort order, and for employees the first/last name order), plus a default device cost code or
 * location. OnInitialized reads the Type parameter, builds the radio option lists and selects each
 * stored preference. The change handlers write the new choice to the app preferences service and
 * then call the matching Update method on the native data service. The default toggle, the pickers
 * and the selection handlers share DefaultSelectedName, IsChooseDefaultButtonVisible and the
 * default fields in the preferences. Choosing a location can clear a stored default cost code.
 */
using System.Collections.Generic;
using System.Linq;
using Fabric.Blazor.UI.Pages.CostCodePicker;
using Fabric.Blazor.UI.Pages.LocationPicker;
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Fabric.Services.Enums;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;


namespace Fabric.Blazor.UI.Pages.Settings
{
    public partial class Entity
    {
        /// <summary>
        /// Matched against the int Type parameter. General and Notifications have no case of their
        /// own, so for them only the title is set.
        /// </summary>
        public enum SettingType
        {
            General,
            Employees,
            Locations,
            CostCodes,
            Equipments,
            Notifications
        }
        /// <summary>
        /// Values 0 to 3 serve as radio item Ids and are stored in the show preferences, cast to
        /// Format for every type except equipment.
        /// </summary>
        enum ShowOptions
        {
            Name,
            Id,
            NameThenId,
            IdThenName,
        }
        /// <summary>
        /// Name is 0 and Id is 2. These Ids go into the non-employee sort preferences. Employees
        /// use EmployeeSortByOptions instead, numbered 0 to 2.
        /// </summary>
        enum SortByOptions
        {
            Name,
            Id = 2,
        }
        enum EmployeeSortByOptions
        {
            LastName,
            FirstName,
            Id
        }

        /// <summary>
        /// LastThenFirst is 0 and FirstThenLast is 1. The chosen value is cast to DisplayOrder when
        /// it is saved.
        /// </summary>
        enum DisplayOrderOptions
        {
            LastThenFirst,
            FirstThenLast
        }
        [Inject] private IUserPermissionService _userPermissionService { get; set; }
        [Inject] private ILoaderService LoaderService { get; set; }
        [Inject] private INativeDataService NativeDataService { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private INativeDataService _nativeDataService { get; set; }
        /// <summary>
        /// Holds the stored preferences. OnInitialized reads them, and every change and selection
        /// handler writes them back.
        /// </summary>
        [Inject] private IAppPrefsService _appPrefsService { get; set; }
        [Inject] private ILocalizationService _localizationService { get; set; }

        [CascadingParameter] 
        public IBlazorHostAccess HostAccess { get; set; }

        /// <summary>
        /// Compared with the SettingType values. It decides which option lists are built and which
        /// preferences the handlers read and write.
        /// </summary>
        [Parameter] public int Type { get; set; }


        /// <summary>
        /// Page title and the texts of the default-selection panel. OnInitialized and
        /// PopulateDefault fill them.
        /// </summary>
        string Title = string.Empty;
        string DefaultLabelText = string.Empty;
        string DefaultSelectedName = string.Empty;
        string ChooseDefaultButtonText = string.Empty;
        string DefaultDescription = string.Empty;

        /// <summary>
        /// The first item is put into IsDefaultExpanded by every default-related handler, so that
        /// this item is listed as expanded after the handler runs.
        /// </summary>
        private List<PanelBarItem> PanelBarList { get; set; } = new()
        {
            new PanelBarItem() { Id = 1 }
        };
        private IEnumerable<object> IsDefaultExpanded { get; set; } = new List<object>();

        /// <summary>
        /// Each option group keeps its list, the chosen Id and the chosen label. The Set*Selected
        /// methods update the Id and the label together.
        /// </summary>
        private List<RadioItem> _showList = new();
        private int _chosenShow;
        private string _chosenShowText = string.Empty;
        private List<RadioItem> _sortByList = new();
        private int _chosenSortBy;
        private string _chosenSortByText = string.Empty;
        private List<RadioItem> _displayOrderList = new();
        private int _chosenDisplayOrder;
        private string _chosenDisplayOrderText = string.Empty;
        protected override void OnInitialized()
        {

            // Each case must populate a list before selecting from it. The Set*Selected methods
            // use First on the list, and First throws InvalidOperationException when no item has
            // the stored Id.
            switch (Type)
            {
                case (int)SettingType.Equipments:
                    Title = ((SettingType)Type).ToString();
                    PopulateShowList();
                    PopulateSortByList();
                    // Equipment preferences are plain ints, so no cast is needed here. The other
                    // types store enums and are cast to int for the lookup.
                    SetShowSelected(_appPrefsService.EquipmentShow);
                    SetSortBySelected(_appPrefsService.EquipmentSortBy);
                    IsDefaultVisible = false;
                    break;
                case (int)SettingType.CostCodes:
                    Title = L("Cost Codes");
                    PopulateShowList();
                    PopulateSortByList();
                    SetShowSelected((int)_appPrefsService.CostCodeShow);
                    SetSortBySelected((int)_appPrefsService.CostCodeSortBy);
                    // The default section is shown only when the current user can manage the app.
                    IsDefaultVisible = _userPermissionService.CanManageApp;
                    PopulateDefault(L("Default Device Cost Code"), _appPrefsService.DefaultCostCodeEnabled, L("Choose Default Device Cost Code").ToUpper(), 
                        L("When enabled, employees that punch in on this device are automatically clocked in for the cost code selected here. If the employee has a default employee cost code set, that cost code will be used."),
                        _appPrefsService.DefaultCostCodeName);

                    break;
                case (int)SettingType.Locations:
                    Title = ((SettingType)Type).ToString();
                    PopulateShowList();
                    PopulateSortByList();
                    SetShowSelected((int)_appPrefsService.LocationShow);
                    SetSortBySelected((int)_appPrefsService.LocationSortBy);
                    IsDefaultVisible = _userPermissionService.CanManageApp;
                    PopulateDefault(L("Default Device Location"), _appPrefsService.DefaultLocationEnabled, L("Choose Default Device Location").ToUpper(), 
                        L("When enabled, employees that punch in on this device are automatically clocked in for the location selected here. If the employee has a default employee location set, that location will be used."),
                        _appPrefsService.DefaultLocationName);

                    break;
                case (int)SettingType.Employees:
                    Title = ((SettingType)Type).ToString();
                    PopulateShowList();
                    PopulateSortByList();
                    PopulateDisplayOrderList();
                    SetShowSelected((int)_appPrefsService.EmployeeShow);
                    SetSortBySelected((int)_appPrefsService.EmployeeSortBy);
                    SetDisplayOrderSelected((int)_appPrefsService.EmployeeDisplayOrder);
                    IsDefaultVisible = false;
                    break;
                // General, Notifications and any unknown value get only a title. No lists are
                // built, so the show and sort handlers have no options to work with.
                default:
                {
                    Title = ((SettingType)Type).ToString();
                    break;
                }
            }

        }

        /// <summary>
        /// The extra arguments passed to L are handed to Localize with the key.
        /// </summary>
        private void PopulateShowList()
        {
            _showList = new List<RadioItem>
            {
                new RadioItem { Id = (int)ShowOptions.Name, Name = L("Name") },
                new RadioItem { Id = (int)ShowOptions.Id, Name = L("ID", 2) },
                new RadioItem { Id = (int)ShowOptions.NameThenId, Name = L("Name then ID", 4) },
                new RadioItem { Id = (int)ShowOptions.IdThenName, Name = L("ID then Name") }
            };
        }
        private void PopulateSortByList()
        {
            // Non-employee types list ID first and Name second, with Ids 2 and 0. For example, a
            // stored CostCodeSortBy of 2 selects the "ID" label. Employees get Last Name, First
            // Name and ID with Ids 0, 1 and 2.
            _sortByList = Type != (int)SettingType.Employees
                ? new List<RadioItem>
                {
                    new RadioItem { Id = (int)SortByOptions.Id, Name = L("ID") },
                    new RadioItem { Id = (int)SortByOptions.Name, Name = L("Name") },
                }
                : new List<RadioItem>
                {
                    new RadioItem { Id = (int)EmployeeSortByOptions.LastName, Name = L("Last Name") },
                    new RadioItem { Id = (int)EmployeeSortByOptions.FirstName, Name = L("First Name") },
                    new RadioItem { Id = (int)EmployeeSortByOptions.Id, Name = L("ID") }
                };
        }

        private void PopulateDisplayOrderList()
        {
            _displayOrderList = new List<RadioItem>
            {
                new RadioItem { Id = (int)DisplayOrderOptions.FirstThenLast, Name = L("First, Last") },
                new RadioItem { Id = (int)DisplayOrderOptions.LastThenFirst, Name = L("Last, First") }
            };
        }

        /// <summary>
        /// A selected name appears, and the choose button shows, only when the default is enabled
        /// and a name is stored. Otherwise the label reads "Not Set" and the button is hidden. For
        /// example, enabled true with an empty name gives "Not Set" and no button.
        /// </summary>
        private void PopulateDefault(string title, bool isEnabled, string buttonText, string description, string selectedName = "")
        {
            DefaultLabelText = title;
            IsDefaultOn = isEnabled;
            ChooseDefaultButtonText = buttonText;
            DefaultDescription = description;

            if (isEnabled && !string.IsNullOrEmpty(selectedName) && buttonText != null)
            {
                DefaultSelectedName = selectedName;
                IsChooseDefaultButtonVisible = true;
            }
            else
            {
                DefaultSelectedName = L("Not Set");
                IsChooseDefaultButtonVisible = false;
            }

        }


        /// <summary>
        /// newValue is a boxed int radio Id. The loader is shown for the whole update. For
        /// employees, the stored EmployeeName is rebuilt because the show format it depends on has
        /// changed.
        /// </summary>
        private async void HandleShowChanged(object newValue)
        {
            LoaderService.Show();


            SetShowSelected((int)newValue);
            switch (Type)
            {
                case (int)SettingType.Equipments:
                    _appPrefsService.EquipmentShow = _chosenShow;
                    _nativeDataService.UpdateEquipmentShowAndSortBy();
                    break;
                case (int)SettingType.CostCodes:
                    _appPrefsService.CostCodeShow = (Format)_chosenShow;
                    _nativeDataService.UpdateCostCodeShowAndSortBy();
                    break;
                case (int)SettingType.Locations:
                    _appPrefsService.LocationShow = (Format)_chosenShow;
                    _nativeDataService.UpdateLocationShowAndSortBy();
                    break;
                case (int)SettingType.Employees:
                    _appPrefsService.EmployeeShow = (Format)_chosenShow;
                    // The show preference is saved first because FormatName receives the
                    // preferences service, so the name is formatted with the new setting.
                    _appPrefsService.EmployeeName = (await _nativeDataService.FetchEmployeeAsync(_appPrefsService.EmployeeGuid)).FormatName(_appPrefsService);
                    _nativeDataService.UpdateEmployeeShowAndSortBy();
                    break;
            }
            LoaderService.Hide();
        }

        /// <summary>
        /// Stores the Id and looks up its label. The matching list must already be populated.
        /// </summary>
        private void SetShowSelected(int value)
        {
            _chosenShow = value;
            _chosenShowText = _showList.First(x => x.Id == value).Name;
        }

        /// <summary>
        /// Runs synchronously without the loader. Each type stores the Id in its own form: as a
        /// plain int for equipment and locations, as CostCodeSortOrder for cost codes and as
        /// SortOrder for employees.
        /// </summary>
        private void HandleSortByChanged(object newValue)
        {
            SetSortBySelected((int)newValue);
            switch (Type)
            {
                case (int)SettingType.Equipments:
                    _appPrefsService.EquipmentSortBy = _chosenSortBy;
                    _nativeDataService.UpdateEquipmentShowAndSortBy();
                    break;
                case (int)SettingType.CostCodes:
                    _appPrefsService.CostCodeSortBy = (CostCodeSortOrder)_chosenSortBy;
                    _nativeDataService.UpdateCostCodeShowAndSortBy();
                    break;
                case (int)SettingType.Locations:
                    _appPrefsService.LocationSortBy = _chosenSortBy;
                    _nativeDataService.UpdateLocationShowAndSortBy();
                    break;
                case (int)SettingType.Employees:
                    _appPrefsService.EmployeeSortBy = (SortOrder)_chosenSortBy;
                    _nativeDataService.UpdateEmployeeShowAndSortBy();
                    break;
            }
        }

        private void SetSortBySelected(int value)
        {
            _chosenSortBy = value;
            _chosenSortByText = _sortByList.First(x => x.Id == value).Name;
        }

        /// <summary>
        /// Changes the employee name order only. The order preference is saved before FormatName is
        /// called, so the rebuilt EmployeeName uses the new order.
        /// </summary>
        private async void HandleDisplayOrderChanged(object newValue)
        {
            LoaderService.Show();
            SetDisplayOrderSelected((int)newValue);

            _appPrefsService.EmployeeDisplayOrder = (DisplayOrder)_chosenDisplayOrder;
            _appPrefsService.EmployeeName = (await _nativeDataService.FetchEmployeeAsync(_appPrefsService.EmployeeGuid)).FormatName(_appPrefsService);
            _nativeDataService.UpdateEmployeeShowAndSortBy();
            LoaderService.Hide();
        }

        /// <summary>
        /// Depends on PopulateDisplayOrderList, which runs only in the Employees case.
        /// </summary>
        private void SetDisplayOrderSelected(int value)
        {
            _chosenDisplayOrder = value;
            _chosenDisplayOrderText = _displayOrderList.First(x => x.Id == value).Name;
        }

        /// <summary>
        /// IsDefaultVisible gates the whole default section. IsDefaultOn mirrors the toggle.
        /// IsChooseDefaultButtonVisible follows the toggle but is turned off when nothing is
        /// selected.
        /// </summary>
        bool IsDefaultVisible;
        bool IsDefaultOn;
        bool IsChooseDefaultButtonVisible;

        /// <summary>
        /// Turning the toggle on only resets the label and shows the choose button. Nothing is
        /// saved until a selection handler sets the Enabled preference. Turning it off clears the
        /// enabled flag, name and GUID for cost codes or locations.
        /// </summary>
        void HandleIsDefaultOnChanged(bool newValue)
        {
            IsDefaultExpanded = new List<object> { PanelBarList[0] };
            IsDefaultOn = newValue;
            DefaultSelectedName = L("Not Set");
            IsChooseDefaultButtonVisible = IsDefaultOn;

            if (!IsDefaultOn)
            {
                if (Type == (int)SettingType.CostCodes)
                {
                    _appPrefsService.DefaultCostCodeEnabled = false;
                    _appPrefsService.DefaultCostCodeName = null;
                    _appPrefsService.DefaultCostCodeGuid = null;
                }

                if (Type == (int)SettingType.Locations)
                {
                    _appPrefsService.DefaultLocationEnabled = false;
                    _appPrefsService.DefaultLocationName = null;
                    _appPrefsService.DefaultLocationGuid = null;
                }
            }

            StateHasChanged();
        }

        /// <summary>
        /// For cost codes, the stored default location is parsed into DefaultLocationGuid before
        /// the cost code picker opens. For locations, the location picker opens directly.
        /// </summary>
        private void HandleChooseDefaultTapped()
        {
            IsDefaultExpanded = new List<object> { PanelBarList[0] };

            if (Type == (int)SettingType.CostCodes)
            {
                if (_appPrefsService.DefaultLocationEnabled ||
                    _appPrefsService.DefaultLocationGuid != null)
                {
                    DefaultLocationGuid = System.Guid.Parse(_appPrefsService.DefaultLocationGuid);
                }

                CostCodePicker.Open();
            }
            else if (Type == (int)SettingType.Locations)
            {
                LocationPicker.Open();
            }
        }

        /// <summary>
        /// The two picker components opened by HandleChooseDefaultTapped, and the default location
        /// GUID parsed there.
        /// </summary>
        CostCodePicker.CostCodePicker CostCodePicker;
        LocationPicker.LocationPicker LocationPicker;
        System.Guid? DefaultLocationGuid;

        /// <summary>
        /// Only the first GUID in the list is used. An empty list leaves the preferences unchanged
        /// but still re-renders. The GUID is stored as an upper-case string. The name is the cost
        /// code's Description, or null when FetchCostCode finds nothing.
        /// </summary>
        void HandleCostCodeSelected(List<System.Guid> selectedCostCode)
        {
            IsDefaultExpanded = new List<object> { PanelBarList[0] };

            if (selectedCostCode.Count > 0)
            {
                var costCodeGuid = selectedCostCode.FirstOrDefault();
                _appPrefsService.DefaultCostCodeGuid = costCodeGuid.ToString().ToUpper();

                DefaultSelectedName = NativeDataService.FetchCostCode(costCodeGuid)?.Description;
                _appPrefsService.DefaultCostCodeName = DefaultSelectedName;
                _appPrefsService.DefaultCostCodeEnabled = true;
            }

            StateHasChanged();
        }

        /// <summary>
        /// Saves the location GUID in upper case, its name and the enabled flag. If a default cost
        /// code exists, it is cleared when the cost codes fetched for the location's viewset do not
        /// include it. A null result from that fetch leaves the cost code default untouched.
        /// </summary>
        void HandleLocationSelected(System.Guid selectedLocation)
        {
            IsDefaultExpanded = new List<object> { PanelBarList[0] };

            _appPrefsService.DefaultLocationGuid = selectedLocation.ToString().ToUpper();
            DefaultSelectedName = NativeDataService.FetchLocation(selectedLocation)?.Name;
            _appPrefsService.DefaultLocationName = DefaultSelectedName;
            _appPrefsService.DefaultLocationEnabled = true;

            if (_appPrefsService.DefaultCostCodeGuid != null)
            {
                var costCodes = NativeDataService.FetchCostCodesInViewset(selectedLocation);

                if (costCodes != null && !costCodes.Any(x => x.Id.Equals(System.Guid.Parse(_appPrefsService.DefaultCostCodeGuid))))
                {
                    _appPrefsService.DefaultCostCodeEnabled = false;
                    _appPrefsService.DefaultCostCodeName = null;
                    _appPrefsService.DefaultCostCodeGuid = null;
                }
            }

            StateHasChanged();
        }

        /// <summary>
        /// Shorthand used for every label. It passes the text and any arguments to the localization
        /// service.
        /// </summary>
        private string L(string s, params object[] args)
        {
            return _localizationService.Localize(s, args);
        }

        /// <summary>
        /// One radio option. Id holds an options enum value and Name holds its localized label.
        /// </summary>
        private class RadioItem
        {
            public int Id { get; set; }
            public string Name { get; set; } = string.Empty;
        }

        /// <summary>
        /// Item type for PanelBarList. Only its Id is set.
        /// </summary>
        public class PanelBarItem
        {
            public int Id { get; set; }
        }
    }
}
