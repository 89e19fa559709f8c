/*
 * Loads and shows one employee's time cards for a pay period given in the route. Initialisation
 * formats the period's date label, fetches the employee, then fetches that employee's time cards
 * and wraps them in a TimeCardItem held in _item for the markup. Each exit path hides the loader
 * shown at the start. A missing employee or a failed fetch leaves _item null, and only the failed
 * fetch sets _erroredGettingTimeCards.
 */
using Fabric.Blazor.UI.Pages.TimeCard;
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Interfaces;
using Fabric.ViewModels;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Approvals
{
    [Route("/approvals/details/{EmployeeGuid:guid}/{payPeriodStartDate:datetime}/{payPeriodEndDate:datetime}")]
    public partial class ApprovalDetails : ComponentBase
    {
        #region Properties/Fields

        [Inject] IJSRuntime JsRuntime { get; set; }
        [Inject] private Fabric.Services.LoaderService.ILoaderService LoaderService { get; set; }
        [Inject] IUserPermissionService UserPermissionService { get; set; }
        [Inject] private ILocalizationService LocalizationService { get; set; }
        [Inject] private IConnectivityService ConnectivityService { get; set; }
        [Inject] private IAppPrefsService AppPrefsService { get; set; }
        [Inject] private INativeDataService NativeDataService { get; set; }
        [Inject] private IAnalyticsService AnalyticsService { get; set; }
        [Inject] private ITimeCardDataProvider TimeCardDataProvider { get; set; }

        [Parameter] public DateTime PayPeriodStartDate { get; set; }
        [Parameter] public DateTime PayPeriodEndDate { get; set; }
        [Parameter] public Guid EmployeeGuid { get; set; }

        [CascadingParameter]
        TelerikNotification NotificationService { get; set; }

        /// <summary>
        /// Header label: a single day such as "Mar 3" when start and end are equal, otherwise a
        /// localized range such as "Mar 3 – Mar 16", formatted in the user's culture.
        /// </summary>
        private string _dateText;
        private TimeCardItem _item;

        /// <summary>
        /// Set only when the time card fetch throws; a missing employee returns earlier and leaves
        /// it false.
        /// </summary>
        private bool _erroredGettingTimeCards;
        #endregion

        #region Lifecycle

        protected override async Task OnInitializedAsync()
        {
            LoaderService.Show();
            var cultureInfo = LocalizationService.GetCultureForUser();

            if (PayPeriodStartDate == PayPeriodEndDate)
            {
                this._dateText = PayPeriodStartDate.Date.ToString("MMM d", cultureInfo);
            }
            else
            {
                this._dateText = L("{0} – {1}", PayPeriodStartDate.Date.ToString("MMM d", cultureInfo), PayPeriodEndDate.ToString("MMM d", cultureInfo));
            }


            var employee = await NativeDataService.FetchEmployeeAsync(EmployeeGuid);

            if (employee == null)
            {
                NotificationService.ShowError(L("We were unable to load the details"));
                LoaderService.Hide();
                return;
            }

            string employeeName = employee.ToEmployee().FormatName(AppPrefsService);
            try
            {
                // The list holds only this employee, and the start date's weekday is passed as the
                // week start.
                var timecards = await this.TimeCardDataProvider.GetTimeCards(new List<Guid>
            {
                EmployeeGuid
            }, PayPeriodStartDate, PayPeriodEndDate, PayPeriodStartDate.DayOfWeek, true);

                // The end date is moved forward one day, so a period ending on the 16th reaches
                // TimeCardItem as the 17th.
                _item = new TimeCardItem(timecards, PayPeriodStartDate, PayPeriodEndDate.AddDays(1), employeeName,
                    EmployeeGuid, LocalizationService, AppPrefsService, UserPermissionService, NativeDataService.UserHasMealPolicy(EmployeeGuid));
            }
            catch (Exception e)
            {
                NotificationService.ShowException(e, ConnectivityService, LocalizationService);
                _erroredGettingTimeCards = true;
                LoaderService.Hide();
                return;
            }

            // The page view is recorded only after a successful load, because both failure paths
            // return before this line.
            this.AnalyticsService.Show(Fabric.Services.AnalyticsService.Feature.ApprovalPerEmployeePage);
            LoaderService.Hide();
        }

        private async Task NavigateBack()
        {
            // Goes back through the browser's history via JS interop, so the page reached depends
            // on how the user arrived here.
            await JsRuntime.InvokeVoidAsync("history.back");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Localizes s and fills its placeholders from args.
        /// </summary>
        string L(string s, params object[] args) => LocalizationService.Localize(s, args);
        #endregion
    }
}
