/*
 * Localizes strings with format arguments, formats dates and times for display, and returns the
 * user's culture.
 */
using System;

namespace Fabric.Services
{
	public interface ILocalizationService
	{
		string Localize(string s, params object[] args);
		string DurationSinceTime(DateTime dateTime);
		string PreciseTimeWithDate(DateTime dateTime);
		string FriendlyDate(DateTime date);
		System.Globalization.CultureInfo GetCultureForUser();
	}
}
