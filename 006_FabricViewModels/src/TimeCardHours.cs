/*
 * Splits a nullable number of hours into localized hour and minute strings for display, using "-"
 * placeholders when there is no value.
 */
using Fabric.Services;

namespace Fabric.ViewModels;

public struct TimeCardHours
{
    public string HoursValue { get; }
    public string HoursLabel { get; }
    public string MinutesValue { get; }
    public string MinutesLabel { get; }
    public double? TotalTime { get; }
    private readonly float _epsilon = 0.0001f;
    /// <summary>
    /// A missing value counts as zero, as does any total within ±0.0001 hours.
    /// </summary>
    public bool IsZeroTotalTime => !TotalTime.HasValue || (TotalTime >= -_epsilon && TotalTime <= _epsilon);

    public TimeCardHours(double? hours, ILocalizationService localizationService)
    {
        TotalTime = hours;
        if (hours != null)
        {
            var truncatedValue = Math.Truncate(hours.Value);
            // Minutes are rounded from the fractional part, so the result can reach 60. For 1.9999
            // hours, 0.9999 × 60 = 59.994 rounds to 60, the integer division then adds 1 hour and
            // the modulo leaves 0, giving 2 h 0 m.
            var minutes = (int)Math.Round((decimal)((hours - truncatedValue) * 60.0));
            truncatedValue += minutes / 60;
            minutes %= 60;

            HoursValue = ((int)(truncatedValue)).ToString();
            MinutesValue = minutes.ToString();
        }
        else
        {
            HoursValue = localizationService.Localize("-");
            MinutesValue = localizationService.Localize("-");
        }
        HoursLabel = localizationService.Localize("h");
        MinutesLabel = localizationService.Localize("m");
    }
}
