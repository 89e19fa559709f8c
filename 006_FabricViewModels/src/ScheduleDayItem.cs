/*
 * Holds one day's list of ScheduleDayModel entries, together with a header label and expand state
 * for display.
 */
using System;
using System.Collections.Generic;
using Fabric.Services;

namespace Fabric.ViewModels
{
    /// <summary>
    ///    A type wrapper for ScheduleDayModels.
    /// </summary>
    public class ScheduleDayItem
    {
        public List<ScheduleDayModel> Shifts        { get; }
        
        public string                 DayHeaderTextLeft
        {
            get;
        }

        public bool IsExpandVisible { get; }

        public bool IsExpanded { get; set; }

        /// <summary>
        ///    Constructor
        /// </summary>
        public ScheduleDayItem(List<ScheduleDayModel> shifts,
            DateTime          workDate,
            ILocalizationService localizationService)
        {
            Shifts     = shifts;
            IsExpanded = false;
            
            var culture = localizationService.GetCultureForUser();
            // The header uses the user's culture with the ddd MMM d pattern: abbreviated weekday,
            // abbreviated month and day number without a leading zero.
            DayHeaderTextLeft = workDate.ToString("ddd MMM d", culture);
            // Computed once here, so shifts must be non-null. An empty list gives false, and later
            // additions do not update it.
            IsExpandVisible = shifts.Count > 0;
        }
    }
}
