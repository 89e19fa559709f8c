/*
 * Flattens a Shift into display strings, location values and cost code values for one schedule
 * row. The caller supplies the button labels and their visibility. Everything is computed in the
 * constructor from the shift, the user's culture and app preferences.
 */
using System;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.ViewModels.Utils;

namespace Fabric.ViewModels
{
    /// <summary>
    ///    Used for schedule day rows in Schedule screen.
    /// </summary>
    public class ScheduleDaySubItemModel
    {
        public string DateTimeText { get; set; }
        public string LocationText { get; set; }
        public string CostCodeText { get; set; }
        public bool   ShowClockInButton { get; set; }
        public string ClockInButtonText { get; set; }
        public bool   ShowDetailsButton { get; set; }
        public string DetailsButtonText { get; set; }
        public Guid LocationId   { get; set; }
        public string LocationName { get; set; }
        public Guid CostCodeId   { get; set; }
        public string CostCodeName { get; set; }
        public string LocationAddressLine1 { get; set; }
        public string LocationAddressLine2 { get; set; }
        public string LocationCity { get; set; }
        public string LocationState { get; set; }
        public string LocationZipCode { get; set; }
        public double? LocationLatitude { get; set; }
        public double? LocationLongitude { get; set; }

        /// <summary>
        ///    Constructor
        /// </summary>
        public ScheduleDaySubItemModel(Shift              shift,
            string             clockInButtonText,
            bool               showClockInButton,
            string             detailsButtonText,
            bool               showDetailsButton,
            ILocalizationService localizationService,
            IAppPrefsService   appPrefsService)
        {
            var culture  = localizationService.GetCultureForUser();
            // Start and end times use the culture's short time pattern and are joined below with
            // an en dash.
            var fromText = shift.FromDate.ToString("t", culture) ?? localizationService.Localize("?");
            var toText   = shift.ToDate.ToString("t",   culture) ?? localizationService.Localize("?");

            DateTimeText = localizationService.Localize("{0} – {1}", fromText, toText);
            // shift.Location must be non-null here, because Name, Number and Id are read directly.
            // The address fields below use null-conditional access, so a missing Address leaves
            // them null.
            LocationText = StringFormatting.FormatLocationName(shift.Location.Name, shift.Location.Number, appPrefsService);
            LocationName = shift.Location.Name;
            LocationId = shift.Location.Id;
            LocationAddressLine1 = shift.Location?.Address?.AddressLine1;
            LocationAddressLine2 = shift.Location?.Address?.AddressLine2;
            LocationCity = shift.Location?.Address?.City;
            LocationState = shift.Location?.Address?.State;
            LocationZipCode = shift.Location?.Address?.Zip;
            LocationLatitude = shift.Location?.Address?.Latitude;
            LocationLongitude = shift.Location?.Address?.Longitude;

            // EmployeeLanguage 1 and 2 pick the Spanish or French cost code name, falling back to
            // the default name when that translation is null. Any value other than 0, 1 or 2
            // leaves CostCodeName null.
            switch (appPrefsService.EmployeeLanguage)
            {
                case 0:
                    CostCodeName = shift.CostCode.Name;
                    break;
                case 1:
                    CostCodeName = shift.CostCode.NameSpanish ?? shift.CostCode.Name;
                    break;
                case 2:
                    CostCodeName = shift.CostCode.NameFrench ?? shift.CostCode.Name;
                    break;
            }
            // Formatted from the name chosen above together with the cost code number.
            // shift.CostCode must be non-null.
            CostCodeText = StringFormatting.FormatCostCodeName(CostCodeName, shift.CostCode.Number, appPrefsService);
            CostCodeId = shift.CostCode.Id;
            ShowClockInButton = showClockInButton;
            ClockInButtonText = clockInButtonText;
            ShowDetailsButton = showDetailsButton;
            DetailsButtonText = detailsButtonText;
        }
    }
}
