// Stands in for java.util.Date (milliseconds since the Unix epoch, UTC) and java.time.LocalDate.
using System;

namespace Java.Util
{
	public class Date : Java.Lang.Object
	{
		public Date () : this (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ()) { }
		public Date (long milliseconds) { Time = milliseconds; }
		public long Time { get; set; }
		/// <summary>
		/// ISO 8601 in UTC here; Java's Date.toString uses local time and weekday and month names.
		/// </summary>
		public override string ToString () => DateTimeOffset.FromUnixTimeMilliseconds (Time).ToString ("O");
	}
}

namespace Java.Time
{
	public sealed class LocalDate : Java.Lang.Object
	{
		readonly DateTime date;
		LocalDate (DateTime date) { this.date = date.Date; }

		/// <summary>Parses an ISO date (yyyy-MM-dd).</summary>
		public static LocalDate Parse (string text)
			=> new LocalDate (DateTime.ParseExact (text, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));

		public int Year => date.Year;
		public int MonthValue => date.Month;
		public int DayOfMonth => date.Day;
		public override string ToString () => date.ToString ("yyyy-MM-dd");
	}
}
