/*
 * Renders one employee's time card for the period between ViewStartDate and ViewEndDate, building
 * the Blazor render tree by hand instead of through Razor markup. BuildRenderTree wraps a Telerik
 * card whose header and body are drawn by RenderHeader and RenderBody, and RenderBody hands each
 * day to nested Telerik panel bars through RenderDayBindings. Each day's records become cards
 * built by RenderRecord and its helpers. Add, meal-break and edit buttons navigate to routes built
 * from ViewStartDate and ViewEndDate, while delete is passed up to the parent through
 * InvokeDeleteTimeCard. Every element helper adds the CssScope attribute and opens its own
 * sequence region, so helper calls can restart sequence numbering at zero.
 */
using Fabric.Base;
using Fabric.Blazor.UI.Pages.Shared.Time;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.PanelBar;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.TimeCard
{
    public class TimeCardEmployeeCard : ComponentBase
    {
        /// <summary>
        /// Attribute added with no value to each element this component emits, so styles scoped to
        /// this attribute still match elements built in code rather than in Razor markup.
        /// </summary>
        private const string CssScope = "b-fnelb8p0mz";

        [Inject] ISessionService SessionService { get; set; }

        [Inject] NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// The parent receives each delete request through this callback. It defaults to an empty
        /// callback, so invoking it when no handler is bound does nothing.
        /// </summary>
        [Parameter] public EventCallback<TimeCard.DeleteTimeCardRequest> InvokeDeleteTimeCard { get; set; } = EventCallback<TimeCard.DeleteTimeCardRequest>.Empty;

        [Parameter]
        public DateTime ViewStartDate { get; set; }

        [Parameter]
        public DateTime ViewEndDate { get; set; }

        [Parameter]
        public TimeCardItem TimeCardItem { get; set; }

        [Parameter]
        public bool ErroredGettingTimeCards { get; set; }

        [Inject] INativeDataService NativeDataService { get; set; }

        [Inject] IAppPrefsService AppPrefsService { get; set; }

        [Inject] IUserPermissionService UserPermissionService { get; set; }

        [Inject] ILocalizationService LocalizationService { get; set; }

        /// <summary>
        /// A one-item data source that makes a TelerikPanelBar draw exactly one item. The templates
        /// bound to it ignore their context and read the captured record instead.
        /// </summary>
        private List<object> _dummyList = new() { new Object() };
 
        /// <summary>
        /// Wraps the record and the visibility flag in a request and awaits the parent's handler.
        /// RenderRecordTotalsHeader always passes true for visible.
        /// </summary>
        private async Task DeleteButtonHandler(TimeCardItemRecord record, bool visible)
        {
            var request = new TimeCard.DeleteTimeCardRequest
            {
                Record = record,
                Visible = visible
            };

            await InvokeDeleteTimeCard.InvokeAsync(request);
        }

        private void OnAddTimeClicked(Guid employeeGuid, List<TimeCardItemDay> days)
        {
            // Collects the work dates of days with daily approval as comma-separated yyyy-MM-dd
            // text, so the add-time page can tell which dates are approved. If no day is approved,
            // the query value is an empty string.
            var approvedDaysString = string.Join(',', days.Where(d => d.HasDailyApproval).Select(d => d.WorkDate.ToString("yyyy-MM-dd")));
            
            NavigationManager.NavigateTo($"/timecard/employee/{employeeGuid}/{ViewStartDate.ToPathParameter()}/{ViewEndDate.ToPathParameter()}/add-time?DatesWithDailyApproval={approvedDaysString}");
        }

        /// <summary>
        /// The route carries the view range plus the one work date that gets a meal break, in the
        /// same path form as the other navigation handlers.
        /// </summary>
        private void OnAddMealBreakClicked(Guid employeeGuid, DateTime workDate)
        {
            NavigationManager.NavigateTo($"/timecard/employee/{employeeGuid}/{ViewStartDate.ToPathParameter()}/{ViewEndDate.ToPathParameter()}/mealbreak/{workDate.ToPathParameter()}/add-time");
        }

        /// <summary>
        /// Edit needs the record's time record id as well as the date, so this route is only built
        /// for records that have one (see RenderRecordBody).
        /// </summary>
        private void OnEditClicked(Guid employeeGuid, DateTime workDate, Guid timeCardGuid)
        {
            NavigationManager.NavigateTo($"/timecard/employee/{employeeGuid}/{ViewStartDate.ToPathParameter()}/{ViewEndDate.ToPathParameter()}/{workDate.ToPathParameter()}/{timeCardGuid}/edit-time");
        }

        /// <summary>
        /// While the comment panel is open, its header shows only the localized word, because the
        /// full comment is visible in the panel content.
        /// </summary>
        private void OnPanelExpand(TimeCardItemRecord item)
        {
            item.IsCommentExpanded = true;
            if (item.IsCommentExpanded == true) 
            {
                item.CommentHeader = L("Comment");
                item.IsCommentExpanded = false;
            }
        }

        /// <summary>
        /// When the panel is collapsed, a preview goes into the header. A comment longer than 30
        /// characters is cut to its first 30 plus "...", so a 45-character comment shows 30
        /// characters and the ellipsis. This handler is only wired up for records whose comment is
        /// not null or whitespace, so Comment is non-null here.
        /// </summary>
        private void OnPanelCollapse(TimeCardItemRecord item)
        {
            item.IsCommentExpanded = false;
            if (item.IsCommentExpanded == false)
            {
                if (item.Comment.Length > 30)
                {
                    item.CommentHeader = L("Comment") + ": " + item.Comment.Substring(0, 30) + "...";
                }
                else
                {
                    item.CommentHeader = L("Comment") + ": " + item.Comment;
                }
            }
        }

        /// <summary>
        /// Days with no records get a class that hides the expand arrow. This pairs with
        /// RenderDayContent, which renders nothing for such days.
        /// </summary>
        private void OnItemRenderHandler(PanelBarItemRenderEventArgs args)
        {
            if (args.Item is TimeCardItemDay day)
            {
                if (!day.Records.Any())
                {
                    args.Class = "no-expand-icon";
                }
            }
        }

        /// <summary>
        /// Converts a time of day to 12-hour text using only the hour and minute parts. For
        /// example, 13:05 gives hour 1 and "1:05 PM", and 00:30 gives hour 0, which becomes 12, so
        /// the result is "12:30 AM".
        /// </summary>
        string FormatTime(TimeSpan timeSpan)
        {
            var amPm = timeSpan.Hours < 12 ? "AM" : "PM";
            var hour = timeSpan.Hours % 12;
            if (hour == 0) hour = 12;
            return $"{hour}:{timeSpan.Minutes:D2} {amPm}";
        }

        /// <summary>
        /// Every user-visible string in this component goes through the localization service. Extra
        /// arguments are passed along for formatting.
        /// </summary>
        private string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }

        /// <summary>
        /// Builds the outer card. The header and body are RenderFragment delegates, so they run
        /// inside the card's own render scope.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikCard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(0);
                cardBuilder.AddAttribute(1, "ChildContent", (RenderFragment)RenderHeader);
                cardBuilder.CloseComponent();
                cardBuilder.OpenComponent<CardBody>(2);
                cardBuilder.AddAttribute(3, "Class", "no-padding");
                cardBuilder.AddAttribute(4, "ChildContent", (RenderFragment)RenderBody);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Header layout: the employee name and an optional approved label sit in a sub-header,
        /// followed by an optional Add Time button. Sequence numbers step by 3 because OpenDiv uses
        /// the sequence, sequence + 1 and sequence + 2.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            OpenDiv(builder, 0, "tc-header");
            OpenDiv(builder, 3, "time-card-sub-header");
            OpenDiv(builder, 6);
            builder.AddContent(9, TimeCardItem.EmployeeName);
            builder.CloseElement();
            if (TimeCardItem.ShowApprovedLabel)
            {
                RenderApprovedLabel(builder, 10);
            }
            builder.CloseElement();
            // Adding time is hidden whenever loading time cards failed, even if the item would
            // allow it. The same check guards every other action button.
            if (!ErroredGettingTimeCards && TimeCardItem.ShowAddTimeButton)
            {
                OpenDiv(builder, 11);
                RenderButton(builder, 14, L("Add Time"),
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OnAddTimeClicked(TimeCardItem.EmployeeId, TimeCardItem.Days)));
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Period totals and the breakdown are always shown. The day panel bar replaces the
        /// empty-state message only when at least one day exists.
        /// </summary>
        private void RenderBody(RenderTreeBuilder builder)
        {
            RenderTotal(builder, 0, "tc-total-hours", "font-38", TimeCardItem.TotalHours);
            RenderBreakdown(builder, 1, "tc-hours-breakdown", TimeCardItem.RegularHours, TimeCardItem.Overtime1Hours, TimeCardItem.Overtime2Hours, TimeCardItem.BreakHours);
            if (TimeCardItem.Days.Any())
            {
                builder.OpenComponent<TelerikPanelBar>(2);
                builder.AddAttribute(3, "Class", "no-selection-panelbar");
                builder.AddAttribute(4, "Data", (IEnumerable<object>)TimeCardItem.Days);
                builder.AddAttribute(5, "OnItemRender", (Action<PanelBarItemRenderEventArgs>)OnItemRenderHandler);
                builder.AddAttribute(6, "PanelBarBindings", (RenderFragment)RenderDayBindings);
                builder.CloseComponent();
                // Returning here keeps the no-schedule message from also rendering when days are
                // present.
                return;
            }
            OpenDiv(builder, 7, "no-schedule");
            builder.AddContent(10, L("No schedule to display"));
            builder.CloseElement();
        }

        /// <summary>
        /// The first binding supplies the day header template. The second binding reads child items
        /// from the Items field and supplies the day content template. The panel bar passes each
        /// data item as object, so it is cast back to TimeCardItemDay.
        /// </summary>
        private void RenderDayBindings(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PanelBarBinding>(0);
            builder.AddAttribute(1, "HeaderTemplate", (RenderFragment<object>)(context => headerBuilder => RenderDayHeader(headerBuilder, context as TimeCardItemDay)));
            builder.CloseComponent();
            builder.OpenComponent<PanelBarBinding>(2);
            builder.AddAttribute(3, "ItemsField", "Items");
            builder.AddAttribute(4, "ContentTemplate", (RenderFragment<object>)(context => contentBuilder => RenderDayContent(contentBuilder, context as TimeCardItemDay)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Day header: the left text, at most one status icon, an optional approved label, and the
        /// day's hours and minutes.
        /// </summary>
        private void RenderDayHeader(RenderTreeBuilder builder, TimeCardItemDay day)
        {
            OpenDiv(builder, 0, "time-card-day");
            OpenDiv(builder, 3, "time-card-day-item-group");
            OpenDiv(builder, 6, "time-card-day-item");
            builder.AddContent(9, day.DayHeaderTextLeft);
            builder.CloseElement();
            // Record problems take precedence. The warning-styled icon appears only for meal-break
            // problems when no record problem exists, so a day never shows both icons.
            if (day.HasMealBreakProblems && !day.HasRecordProblems)
            {
                RenderIcon(builder, 10, "icon-warning", SvgIcon.WarningCircle);
            }
            if (day.HasRecordProblems)
            {
                RenderIcon(builder, 11, "icon-error", SvgIcon.WarningCircle);
            }
            if (day.HasDailyApproval)
            {
                RenderApprovedLabel(builder, 12);
            }
            builder.CloseElement();
            // The day total is styled as disabled when the day has no records, which matches the
            // hidden expand icon.
            OpenDiv(builder, 13, day.Records.Any() ? "time-card-day-item data-test-daytotal" : "time-card-day-item-disabled data-test-daytotal");
            RenderHourMinute(builder, 16, day.DayHours.HoursValue, "h", false);
            RenderHourMinute(builder, 17, day.DayHours.MinutesValue, "m", false);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Expanded day content: an optional meal-policy row, then one card per record.
        /// </summary>
        private void RenderDayContent(RenderTreeBuilder builder, TimeCardItemDay day)
        {
            if (!day.Records.Any())
            {
                return;
            }

            OpenDiv(builder, 0, "day-wrapper");
            // The meal-policy row appears only for users with a meal policy, and only when there
            // is a missed-meal warning to show or a meal break could be added (adding is allowed
            // and the day is not approved).
            if (day.UserHasMealPolicy && (day.HasMealBreakMissedProblem || TimeCardItem.ShowAddTimeButton && !day.HasDailyApproval))
            {
                OpenDiv(builder, 3, day.HasMealBreakMissedProblem ? "meal-policy-with-warning-div" : "meal-policy-without-warning-div");
                if (day.HasMealBreakMissedProblem)
                {
                    RenderIcon(builder, 6, "meal-policy-icon", SvgIcon.WarningCircle, L("Missed Meal Break"));
                }
                OpenDiv(builder, 7, "add-meal-break");
                // The button repeats the add conditions and also requires that loading time cards
                // did not fail. So the row can appear with only the warning and no button.
                if (!ErroredGettingTimeCards && TimeCardItem.ShowAddTimeButton && !day.HasDailyApproval)
                {
                    RenderButton(builder, 10, L("Add Meal Break"),
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => OnAddMealBreakClicked(TimeCardItem.EmployeeId, day.WorkDate)));
                }
                builder.CloseElement();
                builder.CloseElement();
            }
            // Each record uses the same sequence number. RenderRecord opens a region, which keeps
            // the loop's frames consistent for diffing.
            foreach (var record in day.Records)
            {
                RenderRecord(builder, 11, day, record);
            }
            builder.CloseElement();
        }

        /// <summary>
        /// A record renders as three parts inside one region: a card with the punch details, an
        /// optional comment panel bar, and a panel bar whose header holds the totals and delete
        /// button and whose content holds the hours breakdown.
        /// </summary>
        private void RenderRecord(RenderTreeBuilder builder, int sequence, TimeCardItemDay day, TimeCardItemRecord record)
        {
            builder.OpenRegion(sequence);

            builder.OpenComponent<TelerikCard>(0);
            builder.AddAttribute(1, "Class", "timecard-punch-container");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardBody>(0);
                cardBuilder.AddAttribute(1, "Class", "standard-padding");
                cardBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(bodyBuilder => RenderRecordBody(bodyBuilder, day, record)));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // The comment panel is omitted for null, empty or whitespace comments, which is why
            // OnPanelCollapse can read Comment.Length safely.
            if (!string.IsNullOrWhiteSpace(record.Comment))
            {
                builder.OpenComponent<TelerikPanelBar>(3);
                builder.AddAttribute(4, "Class", "comments-panelbar");
                builder.AddAttribute(5, "Data", (IEnumerable<object>)_dummyList);
                builder.AddAttribute(6, "OnExpand", EventCallback.Factory.Create<PanelBarExpandEventArgs>(this, () => OnPanelExpand(record)));
                builder.AddAttribute(7, "OnCollapse", EventCallback.Factory.Create<PanelBarCollapseEventArgs>(this, () => OnPanelCollapse(record)));
                builder.AddAttribute(8, "PanelBarBindings", (RenderFragment)(bindingsBuilder =>
                {
                    bindingsBuilder.OpenComponent<PanelBarBinding>(0);
                    // The header template reads record.CommentHeader at render time, so the text
                    // set by OnPanelExpand and OnPanelCollapse appears on the next render.
                    bindingsBuilder.AddAttribute(1, "HeaderTemplate", (RenderFragment<object>)(_ => headerBuilder => RenderTextDiv(headerBuilder, 0, "panelbar-header-custom", record.CommentHeader)));
                    bindingsBuilder.AddAttribute(2, "ContentTemplate", (RenderFragment<object>)(_ => contentBuilder => RenderTextDiv(contentBuilder, 0, "comments-panelbar-content", record.Comment)));
                    bindingsBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.OpenComponent<TelerikPanelBar>(9);
            builder.AddAttribute(10, "Data", (IEnumerable<object>)_dummyList);
            builder.AddAttribute(11, "Class", "timecard-punch-hours-container custom-panelbar-bg");
            builder.AddAttribute(12, "PanelBarBindings", (RenderFragment)(bindingsBuilder =>
            {
                bindingsBuilder.OpenComponent<PanelBarBinding>(0);
                bindingsBuilder.AddAttribute(1, "HeaderTemplate", (RenderFragment<object>)(_ => headerBuilder => RenderRecordTotalsHeader(headerBuilder, day, record)));
                bindingsBuilder.AddAttribute(2, "ContentTemplate", (RenderFragment<object>)(_ => contentBuilder =>
                    RenderBreakdown(contentBuilder, 0, "time-card-hours-breakdown totalhours-panelbar-content", record.RegularHours, record.Overtime1Hours, record.Overtime2Hours, record.BreakHours)));
                bindingsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseRegion();
        }

        /// <summary>
        /// Record body: the time display and error icon, an optional edit button, then location,
        /// cost code and an optional early-return warning.
        /// </summary>
        private void RenderRecordBody(RenderTreeBuilder builder, TimeCardItemDay day, TimeCardItemRecord record)
        {
            OpenDiv(builder, 0, "event-card-layout");
            OpenDiv(builder, 3);
            OpenDiv(builder, 6, "display-time-edit-time");
            OpenDiv(builder, 9, "day-in-error");
            // Timesheet records show a single hours value. Every other type shows start and stop
            // times, with "?" for a missing end.
            if (record.Type == "Timesheet")
            {
                builder.OpenComponent<TimeCardHoursHorizontal>(12);
                builder.AddAttribute(13, "Value", record.TotalHours);
                builder.CloseComponent();
            }
            else
            {
                OpenDiv(builder, 14);
                builder.AddContent(17, record.StartDateTime.HasValue ? FormatTime(record.StartDateTime.Value.TimeOfDay) : "?");
                builder.AddContent(18, " - ");
                builder.AddContent(19, record.StopDateTime.HasValue ? FormatTime(record.StopDateTime.Value.TimeOfDay) : "?");
                builder.CloseElement();
            }
            if (record.HasProblems)
            {
                RenderIcon(builder, 20, "day-in-error-icon-div", SvgIcon.ExclamationCircle);
            }
            builder.CloseElement();
            // Edit requires an unapproved day, edit permission on the record, an existing time
            // record id (it is used in the route), a type other than TimeOff, and no load error.
            if (!day.HasDailyApproval && record.CanEdit && record.TimeRecordId.HasValue && record.Type != "TimeOff" && !ErroredGettingTimeCards)
            {
                RenderButton(builder, 21, L("Edit Time"),
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OnEditClicked(TimeCardItem.EmployeeId, day.WorkDate, record.TimeRecordId.Value)));
            }
            builder.CloseElement();

            // These elements are opened directly rather than through OpenDiv, so they add CssScope
            // themselves.
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "aria-label", "Location");
            builder.AddAttribute(24, CssScope);
            builder.AddContent(25, record.LocationName);
            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "aria-label", "Cost Code");
            builder.AddAttribute(28, CssScope);
            builder.AddContent(29, record.CostCodeName);
            builder.CloseElement();

            if (record.HasMealBreakLengthProblem)
            {
                RenderTextDiv(builder, 30, "punched-in-early-warning", L("Punched In Early From Meal Break"));
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The delete button is left out for approved days, AutoLunch records, records that cannot
        /// be deleted, and when loading failed. The totals always render.
        /// </summary>
        private void RenderRecordTotalsHeader(RenderTreeBuilder builder, TimeCardItemDay day, TimeCardItemRecord record)
        {
            OpenDiv(builder, 0, "totalhours-panelbar-header panelbar-header-custom");
            if (!day.HasDailyApproval && record.Type != "AutoLunch" && record.CanDelete && !ErroredGettingTimeCards)
            {
                OpenDiv(builder, 3);
                RenderButton(builder, 6, L("Delete"),
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteButtonHandler(record, true)));
                builder.CloseElement();
            }
            RenderTotal(builder, 7, "punch-totals", "punch-hours-minutes", record.TotalHours);
            builder.CloseElement();
        }

        /// <summary>
        /// Shows a localized "Total" caption followed by the hours and minutes values with their h
        /// and m units. The card body and each record header both use it, with different classes.
        /// </summary>
        private void RenderTotal(RenderTreeBuilder builder, int sequence, string containerClass, string valueClass, TimeCardHours hours)
        {
            builder.OpenRegion(sequence);
            OpenDiv(builder, 0, containerClass);
            OpenDiv(builder, 3);
            OpenDiv(builder, 6, "font-12");
            builder.AddContent(9, L("Total"));
            builder.CloseElement();
            builder.CloseElement();
            RenderTextValue(builder, 10, valueClass, hours.HoursValue, "h");
            RenderTextValue(builder, 11, valueClass, hours.MinutesValue, "m");
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Static because it uses only its arguments. The value is passed as object, so AddContent
        /// renders it as text.
        /// </summary>
        private static void RenderTextValue(RenderTreeBuilder builder, int sequence, string valueClass, object value, string unit)
        {
            builder.OpenRegion(sequence);
            OpenDiv(builder, 0, "tc-text-container");
            OpenDiv(builder, 3, valueClass);
            builder.AddContent(6, value);
            builder.CloseElement();
            OpenDiv(builder, 7, "font-20");
            builder.AddContent(10, unit);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Always renders four entries in a fixed order. Each label is a localization key that is
        /// passed through L.
        /// </summary>
        private void RenderBreakdown(RenderTreeBuilder builder, int sequence, string containerClass, TimeCardHours regularHours, TimeCardHours overtime1Hours, TimeCardHours overtime2Hours, TimeCardHours breakHours)
        {
            builder.OpenRegion(sequence);
            OpenDiv(builder, 0, containerClass);
            RenderBreakdownEntry(builder, 3, regularHours, "Reg");
            RenderBreakdownEntry(builder, 4, overtime1Hours, "OT1");
            RenderBreakdownEntry(builder, 5, overtime2Hours, "OT2");
            RenderBreakdownEntry(builder, 6, breakHours, "Unp");
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The hours and minutes are emphasized here, unlike the plain values in the day header.
        /// </summary>
        private void RenderBreakdownEntry(RenderTreeBuilder builder, int sequence, TimeCardHours hours, string label)
        {
            builder.OpenRegion(sequence);
            OpenDiv(builder, 0, "tc-hours-breakdown-div");
            OpenDiv(builder, 3, "tc-hours-breakdown-inner-div");
            RenderHourMinute(builder, 6, hours.HoursValue, "h", true);
            RenderHourMinute(builder, 7, hours.MinutesValue, "m", true);
            builder.CloseElement();
            OpenScopedElement(builder, 8, "label");
            builder.AddContent(10, L(label));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// When emphasize is true, the value is wrapped in a scoped strong element. The two
        /// branches use different sequence numbers so the diff can tell which one was rendered.
        /// </summary>
        private static void RenderHourMinute(RenderTreeBuilder builder, int sequence, object value, string unit, bool emphasize)
        {
            builder.OpenRegion(sequence);
            OpenDiv(builder, 0, "tc-hours-breakdown-hour-minute");
            OpenDiv(builder, 3);
            if (emphasize)
            {
                OpenScopedElement(builder, 6, "strong");
                builder.AddContent(8, value);
                builder.CloseElement();
            }
            else
            {
                builder.AddContent(9, value);
            }
            builder.CloseElement();
            OpenDiv(builder, 10);
            builder.AddContent(13, unit);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Shared by the card header and the day headers. The label text is localized.
        /// </summary>
        private void RenderApprovedLabel(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            OpenDiv(builder, 0, "time-card-sub-header-approved");
            OpenScopedElement(builder, 3, "strong");
            builder.AddContent(5, L("Approved"));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Draws a medium Telerik SVG icon inside a classed div. A text span is added only when
        /// text is not null.
        /// </summary>
        private static void RenderIcon(RenderTreeBuilder builder, int sequence, string cssClass, ISvgIcon icon, string text = null)
        {
            builder.OpenRegion(sequence);
            OpenDiv(builder, 0, cssClass);
            builder.OpenComponent<TelerikSvgIcon>(3);
            builder.AddAttribute(4, "Icon", icon);
            builder.AddAttribute(5, "Size", "md");
            builder.CloseComponent();
            if (text != null)
            {
                OpenScopedElement(builder, 6, "span");
                builder.AddContent(8, text);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Every action button shares this primary solid style. The text is rendered as child
        /// content of the button.
        /// </summary>
        private static void RenderButton(RenderTreeBuilder builder, int sequence, string text, EventCallback<MouseEventArgs> onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikButton>(0);
            builder.AddAttribute(1, "ThemeColor", "primary");
            builder.AddAttribute(2, "FillMode", "solid");
            builder.AddAttribute(3, "OnClick", onClick);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps one string in a classed div. The comment panel templates use it with sequence 0
        /// because each template has its own builder.
        /// </summary>
        private static void RenderTextDiv(RenderTreeBuilder builder, int sequence, string cssClass, string text)
        {
            builder.OpenRegion(sequence);
            OpenDiv(builder, 0, cssClass);
            builder.AddContent(3, text);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Opens a div but does not close it, so callers must call CloseElement. It reserves three
        /// sequence numbers: the element, an optional class, and the scope attribute. Callers
        /// therefore advance by 3 after each call.
        /// </summary>
        private static void OpenDiv(RenderTreeBuilder builder, int sequence, string cssClass = null)
        {
            builder.OpenElement(sequence, "div");
            if (cssClass != null)
            {
                builder.AddAttribute(sequence + 1, "class", cssClass);
            }
            builder.AddAttribute(sequence + 2, CssScope);
        }

        /// <summary>
        /// Like OpenDiv, but for any element name and without a class, so it uses two sequence
        /// numbers. The caller must close the element.
        /// </summary>
        private static void OpenScopedElement(RenderTreeBuilder builder, int sequence, string elementName)
        {
            builder.OpenElement(sequence, elementName);
            builder.AddAttribute(sequence + 1, CssScope);
        }
    }

}
