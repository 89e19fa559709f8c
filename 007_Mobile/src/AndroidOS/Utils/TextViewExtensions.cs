/*
 * Makes the part of a TextView's text that matches token tappable, running command and colouring
 * it a fixed blue. When the found range is empty, the whole text becomes the link in black.
 */
using System;
using System.Windows.Input;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Widget;

using Range = Fabric.ViewModels.Range;

namespace Mobile.AndroidOS.Utils
{
    public static class TextViewExtensions
    {
        public static void BindClickableSpan(this TextView textView, string s, string token, ICommand command)
        {
            var color = new Color(36, 91, 136);
            var range = Range.OfSubstring(s, token, StringComparison.CurrentCulture);
            if (range.IsEmpty)
            {
                range = new Range(0, s.Length);
                color = Color.Black;
            }

            var spannable = s.FromString().ClickSpan(range, command);
            spannable.ColorSpan(range, color);
            textView.SetText(spannable, TextView.BufferType.Spannable);	
            // LinkMovementMethod routes taps to clickable spans; without it the span would not
            // respond.
            textView.MovementMethod = new LinkMovementMethod();
        }
    }
}
