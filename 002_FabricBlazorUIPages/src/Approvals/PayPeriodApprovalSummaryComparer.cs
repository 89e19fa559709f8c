/*
 * Orders pay period approval summaries by the employee field chosen in app preferences, and reads
 * that preference on every comparison, so a changed setting applies to the next sort.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Enums;

namespace Fabric.Blazor.UI.Pages.Approvals
{
    public class PayPeriodApprovalSummaryComparer : System.Collections.Generic.IComparer<PayPeriodApprovalSummary>
    {
        private readonly IAppPrefsService _appPrefsService;

        public PayPeriodApprovalSummaryComparer(IAppPrefsService appPrefsService)
        {
            _appPrefsService = appPrefsService;
        }

        public int Compare(PayPeriodApprovalSummary x, PayPeriodApprovalSummary y)
        {
            // A null on either side is treated as equal rather than being ordered first or last.
            if (x == null || y == null)
            {
                return 0;
            }

            return _appPrefsService.EmployeeSortBy switch
            {
                SortOrder.FirstName => string.Compare(x.Employee.FirstName, y.Employee.FirstName),
                SortOrder.LastName => string.Compare(x.Employee.LastName, y.Employee.LastName),
                SortOrder.EmployeeId => string.Compare(
                    x.Employee.Number ?? x.Employee.LastName,
                    y.Employee.Number ?? y.Employee.LastName),
                _ => string.Compare(x.Employee.LastName, y.Employee.LastName)
            };
        }
    }
}
