/*
 * Extension methods that wrap a string in a spannable and then add bold, colour or clickable spans
 * over a range. Each method returns the same spannable, so calls can be chained, e.g.
 * "text".FromString().BoldSpan(r).ColorSpan(r, c).
 */
using System.Windows.Input;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Fabric.ViewModels;

namespace Mobile.AndroidOS.Utils
{
	public static class SpannableExtensions
	{
        /// <summary>
        /// Runs an ICommand on tap and removes the default link underline.
        /// </summary>
        internal class CommandingClickableSpan: ClickableSpan
        {   
            public ICommand Command { get; set; }

            public override void UpdateDrawState(TextPaint ds)
            {
                base.UpdateDrawState(ds);
                ds.UnderlineText = false;
                
            }
            
            public override void OnClick(View widget)
            {
                // Command is called without a null check and executes only when CanExecute(null)
                // allows it; a null parameter is passed in both calls.
                if (Command.CanExecute(null))
                {
                    Command.Execute(null);
                }
            }

        }

        public static ISpannable FromString(this string str)
        {
            return new SpannableString(str);
        }

        public static ISpannable BoldSpan(this ISpannable spannable, Range range)
        {
            // ExclusiveExclusive keeps text that is later inserted at either edge of the range
            // outside the span.
            spannable.SetSpan(new StyleSpan(TypefaceStyle.Bold), range.Start, range.End,
                SpanTypes.ExclusiveExclusive);

            return spannable;
        }

        public static ISpannable ColorSpan(this ISpannable spannable, Range range, Color color)
        {
            spannable.SetSpan(new ForegroundColorSpan(color), range.Start, range.End, SpanTypes.ExclusiveExclusive);

            return spannable;
        }

        public static ISpannable ClickSpan(this ISpannable spannable, Range range, ICommand command)
        {
            // Android delivers taps to a ClickableSpan only when the TextView uses a link movement
            // method.
            ClickableSpan clickableSpan = new CommandingClickableSpan() { Command = command };

            spannable.SetSpan(clickableSpan, range.Start, range.End, SpanTypes.ExclusiveExclusive);

            return spannable;
        }


    }
}
