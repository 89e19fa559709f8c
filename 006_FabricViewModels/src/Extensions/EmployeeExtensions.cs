/*
 * Builds employee display names from name parts, the employee number and the user's display
 * preferences, and converts an EmployeeDetail into an Employee. The number-aware FormatName reads
 * EmployeeShow and EmployeeDisplayOrder once, then asks GetTitle and GetSubtitle for the two
 * halves, and appends the subtitle in parentheses when it is non-empty. The EmployeeDetail and
 * Employee overloads only map their fields into that method. Every piece is assembled through
 * Join, which skips null or empty parts so that no stray separators appear.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Enums;

namespace Fabric.ViewModels.Extensions;

public static class EmployeeExtensions
{
    /// <summary>
    /// Formats the name portion of an employee
    /// </summary>
    /// <returns>Formatted employee name</returns>
    public static string FormatName(this string first, string middle, string last, string suffix, IAppPrefsService appPrefsService)
    {
        // This overload looks only at the display order and ignores EmployeeShow and any number.
        // For example, "Ann", "B", "Lee", "Jr" gives "Lee Jr, Ann B" in LastName order and "Ann B
        // Lee Jr" otherwise.
        var fullFirst = Join(" ", first, middle);
        var fullLast = Join(" ", last, suffix);

        return appPrefsService.EmployeeDisplayOrder switch
        {
            DisplayOrder.LastName => Join(", ", fullLast, fullFirst),
            _ => Join(" ", fullFirst, fullLast),
        };
    }

    /// <summary>
    /// Example with number "42" and the name parts "Ann" and "Lee": NumberNameSubtitle gives "42
    /// (Ann Lee)", NameNumberSubtitle gives "Ann Lee (42)" and Number gives "42". If the number is
    /// null, all three give just "Ann Lee".
    /// </summary>
    public static string FormatName(this string first, string middle, string last, string suffix, string employeeNumber, IAppPrefsService appPrefsService)
    {
        var showFormat = appPrefsService.EmployeeShow;
        var displayOrder = appPrefsService.EmployeeDisplayOrder;
        var title = GetTitle(first, middle, last, suffix, employeeNumber, displayOrder, showFormat);
        var subtitle = GetSubtitle(first, middle, last, suffix, employeeNumber, displayOrder, showFormat);

        // The subtitle is wrapped only when it has text, so an absent subtitle adds neither
        // parentheses nor a trailing space.
        return Join(" ", title, !string.IsNullOrEmpty(subtitle) ? $"({subtitle})" : null);
    }

    public static string FormatName(this EmployeeDetail employee, IAppPrefsService appPrefsService)
    {
        return FormatName(employee.FirstName, employee.MiddleName, employee.LastName, employee.Suffix, employee.EmployeeNumber, appPrefsService);
    }
    public static string FormatName(this Employee employee, IAppPrefsService appPrefsService)
    {
        return FormatName(employee.EmployeeFirstName, employee.EmployeeMiddleName, employee.EmployeeLastName, employee.EmployeeSuffix, employee.EmployeeNumber, appPrefsService);
    }

    /// <summary>
    /// The Number formats put the number first and fall back to the formatted name only when the
    /// number is null. An empty-string number is not null, so it yields an empty title, and with
    /// NumberNameSubtitle the result is then only "(name)".
    /// </summary>
    private static string GetTitle(string firstName, string middleName, string lastName, string employeeSuffix, string employeeNumber, DisplayOrder displayOrder, Format format) =>
    format switch
    {
        Format.Number or Format.NumberNameSubtitle => employeeNumber ?? GetFormattedName(firstName, middleName, lastName, employeeSuffix, displayOrder),
        _ => GetFormattedName(firstName, middleName, lastName, employeeSuffix, displayOrder),
    };

    /// <summary>
    /// Uses the same first/last grouping and ordering as the preference-only FormatName overload.
    /// </summary>
    private static string GetFormattedName(string firstName, string middleName, string lastName, string employeeSuffix, DisplayOrder displayOrder)
    {
        var fullFirst = Join(" ", firstName, middleName);
        var fullLast = Join(" ", lastName, employeeSuffix);

        return displayOrder switch
        {
            DisplayOrder.LastName => Join(", ", fullLast, fullFirst),
            _ => Join(" ", fullFirst, fullLast),
        };
    }

    /// <summary>
    /// NumberNameSubtitle shows the name beneath only when a number took the title, so the name is
    /// never repeated. NameNumberSubtitle shows the number as is, and a null number therefore drops
    /// the parentheses.
    /// </summary>
    private static string GetSubtitle(string firstName, string middleName, string lastName, string employeeSuffix, string employeeNumber, DisplayOrder displayOrder, Format format) =>
    format switch
    {
        Format.NumberNameSubtitle => employeeNumber is not null ? GetFormattedName(firstName, middleName, lastName, employeeSuffix, displayOrder) : null,
        Format.NameNumberSubtitle => employeeNumber,
        _ => null
    };

    /// <summary>
    /// EmployeeDetail.Id becomes EmployeeId; the name, suffix, number and EntryMethod fields are
    /// copied one to one.
    /// </summary>
    public static Employee ToEmployee(this EmployeeDetail employeeDetail)
    {
        return new Employee
        {
            EmployeeId = employeeDetail.Id,
            EmployeeFirstName = employeeDetail.FirstName,
            EmployeeLastName = employeeDetail.LastName,
            EmployeeSuffix = employeeDetail.Suffix,
            EmployeeNumber = employeeDetail.EmployeeNumber,
            EmployeeMiddleName = employeeDetail.MiddleName,
            EntryMethod = employeeDetail.EntryMethod
        };
    }

    /// <summary>
    /// Returns null only when both parts are null. Otherwise the non-empty parts are joined, so
    /// Join(", ", "Lee", "") gives "Lee" and Join(" ", "", null) gives an empty string.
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
