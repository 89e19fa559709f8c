/*
 * Formats location and cost code names using the same title and subtitle rules as employee names.
 * The Show preference picks whether the name or the number comes first, and the other value goes
 * in parentheses. For example, "Main Yard" with number "7" gives "Main Yard (7)" under
 * NameNumberSubtitle and "7 (Main Yard)" under NumberNameSubtitle.
 */
using Fabric.Services;
using Fabric.Services.Enums;

namespace Fabric.ViewModels.Utils;

public static class StringFormatting
{
    /// <summary>
    /// Formats a location name
    /// </summary>
    /// <returns>Formatted location name</returns>
    public static string FormatLocationName(string locationName, string locationNumber, IAppPrefsService appPrefsService)
    {
        var showFormat = appPrefsService.LocationShow;
        var title = GetTitle(locationName, locationNumber, showFormat);
        var subtitle = GetSubTitle(locationName, locationNumber, showFormat);

        return Join(" ", title, !string.IsNullOrEmpty(subtitle) ? $"({subtitle})" : null);
    }

    /// <summary>
    /// Formats a cost code name
    /// </summary>
    /// <returns>Formatted cost code name</returns>
    public static string FormatCostCodeName(string costCodeName, string costCodeNumber, IAppPrefsService appPrefsService)
    {
        var showFormat = appPrefsService.CostCodeShow;
        var title = GetTitle(costCodeName, costCodeNumber, showFormat);
        var subtitle = GetSubTitle(costCodeName, costCodeNumber, showFormat);

        return Join(" ", title, !string.IsNullOrEmpty(subtitle) ? $"({subtitle})" : null);
    }

    public static string FormatCostCodeName(string englishName, string spanishName, string frenchName, string costCodeNumber, IAppPrefsService appPrefsService)
    {
        var showFormat = appPrefsService.CostCodeShow;
        var costCodeName = englishName;
        // EmployeeLanguage 1 picks the Spanish name and 2 the French name, each falling back to
        // English when null. Any other value keeps English. An empty translated name is not null,
        // so it is used as is.
        switch (appPrefsService.EmployeeLanguage)
        {
            case 1:
                costCodeName = spanishName ?? englishName;
                break;
            case 2:
                costCodeName = frenchName ?? englishName;
                break;
        }
        var title = GetTitle(costCodeName, costCodeNumber, showFormat);
        var subtitle = GetSubTitle(costCodeName, costCodeNumber, showFormat);

        return Join(" ", title, !string.IsNullOrEmpty(subtitle) ? $"({subtitle})" : null);
    }

    /// <summary>
    /// Extension forms of the string checks, so callers can write value.IsNullOrEmpty().
    /// </summary>
    public static bool IsNullOrEmpty(this string content) => string.IsNullOrEmpty(content);

    public static bool IsNullOrWhiteSpace(this string content) => string.IsNullOrWhiteSpace(content);

    private static string GetTitle(string name, string number, Format format) =>
    format switch
    {
        Format.Number or Format.NumberNameSubtitle => number ?? name,
        _ => name
    };

    private static string GetSubTitle(string name, string number, Format format) =>
    format switch
    {
        Format.NumberNameSubtitle => number is not null ? name : null,
        Format.NameNumberSubtitle => number,
        _ => null
    };

    /// <summary>
    /// Returns null only when both parts are null. Otherwise the non-empty parts are joined with
    /// the separator.
    /// </summary>
    private static string Join(string separator, string a, string b)
    {
        if (a == null && b == null)
        {
            return null;
        }

        return string.Join(separator, new[] { a, b }.Where(n => !string.IsNullOrEmpty(n)));
    }
}
