/*
 * Format strings for time-off balances and dates. With "0.###", 8 prints as "8" and 2.5 as "2.5",
 * with at most three decimals.
 */
using Fabric.Model.DataObjects;
using Fabric.Model.DataObjects.TimeOff;

namespace Fabric.ViewModels.Utils;

public class TimeOffConstants 
{
    public const string AvailableBalanceFormat = "0.###";
    public const string RequestDateFormat = "ddd M/d";
    public const string DetailsDateFormat = "ddd\nMMM d, yyyy";
    public const string DateDividerNoYearFormat = "MMM d";
    public const string DateDividerWithYearFormat = "MMM d, yyyy";
}
