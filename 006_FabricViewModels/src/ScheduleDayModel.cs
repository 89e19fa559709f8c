/*
 * Represents one schedule day: its shift rows, a culture-formatted day header, expand flags and a
 * localized shift count. The localization service is kept so ShiftCountString can localize after
 * construction.
 */
using System;
using System.Collections.Generic;
using Fabric.Services;

namespace Fabric.ViewModels
{
    /// <summary>
    ///    Model used for ScheduleViewModel.
    /// </summary>
    public class ScheduleDayModel
    {
        private ILocalizationService _localizationService;
        
        public List<ScheduleDaySubItemModel> Shifts { get; }
        
        public string DayHeaderTextLeft
        {
            get;
        }
        
        public bool IsExpandVisible { get; }
        
        public bool IsExpanded { get; set; }

        /// <summary>
        ///    Constructor
        /// </summary>
        public ScheduleDayModel(List<ScheduleDaySubItemModel> shifts,
                                DateTime workDate,
                                ILocalizationService localizationService)
        {
            _localizationService = localizationService;
            Shifts     = shifts;
            IsExpanded = false;
            
            var culture = localizationService.GetCultureForUser();
            DayHeaderTextLeft = workDate.ToString("ddd MMM d", culture);
            // Fixed at construction: false for an empty shift list and true otherwise. Shifts must
            // not be null.
            IsExpandVisible = shifts.Count > 0;
        }

        /// <summary>
        /// Uses the singular text only for a count of one: 1 gives "1 shift", while 0 or 3 give "0
        /// shifts" and "3 shifts".
        /// </summary>
        public string ShiftCountString()
        {
            var count = Shifts.Count;
            if (count == 1)
            {
                return _localizationService.Localize("1 shift");
            }
            else
            {
                return _localizationService.Localize("{0} shifts", count);
            }
        }
    }
}
