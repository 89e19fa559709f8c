/*
 * Binding converter that turns a string into spannable text, applying the given character style to
 * its tail when the pattern matches and extra text remains. Null or blank input becomes an empty
 * builder and counts as success, while any exception is logged and gives an empty builder with
 * failure.
 */
using System;
using System.Text.RegularExpressions;
using Android.Text;
using Android.Text.Style;
using Fabric.Base;
using ReactiveUI;
using Splat;

namespace Mobile.AndroidOS.ValueConverters
{
    public class RegexSuffixSpanConverter : IBindingTypeConverter, IEnableLogger
    {
        private Regex _regex;
        private CharacterStyle _span;

        public RegexSuffixSpanConverter(string regex, CharacterStyle span)
        {
            // The pattern is compiled once here and reused on every conversion.
            _regex = new Regex(regex, RegexOptions.Compiled);
            _span = span;
        }

        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            if (fromType == typeof(string) && toType == typeof(SpannableString))
                return 100;

            return 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            try
            {
                string input = (string)from;
                if (string.IsNullOrWhiteSpace(input))
                {
                    result = new SpannableStringBuilder();
                    return true;
                }

                // match the regex
                Match match = _regex.Match(input);

                // if there was a match, and some additional letters
                if (match.Success && input.Length > match.Length)
                {
                    // set the textview using the untouched string from the match
                    result = SetTextViewFormatted(match.Length, input, _span);
                    return true;
                }

                // it didn't match, set as regular text
                result = new SpannableStringBuilder(input);
                return true;
            }
            catch (Exception e)
            {
                Fabric.Base.LogHost.Default.Error(e, e.Message);
                result = new SpannableStringBuilder();
                return false;
            }
        }

        /// <summary>
        /// Styles the last suffixLength + 1 characters, e.g. a 10-character string with a
        /// 3-character match gives 6 plain characters followed by 4 styled ones.
        /// </summary>
        private static SpannableStringBuilder SetTextViewFormatted(int suffixLength, string s, CharacterStyle span)
        {
            if (s == null)
            {
                return new SpannableStringBuilder();
            }

            // we need length of the string so add one
            suffixLength++;

            SpannableStringBuilder builder = new SpannableStringBuilder();

            // append string one 
            builder.Append(s.Substring(0, s.Length - suffixLength));
            SpannableString suffix =
                new SpannableString(s.Substring(s.Length - suffixLength, suffixLength));
            // A flags value of 0 is passed where the other files use ExclusiveExclusive.
            suffix.SetSpan(span, 0, suffixLength, 0); // make span.

            builder.Append(suffix);
            return builder;
        }
    }
}
