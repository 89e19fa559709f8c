/*
 * Binding converter that renders a time string with a trailing am or pm marker at half size,
 * matching the marker case-insensitively. Any other string becomes plain spannable text. Null
 * input yields an empty string and failure, and exceptions are logged and give an empty builder
 * with failure.
 */
using System;
using System.Linq;
using Android.Text;
using Android.Text.Style;
using Fabric.Base;
using ReactiveUI;
using Splat;

namespace Mobile.AndroidOS.ValueConverters
{
	public class TimeStringToSpannableString : IBindingTypeConverter, IEnableLogger
	{

	public int GetAffinityForObjects(Type fromType, Type toType)
	{
		if (fromType == typeof(string) && toType == typeof(SpannableString))
			return 100;

		return 0;
	}

		/// <summary>
		/// Markers are lower case because the last two characters are lowered before the lookup.
		/// </summary>
		static readonly string[] AMPM = { "am", "pm" };

	public bool TryConvert(object from, Type toType, object conversionHint, out object result)
	{
		try
		{
		    string input = (string) from;
		    if (input == null)
		    {
		        result = string.Empty;
		        return false;
		    }

		    // TakeLast returns fewer characters for short input, e.g. "5" gives "5", which is not
		    // in the list, so short strings fall through to plain text.
		    string strModifier = (new string(input.TakeLast(2).ToArray())).ToLower();

			if (AMPM.Contains(strModifier))
			{
				// For example, "9:45 PM" becomes "9:45 " at normal size followed by "PM" at half
				// size.
				result = SetTextViewFormatted(2, input);
			}
			else
			{
				result = new SpannableStringBuilder(input);
			}
			return true;
		}
		catch (Exception e)
		{
            Fabric.Base.LogHost.Default.Error(e, e.Message);
            result = new SpannableStringBuilder();
			return false;
		}
	}

	private static SpannableStringBuilder SetTextViewFormatted(int suffixLength, string s) 
	{
        if (s == null)
        {
            return new SpannableStringBuilder();
        }

        SpannableStringBuilder builder = new SpannableStringBuilder();

		// append string one 
		builder.Append(s.Substring(0, s.Length - suffixLength));
		SpannableString suffix =
			new SpannableString(s.Substring(s.Length - suffixLength, suffixLength));
		suffix.SetSpan(new RelativeSizeSpan(.5f), 0, suffixLength, 0); // shrink the suffix to half size

		builder.Append(suffix);
		return builder;
	}
	}
}
