/*
 * Adds formatting helpers to TimeRecord that pass its location or cost code name and number to
 * StringFormatting with the app preferences.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.ViewModels.Utils;

namespace Fabric.ViewModels.Extensions;

internal static class TimeRecordExtensions
{
    /// <summary>
    /// The name and number are chosen from TimeRecord's own fields. Title and subtitle are laid out
    /// by the LocationShow preference.
    /// </summary>
    public static string FormatLocationName(this TimeRecord timeRecord, IAppPrefsService appPrefsService)
    {
        return StringFormatting.FormatLocationName(timeRecord.LocationName, timeRecord.LocationNumber, appPrefsService);
    }

    public static string FormatCostCodeName(this TimeRecord timeRecord, IAppPrefsService appPrefsService)
    {
        return StringFormatting.FormatCostCodeName(timeRecord.CostCodeName, timeRecord.CostCodeNumber, appPrefsService);
    }

}
