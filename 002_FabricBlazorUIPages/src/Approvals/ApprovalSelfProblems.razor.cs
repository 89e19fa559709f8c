/*
 * Renders a card that lists time-record problems grouped by problem type, with one header per
 * group (icon, theme color, localized name) followed by one body row per message. Each time
 * parameters are set, ConvertProblems groups Problems by Type and maps each group to a private
 * view model, which BuildRenderTree then walks. Messages within a group are ordered by record
 * time, and time-card messages are prefixed with the date and time in the user's culture. Each
 * record yields a single message, chosen by a fixed priority among its problem flags.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.Approvals;

public class ApprovalSelfProblems : ComponentBase
{
    [Inject] private ILocalizationService LocalizationService { get; set; } = default!;

    [Parameter] public required IList<TimeRecordProblem> Problems { get; set; }

    /// <summary>
    /// Starts empty, so a render that happens before any conversion shows no groups.
    /// </summary>
    private IEnumerable<ApprovalsProblemsList> _formattedListOfProblems = Array.Empty<ApprovalsProblemsList>();

    private class ApprovalsProblemsList
    {
        public string? HeaderIconColor { get; set; }
        public ISvgIcon? HeaderIcon { get; set; }
        public string? HeaderName { get; set; }
        public TimeRecordProblemType? RecordType { get; set; }
        public IEnumerable<string>? FormattedMessage { get; set; }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "self-problems-container");
        // When Problems is empty, only the empty container div is rendered and the card is
        // skipped.
        if (Problems.Any())
        {
            builder.OpenComponent<TelerikCard>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                // Sequence numbers are fixed per source position, as Blazor's diffing expects, so
                // they repeat on every loop iteration.
                foreach (var item in _formattedListOfProblems)
                {
                    cardBuilder.OpenComponent<CardHeader>(4);
                    cardBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(headerBuilder =>
                    {
                        headerBuilder.OpenComponent<CardSubTitle>(6);
                        headerBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(subTitleBuilder =>
                        {
                            subTitleBuilder.OpenComponent<TelerikSvgIcon>(8);
                            subTitleBuilder.AddComponentParameter(9, "Icon", item.HeaderIcon);
                            subTitleBuilder.AddComponentParameter(10, "Size", "lg");
                            subTitleBuilder.AddComponentParameter(11, "ThemeColor", item.HeaderIconColor);
                            subTitleBuilder.CloseComponent();
                            subTitleBuilder.AddMarkupContent(12, " ");
                            subTitleBuilder.OpenElement(13, "b");
                            subTitleBuilder.AddContent(14, item.HeaderName);
                            subTitleBuilder.CloseElement();
                        }));
                        headerBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();

                    // ConvertProblems assigns FormattedMessage on every item, which is what makes
                    // the null-forgiving operator hold; each message gets its own CardBody.
                    foreach (var errorMessages in item.FormattedMessage!)
                    {
                        cardBuilder.OpenComponent<CardBody>(15);
                        cardBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(bodyBuilder =>
                        {
                            bodyBuilder.OpenComponent<CardSubTitle>(17);
                            bodyBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(messageBuilder =>
                            {
                                messageBuilder.AddContent(19, errorMessages);
                            }));
                            bodyBuilder.CloseComponent();
                        }));
                        cardBuilder.CloseComponent();
                    }
                }
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        ConvertProblems();
    }

    /// <summary>
    /// The Select is deferred, so header, color and message formatting, including the localization
    /// calls, run again each time BuildRenderTree enumerates the result. Calling this method does
    /// not by itself trigger a re-render.
    /// </summary>
    public void ConvertProblems()
    {
        _formattedListOfProblems = Problems
            .GroupBy(x => x.Type)
            .ToList()
            .Select(x => new ApprovalsProblemsList
            {
                HeaderName = FormatHeader(x.Key),
                HeaderIconColor = GetHeaderIconColor(x.Key),
                HeaderIcon = SvgIcon.ExclamationCircle,
                RecordType = x.Key,
                FormattedMessage = GetFormattedListOfProblems(x.ToList(), x.Key)
            });
    }

    private IEnumerable<string> GetFormattedListOfProblems(IList<TimeRecordProblem> allProblems,
        TimeRecordProblemType problemType)
    {
        // Filters by problemType again, so a mixed list still yields only records of that type.
        // Records are ordered earliest first. For time cards, "ddd MMM d" gives the abbreviated
        // day name, month name and day number, and "t" gives the culture's short time, followed by
        // " - " and the message.
        return allProblems.Where(x => x.Type == problemType)
            .OrderBy(d => d.TimeRecordTime)
            .ToList()
            .Select(approvalProblem => problemType == TimeRecordProblemType.TimeCard
                ? $"{FormatDateTime(approvalProblem.TimeRecordTime, "ddd MMM d")} {FormatDateTime(approvalProblem.TimeRecordTime, "t")} - {FormatErrorMessage(approvalProblem)}"
                : FormatErrorMessage(approvalProblem));
    }

    private string FormatDateTime(DateTime timeRecord, string timeFormat)
    {
        // The culture is looked up on every call, which means twice for each time-card message.
        var cultureInfo = LocalizationService.GetCultureForUser();
        return timeRecord.ToString(timeFormat, cultureInfo);
    }

    private string FormatErrorMessage(TimeRecordProblem? item)
    {
        // A null item, or null or empty flags, yields an empty string, and that empty string still
        // renders as a blank body row.
        if (item?.Problems is null || item.Problems.Any() is false)
            return string.Empty;

        // The first match in this order wins. For example, a record flagged with both
        // MissingCostCode and MissingLocation shows "Missing Cost Code". Flags not checked here
        // fall through to the generic punch message at the end.
        if (item.Problems.Contains(TimeRecordProblems.PunchError))
            return LocalizationService.Localize("Problem with Punch");

        if (item.Problems.Contains(TimeRecordProblems.MissingInPunch))
            return LocalizationService.Localize("Missing In Punch");

        if (item.Problems.Contains(TimeRecordProblems.MissingCostCode))
            return LocalizationService.Localize("Missing Cost Code");

        if (item.Problems.Contains(TimeRecordProblems.MissingLocation))
            return LocalizationService.Localize("Missing Location");

        if (item.Problems.Contains(TimeRecordProblems.MissingOutPunch))
            return LocalizationService.Localize("Missing Out Punch");

        if (item.Problems.Contains(TimeRecordProblems.OverlappingTime))
            return LocalizationService.Localize("Overlapping Time");

        if (item.Problems.Contains(TimeRecordProblems.MissedMealBreak))
            return LocalizationService.Localize("Missed Meal Break");

        if (item.Problems.Contains(TimeRecordProblems.EarlyPunchInFromMealBreak))
            return LocalizationService.Localize("Punched in early from meal break");

        return LocalizationService.Localize("Problem with Punch");
    }

    /// <summary>
    /// Types other than TimeCard and MealBreak get the localized "Unknown" header.
    /// </summary>
    private string FormatHeader(TimeRecordProblemType problemType) =>
        problemType switch
        {
            TimeRecordProblemType.TimeCard => LocalizationService.Localize("Time Card Problems"),
            TimeRecordProblemType.MealBreak => LocalizationService.Localize("Meal Break Problems"),
            _ => LocalizationService.Localize("Unknown")
        };

    /// <summary>
    /// These strings are passed as the ThemeColor of the header icon, and any other type gets
    /// "dark".
    /// </summary>
    private string GetHeaderIconColor(TimeRecordProblemType problemType) =>
        problemType switch
        {
            TimeRecordProblemType.TimeCard => "error",
            TimeRecordProblemType.MealBreak => "warning",
            _ => "dark"
        };
}
