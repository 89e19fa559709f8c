/*
 * Renders one pay period's approval summary for one employee as a Telerik card, with the employee
 * name, an approve or unapprove button, the employee and supervisor approval states, total hours
 * and a breakdown into regular, two overtime and unpaid break hours. Each time parameters arrive,
 * OnParametersSet builds a private view model from PayPeriodSummary, and the render methods read
 * only that model plus the summary's Problems list. The card changes no approval itself: the
 * button hands the summary to the parent through OnApprovalChange, and the Details button logs an
 * analytics tap and navigates to the detail page. Whether the viewer is looking at their own card
 * (employee id equals the stored EmployeeGuid) decides the button text, whether the button is
 * enabled and whether the error notice shows.
 */
using Fabric.Model.DataObjects;
using Fabric.Base;
using Fabric.Services;
using Fabric.Services.Base;
using Fabric.Services.Interfaces;
using Fabric.Services.Data;
using Fabric.Services.Data.Approval;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Fabric.ViewModels;
using Fabric.ViewModels.Extensions;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Fabric.Services.Data.Configuration;

namespace Fabric.Blazor.UI.Pages.Approvals
{
    public class ApprovalOverviewCard : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to every element opened through OpenScopedElement, so
        /// that scoped styles for this component match the hand-built markup.
        /// </summary>
        private const string ScopeAttribute = "b-lb1peqoh31";

        [Parameter]
        public EventCallback<PayPeriodApprovalSummary> OnApprovalChange { get; set; }

        [Parameter]
        public PayPeriodApprovalSummary PayPeriodSummary { get; set; }

        [Inject]
        private IAnalyticsService AnalyticsService { get; set; }
        [Inject]
        private IUserPermissionService UserPermissionService { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private IApprovalRemoteDataProvider ApprovalsDataProvider { get; set; }

        [Inject]
        private IAppPrefsService AppPrefsService { get; set; }
        [Inject]
        private ILocalizationService LocalizationService { get; set; }

        private ApprovalOverviewCardModel _viewModel;

        /// <summary>
        /// True when the card shows the signed-in user's own time; PayPeriodSummary must be set
        /// before this is read, since it dereferences Employee.
        /// </summary>
        private bool _isSelf => PayPeriodSummary.Employee.Id == AppPrefsService.EmployeeGuid;

        private string _approveButtonText = string.Empty;

        /// <summary>
        /// Rebuilds the view model from scratch on every parameter update, so a new summary from
        /// the parent after an approval change refreshes all values. The button text follows the
        /// approval that the viewer controls: a user on their own card toggles the employee
        /// approval, anyone else toggles the supervisor approval. For example, a supervisor viewing
        /// a card with HasSupervisorApproval true sees "Unapprove" even if the employee has not
        /// approved.
        /// </summary>
        protected override void OnParametersSet()
        {
            _viewModel = new ApprovalOverviewCardModel(LocalizationService, AppPrefsService, UserPermissionService, PayPeriodSummary);
            if (_isSelf)
                _approveButtonText = _viewModel.IsEmployeeApproved ? L("Unapprove") : L("Approve");
            else
                _approveButtonText = _viewModel.IsSupervisorApproved ? L("Unapprove") : L("Approve");
        }

        /// <summary>
        /// Only forwards the current summary; the parent decides what approving or unapproving
        /// means and is expected to pass back a changed summary.
        /// </summary>
        private async Task HandleApproveButton()
        {
            await OnApprovalChange.InvokeAsync(PayPeriodSummary);
        }

        /// <summary>
        /// The tap is recorded under a self or supervisor property before navigating, so both kinds
        /// of detail visit are counted apart. The route carries the employee id and both period
        /// dates, each date turned into a path segment by ToPathParameter.
        /// </summary>
        private void NavigateToDetails()
        {
            AnalyticsService.Tap(Fabric.Services.AnalyticsService.Feature.ApprovalsOverview, _isSelf ? Fabric.Services.AnalyticsService.Property.ApprovalsOverviewSelfDetail : Fabric.Services.AnalyticsService.Property.ApprovalsOverviewSupervisorDetail);
            NavigationManager.NavigateTo($"/approvals/details/{PayPeriodSummary.Employee.Id}/{PayPeriodSummary.StartDate.ToPathParameter()}/{PayPeriodSummary.StopDate.ToPathParameter()}");
        }

        private string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }

        /// <summary>
        /// Renders by hand instead of from markup; the card's header, body and footer are passed as
        /// RenderFragment delegates, and each delegate numbers its frames from zero on its own.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikCard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildCardContent);
            builder.CloseComponent();
        }

        private void BuildCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildHeader);
            builder.CloseComponent();
            builder.OpenComponent<CardBody>(2);
            builder.AddComponentParameter(3, "Class", "no-padding");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildBody);
            builder.CloseComponent();
            builder.OpenComponent<CardFooter>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers step by three after each OpenScopedElement call because that helper
        /// uses sequence, sequence + 1 and sequence + 2 for the element, its class and the scope
        /// attribute.
        /// </summary>
        private void BuildHeader(RenderTreeBuilder builder)
        {
            OpenScopedElement(builder, 0, "div", "tc-header");
            OpenScopedElement(builder, 3, "div", "card-sub-header");
            OpenScopedElement(builder, 6, "div");
            builder.AddContent(9, _viewModel?.EmployeeName);
            builder.CloseElement();
            OpenScopedElement(builder, 10, "div");
            builder.OpenComponent<TelerikButton>(13);
            // Falls back to disabled when there is no view model; the rule for enabling lives in
            // ApprovalOverviewCardModel.IsApproveButtonEnabled.
            builder.AddComponentParameter(14, "Enabled", _viewModel?.IsApproveButtonEnabled ?? false);
            builder.AddComponentParameter(15, "ThemeColor", "primary");
            builder.AddComponentParameter(16, "FillMode", "solid");
            builder.AddComponentParameter(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(HandleApproveButton)));
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(content => content.AddContent(0, _approveButtonText)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Each helper call gets a starting number far enough past the last one to cover the whole
        /// range it uses: BuildApprovalStatus uses up to sequence + 9 (hence 10 and 20),
        /// BuildTotalValue up to sequence + 10 (hence 40 and 60), BuildHoursBreakdown up to
        /// sequence + 37 (hence steps of 40 from 90). Overlapping ranges would give the diff
        /// algorithm duplicate sequence numbers.
        /// </summary>
        private void BuildBody(RenderTreeBuilder builder)
        {
            OpenScopedElement(builder, 0, "div", "approval-status-container");
            BuildApprovalStatus(builder, 10, _viewModel?.IsEmployeeApproved ?? false, L("Employee Approved"));
            BuildApprovalStatus(builder, 20, _viewModel?.IsSupervisorApproved ?? false, L("Supervisor Approved"));
            builder.CloseElement();

            OpenScopedElement(builder, 30, "div", "tc-total-hours");
            OpenScopedElement(builder, 33, "div");
            OpenScopedElement(builder, 36, "div", "font-12");
            builder.AddContent(39, L("Total"));
            builder.CloseElement();
            builder.CloseElement();
            BuildTotalValue(builder, 40, _viewModel?.TotalHours.HoursValue, "h");
            BuildTotalValue(builder, 60, _viewModel?.TotalHours.MinutesValue, "m");
            builder.CloseElement();

            OpenScopedElement(builder, 80, "div", "tc-hours-breakdown");
            BuildHoursBreakdown(builder, 90, _viewModel?.RegularHours.HoursValue, _viewModel?.RegularHours.MinutesValue, L("Reg"));
            BuildHoursBreakdown(builder, 130, _viewModel?.Overtime1Hours.HoursValue, _viewModel?.Overtime1Hours.MinutesValue, L("OT1"));
            BuildHoursBreakdown(builder, 170, _viewModel?.Overtime2Hours.HoursValue, _viewModel?.Overtime2Hours.MinutesValue, L("OT2"));
            // "Unp" shows the Break value, which is kept out of the total above.
            BuildHoursBreakdown(builder, 210, _viewModel?.BreakHours.HoursValue, _viewModel?.BreakHours.MinutesValue, L("Unp"));
            builder.CloseElement();
        }

        private void BuildFooter(RenderTreeBuilder builder)
        {
            OpenScopedElement(builder, 0, "div", "footer-container");
            OpenScopedElement(builder, 3, "div", "width-50");
            // The error notice appears only on other employees' cards with at least one problem;
            // the outer half-width div is still opened and closed when empty so the Details button
            // keeps its place on the right.
            if (!_isSelf && PayPeriodSummary.Problems.Count > 0)
            {
                OpenScopedElement(builder, 6, "div", "detail-problems");
                builder.OpenComponent<TelerikSvgIcon>(9);
                builder.AddComponentParameter(10, "Icon", SvgIcon.ExclamationCircle);
                builder.AddComponentParameter(11, "Size", "sm");
                builder.AddComponentParameter(12, "ThemeColor", "error");
                builder.CloseComponent();
                builder.AddContent(13, " ");
                OpenScopedElement(builder, 14, "span", "font-12");
                builder.AddContent(17, L("Time card has errors"));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            OpenScopedElement(builder, 18, "div", "width-50 text-end");
            builder.OpenComponent<TelerikButton>(21);
            builder.AddComponentParameter(22, "Class", "");
            builder.AddComponentParameter(23, "ThemeColor", "primary");
            builder.AddComponentParameter(24, "FillMode", "flat");
            builder.AddComponentParameter(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(NavigateToDetails)));
            builder.AddAttribute(26, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Details"))));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Both states use the same check icon and differ only in the colour class, success when
        /// approved and disabled otherwise.
        /// </summary>
        private static void BuildApprovalStatus(RenderTreeBuilder builder, int sequence, bool isApproved, string text)
        {
            OpenScopedElement(builder, sequence, "div", "width-50 icon-and-text-container " + (isApproved ? "success-color" : "disabled-color"));
            builder.OpenComponent<TelerikSvgIcon>(sequence + 3);
            builder.AddComponentParameter(sequence + 4, "Icon", SvgIcon.CheckCircle);
            builder.AddComponentParameter(sequence + 5, "Size", "md");
            builder.CloseComponent();
            OpenScopedElement(builder, sequence + 6, "div", "text-uppercase");
            builder.AddContent(sequence + 9, text);
            builder.CloseElement();
            builder.CloseElement();
        }

        private static void BuildTotalValue(RenderTreeBuilder builder, int sequence, string value, string unit)
        {
            OpenScopedElement(builder, sequence, "div", "tc-text-container");
            OpenScopedElement(builder, sequence + 3, "div", "font-38");
            builder.AddContent(sequence + 6, value);
            builder.CloseElement();
            OpenScopedElement(builder, sequence + 7, "div", "font-20");
            builder.AddContent(sequence + 10, unit);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Places an hours block at sequence + 6 and a minutes block at sequence + 20; each
        /// BuildHourMinute call uses fourteen numbers (sequence to sequence + 13), so the blocks
        /// fill sequence + 6 through sequence + 33 and the label starts at sequence + 34.
        /// </summary>
        private static void BuildHoursBreakdown(RenderTreeBuilder builder, int sequence, string hoursValue, string minutesValue, string label)
        {
            OpenScopedElement(builder, sequence, "div", "tc-hours-breakdown-div");
            OpenScopedElement(builder, sequence + 3, "div", "tc-hours-breakdown-inner-div");
            BuildHourMinute(builder, sequence + 6, hoursValue, "h");
            BuildHourMinute(builder, sequence + 20, minutesValue, "m");
            builder.CloseElement();
            OpenScopedElement(builder, sequence + 34, "label");
            builder.AddContent(sequence + 37, label);
            builder.CloseElement();
            builder.CloseElement();
        }

        private static void BuildHourMinute(RenderTreeBuilder builder, int sequence, string value, string unit)
        {
            OpenScopedElement(builder, sequence, "div", "tc-hours-breakdown-hour-minute");
            OpenScopedElement(builder, sequence + 3, "div");
            OpenScopedElement(builder, sequence + 6, "strong");
            builder.AddContent(sequence + 9, value);
            builder.CloseElement();
            builder.CloseElement();
            OpenScopedElement(builder, sequence + 10, "div");
            builder.AddContent(sequence + 13, unit);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Passing no class leaves the class attribute out entirely, but its reserved sequence
        /// number is still skipped so callers can keep a fixed step of three.
        /// </summary>
        private static void OpenScopedElement(RenderTreeBuilder builder, int sequence, string elementName, string cssClass = null)
        {
            builder.OpenElement(sequence, elementName);
            if (cssClass != null)
                builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, ScopeAttribute);
        }

        /// <summary>
        /// Snapshot of the summary taken when parameters are set; the display values are computed
        /// once in the constructor, while IsApproveButtonEnabled is worked out again on every read
        /// from the stored services and summary.
        /// </summary>
        private class ApprovalOverviewCardModel
        {
            private IAppPrefsService _appPrefsService;
            private IUserPermissionService _userPermissionsService;
            private PayPeriodApprovalSummary _summary;

            public ApprovalOverviewCardModel(ILocalizationService localizationService, IAppPrefsService appPrefsService, IUserPermissionService userPermissionsService, PayPeriodApprovalSummary summary)
            {
                _appPrefsService = appPrefsService;
                _userPermissionsService = userPermissionsService;
                _summary = summary;

                EmployeeName = _summary.Employee.FirstName.FormatName(
                    _summary.Employee.MiddleName,
                    _summary.Employee.LastName,
                    _summary.Employee.Suffix,
                    _summary.Employee.Number,
                    _appPrefsService
                );
                RegularHours = new TimeCardHours(_summary.Reg, localizationService);
                Overtime1Hours = new TimeCardHours(_summary.OT1, localizationService);
                Overtime2Hours = new TimeCardHours(_summary.OT2, localizationService);
                // Total is the sum of Reg, OT1 and OT2 only; unpaid break time is excluded, so a
                // period with regular and overtime values summing to 42 hours and a separate break
                // shows 42 h in the total.
                TotalHours = new TimeCardHours(_summary.OT1 + _summary.OT2 + _summary.Reg, localizationService);
                BreakHours = new TimeCardHours(_summary.Break, localizationService);
                IsEmployeeApproved = _summary.HasEmployeeApproval;
                IsSupervisorApproved = _summary.HasSupervisorApproval;
            }

            public string EmployeeName { get; }
            public TimeCardHours RegularHours { get; }
            public TimeCardHours Overtime1Hours { get; }
            public TimeCardHours Overtime2Hours { get; }
            public TimeCardHours TotalHours { get; }
            public TimeCardHours BreakHours { get; }
            public bool IsEmployeeApproved { get; set; }
            public bool IsSupervisorApproved { get; set; }

            /// <summary>
            /// Starts from whether the summary lets the current role change its approval, the
            /// employee flag on one's own card and the supervisor flag otherwise. If that is
            /// allowed but the summary has any problems, the matching permission for approving with
            /// exceptions is also required. For example, on another employee's card with
            /// CanSupervisorChangeApproval true, two problems and no
            /// CanApproveWithExceptionsAtSupervisorLevel, the button is disabled; with no problems
            /// the permission is not consulted.
            /// </summary>
            public bool IsApproveButtonEnabled
            {
                get
                {
                    // Recomputed here with the same test as the component's _isSelf, because the
                    // model has no access to the component.
                    var isSelf = _appPrefsService.EmployeeGuid == _summary.Employee.Id;
                    var isEnabled = false;
                    if (isSelf)
                    {
                        isEnabled = _summary.CanEmployeeChangeApproval;
                        if (isEnabled)
                        {
                           if (_summary.Problems.Any() && !_userPermissionsService.CanApproveOwnTimeWithExceptions)
                               isEnabled = false;
                        }
                    }
                    else
                    {
                        isEnabled = _summary.CanSupervisorChangeApproval;
                        if (isEnabled)
                        {
                            if (_summary.Problems.Any() && !_userPermissionsService.CanApproveWithExceptionsAtSupervisorLevel)
                                isEnabled = false;
                        }
                    }
                    return isEnabled;
                }
            }
        }
    }
}
