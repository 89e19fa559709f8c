/*
 * A text view that measures itself as a square and scales its font so that one line of text fits
 * the space inside its padding. Text changes and size changes both call AdjustTextSize. It
 * measures SizingString when that is set, and the current text otherwise. A binary search over
 * pixel sizes tests each candidate with a separate TextPaint, and the best size is reduced to 85
 * percent and applied in pixels.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Mobile.AndroidOS
{
    // See https://stackoverflow.com/questions/2617266/how-to-adjust-text-font-size-to-fit-textview
    [Register("mobile.androidos.SizingTextView")]
    public class SizingTextView : TextView
    {
        /// <summary>
        /// This paint is set to each trial size during the search. The view's own text size changes
        /// only through SetTextSize.
        /// </summary>
        TextPaint _paint;

        /// <summary>
        /// When non-empty, this text is measured for sizing instead of the displayed text, so the
        /// chosen size does not depend on what is shown.
        /// </summary>
        public string SizingString { get; set; }

        #region Constructors
        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java instance, and that instance
        /// still needs its trial paint.
        /// </summary>
        public SizingTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        public SizingTextView(Context context) : base(context)
        {
            Initialize();
        }

        public SizingTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public SizingTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        void Initialize()
        {
            _paint = new TextPaint(Paint);
        }
        #endregion

        #region Event Overrides
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // From https://stackoverflow.com/questions/2617266/how-to-adjust-text-font-size-to-fit-textview

            var width = MeasureSpec.GetSize(widthMeasureSpec);
            var height = MeasureSpec.GetSize(heightMeasureSpec);

            // Both arguments use the smaller dimension's spec, so the view measures square: 300
            // wide by 200 high measures against 200 on both axes.
            if (height < width)
            {
                // A landscape rectangle.
                base.OnMeasure (heightMeasureSpec, heightMeasureSpec);
            }
            else
            {
                // It's a square, or a portrait rectangle.
                base.OnMeasure (widthMeasureSpec, widthMeasureSpec);
            }
        }

        protected override void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            base.OnTextChanged(text, start, lengthBefore, lengthAfter);

            AdjustTextSize();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // Refitting runs only when a dimension actually changed.
            if (w != oldw || h != oldh)
                AdjustTextSize();
        }
        #endregion

        #region Public Methods
        public void AdjustTextSize()
        {
            if (string.IsNullOrEmpty(SizingString))
                AdjustTextSize(Text);
            else
                AdjustTextSize(SizingString);
        }
        #endregion

        #region Private Methods
        void AdjustTextSize(string text)
        {
            var rect = new RectF();

            // Calculate available space for drawing
            var paddingTop = PaddingTop;
            var paddingBottom = PaddingBottom;

            // Compound padding covers the padding plus any compound drawables, so this is the area
            // the line of text itself can occupy.
            var available_height = MeasuredHeight - CompoundPaddingBottom - CompoundPaddingTop;
            var available_width = MeasuredWidth - CompoundPaddingLeft - CompoundPaddingRight;

            rect.Right = available_width;
            rect.Bottom = available_height;

            // If no avaialble space for drawing then do nothing
            if ((available_height == 0) || (available_width == 0))
                return;

            // The fitted size is scaled to 85 percent and truncated: a best fit of 40 gives 34
            // pixels.
            var textSize = (int)(FindSingleLineFontSize(rect) * 0.85f);

            SetTextSize (ComplexUnitType.Px, textSize);
        }

        int /* optimal size */ FindSingleLineFontSize(RectF rect)
        {
            // Candidates run from 10 to 499 pixels, because the search treats its end bound as
            // exclusive.
            return BinarySearch(10, 500, rect);
        }

        /// <summary>
        /// Each test halves the range. A size that fits moves the lower bound above it, and one
        /// that does not moves the upper bound below it. lastBest is updated in both branches and
        /// returned once the bounds cross. Because it starts at start, an empty range such as start
        /// 10 and end 10 returns 10.
        /// </summary>
        int BinarySearch(int start, int end, RectF compareTo)
        {
            var lastBest = start;
            var lo = start;
            var hi = end - 1;
            var mid = 0;
            while (lo <= hi)
            {
                // Shifting right by one halves the sum: lo 10 and hi 499 give mid 254.
                mid = (lo + hi) >> 1;
                if (FitSingleLine(mid, compareTo))
                {
                    lastBest = lo;
                    lo = mid + 1;
                }
                else
                {
                    hi = mid - 1;
                    lastBest = hi;

                }
            }
            return lastBest;
        }

        /**
         * use the specified suggestedSize of font and check if it fit the specified availableSpace
         * @param suggestedSize size of font
         * @param availableSpace available space to draw the text
         * @return true if it fits available space with selected font size else false
         */
        bool FitSingleLine(int suggestedSize, RectF availableSpace)
        {
            _paint.TextSize = suggestedSize;

            // Or use the sizing string
            var text = string.IsNullOrEmpty(SizingString) ? Text : SizingString;

            // The text's width at the trial size and the font's line spacing form a box anchored
            // at the area's top left corner. The size fits only if that box lies inside the area.
            var rect = new RectF(availableSpace.Left, availableSpace.Top, _paint.MeasureText(text), _paint.FontSpacing);

            return availableSpace.Contains(rect);
        }
        #endregion
    }
}
