using System;
using System.Globalization;

namespace Fabric.Base;

public static class DateTimeExtensions
{
    /// <summary>Midnight of the latest <paramref name="startDayOfWeek"/> on or before this date.</summary>
    public static DateTime StartOfWeek(this DateTime date, DayOfWeek startDayOfWeek)
    {
        var diff = (7 + (date.DayOfWeek - startDayOfWeek)) % 7;
        return date.Date.AddDays(-diff);
    }

    /// <summary>The last tick of this date.</summary>
    public static DateTime ToEndOfDay(this DateTime date)
    {
        return date.Date.AddDays(1).AddTicks(-1);
    }

    /// <summary>The same time with seconds and fractions dropped.</summary>
    public static DateTime ToZeroSeconds(this DateTime date)
    {
        return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0, date.Kind);
    }

    /// <summary>The form a {x:datetime} route segment reads back.</summary>
    public static string ToPathParameter(this DateTime date)
    {
        return date.ToString("s", CultureInfo.InvariantCulture);
    }
}
