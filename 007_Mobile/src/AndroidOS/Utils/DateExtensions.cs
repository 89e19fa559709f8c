/*
 * Converts a Java Date, counted in milliseconds since 1970-01-01 UTC, into a local .NET DateTime.
 */
using System;
using Java.Util;

namespace Mobile.AndroidOS.Utils
{
	public static class DateExtensions
	{
		public static DateTime ToDateTime(this Date date)
		{
			DateTime starTime = new DateTime(1970, 1, 1);
			starTime = starTime.AddMilliseconds(date.Time);
			// The built DateTime has an unspecified kind, which ToLocalTime treats as UTC.
			return starTime.ToLocalTime();
		}
	}
}
