using Fabric.Services;
using Fabric.ViewModels.Utils;

namespace Fabric.ViewModels.Extensions;

public static class LocationExtensions
{
    /// <summary>
    /// A location name formatted with its number as the LocationShow preference says (see
    /// StringFormatting.FormatLocationName).
    /// </summary>
    public static string FormatLocationName(this string locationName, string locationNumber, IAppPrefsService appPrefsService)
    {
        return StringFormatting.FormatLocationName(locationName, locationNumber, appPrefsService);
    }
}
