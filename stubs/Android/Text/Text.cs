// Stands in for Android.Text: styled text as plain strings plus span records, the HTML subset the app uses, and text paint.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Graphics;
using Java.Lang;

namespace Android.Text
{
	[Flags]
	public enum SpanTypes { InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveExclusive = 33, ExclusiveInclusive = 34 }

	public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }

	public interface ISpanned : ICharSequence
	{
		Java.Lang.Object [] GetSpans (int start, int end);
		int GetSpanStart (Java.Lang.Object what);
		int GetSpanEnd (Java.Lang.Object what);
	}

	public interface ISpannable : ISpanned
	{
		void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags);
	}

	public abstract class SpannableBase : Java.Lang.Object, ISpannable
	{
		protected System.Text.StringBuilder text;
		protected readonly List<(Java.Lang.Object what, int start, int end)> spans = new List<(Java.Lang.Object, int, int)> ();

		protected SpannableBase (string source) { text = new System.Text.StringBuilder (source ?? ""); }
		protected SpannableBase (ICharSequence source) : this (source?.ToString ()) { CopySpans (source, 0); }

		protected void CopySpans (ICharSequence source, int offset)
		{
			if (source is SpannableBase s)
				spans.AddRange (s.spans.Select (x => (x.what, x.start + offset, x.end + offset)));
		}

		public int Length () => text.Length;
		public char CharAt (int index) => text [index];
		public override string ToString () => text.ToString ();

		/// <summary>
		/// Flags are ignored, so no span grows over appended text as Android's inclusive-end spans
		/// do; a bad range throws IndexOutOfRangeException, not Java's IndexOutOfBoundsException.
		/// </summary>
		public void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			if (start < 0 || end > text.Length || start > end)
				throw new IndexOutOfRangeException ($"setSpan ({start} ... {end}) ends beyond length {text.Length}");
			spans.RemoveAll (s => s.what == what);
			spans.Add ((what, start, end));
		}

		/// <summary>
		/// Takes no span class: returns spans of every kind, where Android's getSpans returns only
		/// the class asked for.
		/// </summary>
		public Java.Lang.Object [] GetSpans (int start, int end) => spans.Where (s => s.start < end && s.end > start || s.start == start).Select (s => s.what).ToArray ();
		public int GetSpanStart (Java.Lang.Object what) => spans.Where (s => s.what == what).Select (s => s.start).DefaultIfEmpty (-1).First ();
		public int GetSpanEnd (Java.Lang.Object what) => spans.Where (s => s.what == what).Select (s => s.end).DefaultIfEmpty (-1).First ();
	}

	public class SpannableString : SpannableBase
	{
		public SpannableString (string source) : base (source) { }
		public SpannableString (ICharSequence source) : base (source) { }
	}

	public class SpannableStringBuilder : SpannableBase
	{
		public SpannableStringBuilder () : base ("") { }
		public SpannableStringBuilder (string text) : base (text) { }
		public SpannableStringBuilder (ICharSequence text) : base (text) { }

		public SpannableStringBuilder Append (string value) { text.Append (value); return this; }

		public SpannableStringBuilder Append (ICharSequence value)
		{
			int at = text.Length;
			text.Append (value?.ToString ());
			CopySpans (value, at);
			return this;
		}
	}

	public static class TextUtils
	{
		public static ICharSequence ConcatFormatted (params ICharSequence [] text)
		{
			var b = new SpannableStringBuilder ();
			foreach (var t in text)
				b.Append (t);
			return b;
		}

		public static bool IsEmpty (string s) => string.IsNullOrEmpty (s);
	}

	public static class Html
	{
		/// <summary>Reads the HTML the app writes: &lt;font color&gt;, &lt;b&gt;, &lt;br&gt; and entities; other tags are dropped.</summary>
		public static ISpanned FromHtml (string source, FromHtmlOptions flags)
		{
			var b = new SpannableStringBuilder ();
			var open = new Stack<(string tag, int start, string color)> ();
			foreach (Match m in Regex.Matches (source ?? "", @"<(/?)(\w+)([^>]*)>|([^<]+)")) {
				if (m.Groups [4].Success) {
					b.Append (System.Net.WebUtility.HtmlDecode (m.Groups [4].Value));
					continue;
				}
				var tag = m.Groups [2].Value.ToLowerInvariant ();
				if (tag == "br")
					b.Append ("\n");
				else if (m.Groups [1].Value == "")
					open.Push ((tag, b.Length (), Regex.Match (m.Groups [3].Value, @"color\s*=\s*['""]?#([0-9a-fA-F]{6})").Groups [1].Value));
				else if (open.Count > 0) {
					var o = open.Pop ();
					if (o.tag == "font" && o.color != "")
						b.SetSpan (new Style.ForegroundColorSpan (new Color (Convert.ToInt32 ("ff" + o.color, 16))), o.start, b.Length (), SpanTypes.ExclusiveExclusive);
					else if (o.tag == "b" || o.tag == "strong")
						b.SetSpan (new Style.StyleSpan (TypefaceStyle.Bold), o.start, b.Length (), SpanTypes.ExclusiveExclusive);
				}
			}
			return b;
		}
	}

	public class TextPaint : Paint
	{
		public TextPaint (PaintFlags flags) : base (flags) { }
		/// <summary>
		/// Copies only flags, color, text size and underline; Android's TextPaint(Paint) copies
		/// every paint setting.
		/// </summary>
		public TextPaint (Paint p) : base (p.Flags) { Color = p.Color; TextSize = p.TextSize; UnderlineText = p.UnderlineText; }
	}
}

namespace Android.Text.Style
{
	public abstract class CharacterStyle : Java.Lang.Object
	{
		public virtual void UpdateDrawState (TextPaint tp) { }
	}

	public abstract class ClickableSpan : CharacterStyle
	{
		public abstract void OnClick (Android.Views.View widget);
		/// <summary>
		/// Sets only the underline; Android's ClickableSpan also sets the color to the paint's link
		/// color.
		/// </summary>
		public override void UpdateDrawState (TextPaint ds) => ds.UnderlineText = true;
	}

	public class ForegroundColorSpan : CharacterStyle
	{
		public ForegroundColorSpan (Color color) { ForegroundColor = color; }
		public Color ForegroundColor { get; }
		public override void UpdateDrawState (TextPaint tp) => tp.Color = ForegroundColor;
	}

	public class RelativeSizeSpan : CharacterStyle
	{
		public RelativeSizeSpan (float proportion) { SizeChange = proportion; }
		public float SizeChange { get; }
		public override void UpdateDrawState (TextPaint tp) => tp.TextSize *= SizeChange;
	}

	/// <summary>
	/// Leaves UpdateDrawState empty, so drawing is unchanged; Android's StyleSpan applies bold or
	/// italic to the paint.
	/// </summary>
	public class StyleSpan : CharacterStyle
	{
		public StyleSpan (TypefaceStyle style) { Style = style; }
		public TypefaceStyle Style { get; }
	}
}

namespace Android.Text.Method
{
	public interface IMovementMethod : Android.Runtime.IJavaObject { }

	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public LinkMovementMethod () { }
		public static IMovementMethod Instance { get; } = new LinkMovementMethod ();
	}
}

namespace Android.Text.Format
{
	public static class DateFormat
	{
		/// <summary>The device's 24-hour clock setting.</summary>
		public static bool Use24Hour { get; set; }
		/// <summary>
		/// Ignores the context and returns Use24Hour, false until set; Android reads the device's
		/// own setting.
		/// </summary>
		public static bool Is24HourFormat (Android.Content.Context context) => Use24Hour;
	}
}
