/*
 * Takes a plan balance and a view/create flag from the parent component and copies the plan fields
 * into a private view model when the card first initializes, choosing the card body CSS class at
 * that point. Text is localized through the injected localization service.
 */
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services;
using Microsoft.AspNetCore.Components;

namespace Fabric.Blazor.UI.Pages.TimeOff
{
    public partial class TimeOffRequestCard
    {
        [Inject]
        private ILocalizationService LocalizationService { get; set; }

        [Parameter]
        public PlanBalance PlanBalance { get; set; } = new PlanBalance();

        [Parameter]
        public double TotalHoursFromParent { get; set; }

        [Parameter]
        public bool ViewRequestFromParent { get; set; }

        [Parameter]
        public double NetAvailableBalanceFromParent { get; set; }

        [Parameter]
        public bool IsInvalidBalance { get; set; }

        /// <summary>
        /// This runs once per component instance, so later changes to PlanBalance or
        /// ViewRequestFromParent do not refresh ViewModel.
        /// </summary>
        protected override void OnInitialized()
        {
            ViewModel = new TimeOffRequestCardViewModel
            {
                PlanName = PlanBalance.PlanName,
                RequestPlanType = PlanBalance.PlanType,
                ViewRequest = ViewRequestFromParent,
                IsNoAccrual = PlanBalance.IsNoAccrual,
                PlanAllowsNegativeBalance = PlanBalance.PlanAllowsNegativeBalance,
                DivCardClass = ViewRequestFromParent ? "view-request-card-body" : "create-request-card-body"
            };
        }

        /// <summary>
        /// Forwards the key and any format arguments to the injected localization service.
        /// </summary>
        private string L(string s, params object[] args)
            => LocalizationService.Localize(s, args);

        private TimeOffRequestCardViewModel ViewModel = new TimeOffRequestCardViewModel();
        /// <summary>
        /// The expression body localizes again on every read.
        /// </summary>
        private string _unlimitedHoursText => L("Unlimited");
        private string _availableHoursText = "";

        /// <summary>
        /// Holds a snapshot of the plan fields that the card renders.
        /// </summary>
        private class TimeOffRequestCardViewModel
        {
            public string PlanName { get; set; }
            public string RequestPlanType { get; set; }
            public bool ViewRequest { get; set; }
            public bool IsNoAccrual { get; set; }
            public bool PlanAllowsNegativeBalance { get; set; }
            public string DivCardClass { get; set; }
        }
    }
}
