/*
 * Shows a shift's location on a details screen and passes its address to the directions service.
 * ShiftDetailsParameters is the shape that ScheduleViewModel.ShowDetails copies into the screen
 * extras. InitialUpdate reads those extras back, builds the Address and CityStateZip lines, and
 * decides whether to show the no-address label or the partial-address warning. The directions
 * command joins the two lines into one query.
 */
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.ViewModels.Utils;
using ReactiveUI;
using System;
using Fabric.Services.Interfaces;
namespace Fabric.ViewModels
{
    /// <summary>
    /// Values for the details screen; the sender turns null coordinates into 0.
    /// </summary>
    public class ShiftDetailsParameters
    {
        public string LocationName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string LocationCity { get; set; }
        public string LocationState { get; set; }
        public string LocationZipCode { get; set; }
        public double? LocationLatitude { get; set; }
        public double? LocationLongitude { get; set; }
    }

    public class ShiftDetailsViewModel : BaseViewModel
    {
        string _locationCity;
        string _locationState;
        string _locationZipCode;
        double _locationLatitude;
        double _locationLongitude;
        string _noAddressAvailableLabelText;
        bool _isAnEmptyLocationAddress;
        string _locationName;
        string _address;
        string _locationAddressLine2;
        string _locationAddressLine1;
        string _cityStateZip;
        string _getDirectionsButtonText;
        bool _showPartialAddressWarning;
        string _partialAddressWarningMessage;

        private readonly IDirectionsService _directionService;

        public string NoAddressAvailableLabelText
        {
            get { return _noAddressAvailableLabelText; }
            set { this.RaiseAndSetIfChanged(ref _noAddressAvailableLabelText, value); }
        }

        public bool IsAnEmptyLocationAddress
        {
            get { return _isAnEmptyLocationAddress; }
            set { this.RaiseAndSetIfChanged(ref _isAnEmptyLocationAddress, value); }
        }

        public string LocationName
        {
            get { return _locationName; }
            set { this.RaiseAndSetIfChanged(ref _locationName, value); }
        }

        public string Address
        {
            get { return _address; }
            set { this.RaiseAndSetIfChanged(ref _address, value); }
        }

        public string CityStateZip
        {
            get { return _cityStateZip; }
            set { this.RaiseAndSetIfChanged(ref _cityStateZip, value); }
        }

        public string GetDirectionsButtonText
        {
            get { return _getDirectionsButtonText; }
            set { this.RaiseAndSetIfChanged(ref _getDirectionsButtonText, value); }
        }

        public bool ShowPartialAddressWarning
        {
            get { return _showPartialAddressWarning; }
            set { this.RaiseAndSetIfChanged(ref _showPartialAddressWarning, value); }
        }

        public string PartialAddressWarningMessage
        {
            get { return _partialAddressWarningMessage; }
            set { this.RaiseAndSetIfChanged(ref _partialAddressWarningMessage, value); }
        }

        public RelayCommand GetDirectionsCommand { get; }

        public ShiftDetailsViewModel(
            ILocalizationService localizationService,
            ISessionService sessionService,
            IDirectionsService directionService) : base(localizationService, sessionService)
        {
            Title = L("Details");
            GetDirectionsButtonText = L("Directions").ToUpper();
            NoAddressAvailableLabelText = L("No address information provided");
            PartialAddressWarningMessage = L("Partial addresses may give inaccurate map results");
            GetDirectionsCommand = new RelayCommand(OnGetDirectionsCommand);
            _directionService = directionService;


        }

        /// <summary>
        /// Reads every value from the screen extras, using the keys that
        /// ScheduleViewModel.ShowDetails writes.
        /// </summary>
        public override void InitialUpdate()
        {
            base.InitialUpdate();
            _locationCity = _extras.GetString(Constants.ExtraKeys.LocationCity);
            _locationState = _extras.GetString(Constants.ExtraKeys.LocationState);
            _locationZipCode = _extras.GetString(Constants.ExtraKeys.LocationZipCode);
            _locationLatitude = _extras.GetDouble(Constants.ExtraKeys.LocationLatitude);
            _locationLongitude = _extras.GetDouble(Constants.ExtraKeys.LocationLongitude);

            _locationAddressLine1 = _extras.GetString(Constants.ExtraKeys.AddressLine1);
            _locationAddressLine2 = _extras.GetString(Constants.ExtraKeys.AddressLine2);
            LocationName = _extras.GetString(Constants.ExtraKeys.LocationName);
            // The two address lines are joined with a space and trimmed, so a missing line leaves
            // no stray space. If both lines are null, the result is an empty string.
            Address = (_locationAddressLine1 + " " + _locationAddressLine2).Trim();

            // The address counts as empty only when the street text, city, state and zip are all
            // empty. In that case the no-address label applies and the partial warning stays
            // false.
            IsAnEmptyLocationAddress =
                StringFormatting.IsNullOrEmpty(Address) &&
                StringFormatting.IsNullOrEmpty(_locationCity) &&
                StringFormatting.IsNullOrEmpty(_locationState) &&
                StringFormatting.IsNullOrEmpty(_locationZipCode);

            // The warning checks the first address line but not the second, so a missing second
            // line alone does not trigger it.
            if (!IsAnEmptyLocationAddress)
            {
                // Check if there are any empty address fields
                ShowPartialAddressWarning =
                    StringFormatting.IsNullOrEmpty(_locationAddressLine1) ||
                    StringFormatting.IsNullOrEmpty(_locationCity) ||
                    StringFormatting.IsNullOrEmpty(_locationState) ||
                    StringFormatting.IsNullOrEmpty(_locationZipCode);
            }
            CityStateZip = FormatAddress();
        }

        /// <summary>
        /// Builds the city, state and zip line from whichever parts exist. Example: city C, state S
        /// and zip Z give "C, S Z"; city C with no state gives "C Z"; only zip Z gives "Z"; no
        /// parts give an empty string. When the zip is missing in the first three cases, the result
        /// ends with a trailing space.
        /// </summary>
        string FormatAddress()
        {
            var address = "";
            if (!StringFormatting.IsNullOrEmpty(_locationCity) && !StringFormatting.IsNullOrEmpty(_locationState))
            {
                address += $"{_locationCity}, {_locationState} {_locationZipCode}";
            }
            else if (!StringFormatting.IsNullOrEmpty(_locationCity))
            {
                address += _locationCity + " " + _locationZipCode;
            }
            else if (!StringFormatting.IsNullOrEmpty(_locationState))
            {
                address += _locationState + " " + _locationZipCode;
            }
            else if (!StringFormatting.IsNullOrEmpty(_locationZipCode))
            {
                address += _locationZipCode;
            }

            return address;
        }

        private void OnGetDirectionsCommand()
        {
            // The query is the street line and the city, state and zip line joined by a space;
            // with no street text, it begins with a space.
            _directionService.GetDirectionsTo(Address + " " + CityStateZip);
        }
    }
}
