/*
 * Writes a time-card duration into a TextView as hours value, hours label, a space, minutes value
 * and minutes label, with both labels drawn at three quarters of the normal text size. For
 * example, values "8" and "30" with labels "h" and "m" display as "8h 30m" with the smaller h and
 * m.
 */
using System.Linq;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Fabric.ViewModels;

namespace Mobile.AndroidOS.Views
{
    [Register("mobile.androidos.views.TextViewTimeCardHours")]
    public static class TextViewTimeCardHours
    {
        public static void SetHours(this TextView textView, TimeCardHours hours)
        {
            SpannableString hoursValueSpannableString = new SpannableString(hours.HoursValue);
            SpannableString minutesValueSpannableString = new SpannableString(hours.MinutesValue);
            SpannableString separatorSpannableString = new SpannableString(" ");
            SpannableString hoursLabelSpannableString = new SpannableString(hours.HoursLabel);
            SpannableString minutesLabelSpannableString = new SpannableString(hours.MinutesLabel);

            // Each span covers its label from 0 to Length, and ExclusiveExclusive keeps text
            // inserted at either edge outside it. ConcatFormatted carries these spans into the
            // joined text.
            new SpannableString[] { hoursLabelSpannableString, minutesLabelSpannableString }
                .ToList().ForEach(ss => ss.SetSpan(new RelativeSizeSpan(0.75f), 0, ss.Length(), SpanTypes.ExclusiveExclusive));

            textView.TextFormatted = TextUtils.ConcatFormatted(
                hoursValueSpannableString,
                hoursLabelSpannableString,
                separatorSpannableString,
                minutesValueSpannableString,
                minutesLabelSpannableString
            );
        }
    }
}
