/*
 * Sorts employees by first name, number or last name, as set by the EmployeeSortBy preference,
 * which is read on every comparison. An employee with a null number sorts by its last name. A null
 * employee on either side compares as equal.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Enums;

namespace Fabric.ViewModels.Utils;

public class EmployeeComparer : IComparer<Employee>
{
    private readonly IAppPrefsService _appPrefsService;

    public EmployeeComparer(IAppPrefsService appPrefsService)
    {
        _appPrefsService = appPrefsService;
    }

    public int Compare(Employee x, Employee y)
    {
        if (x == null || y == null)
        {
            return 0;
        }

        // Uses culture-sensitive string.Compare, which treats null as lower than any string.
        return _appPrefsService.EmployeeSortBy switch
        {
            SortOrder.FirstName => string.Compare(x.EmployeeFirstName, y.EmployeeFirstName),
            SortOrder.Number => string.Compare(x.EmployeeNumber ?? x.EmployeeLastName, y.EmployeeNumber ?? y.EmployeeLastName),
            _ => string.Compare(x.EmployeeLastName, y.EmployeeLastName)
        };
    }
}
