/*
 * Caps a LinearLayout's measured size at an optional maximum width and height, both read from
 * layout attributes. The two constructors that take an attribute set load the caps through
 * SetAttributes. The context-only constructor leaves both caps at 0, which disables them.
 * OnMeasure then shrinks each incoming measure spec to its cap, keeping the spec's mode, before
 * the base layout measures its children.
 */
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Mobile.AndroidOS
{
    [Register("mobile.androidos.ConstrainedLinearLayout")]
    public class ConstrainedLinearLayout: LinearLayout
    {
        /// <summary>
        /// Caps in pixels; a value of 0 or less turns off the cap for that axis.
        /// </summary>
        int _maxWidth, _maxHeight;

        #region Constructors
        public ConstrainedLinearLayout(Context context) : base(context)
        {
        }

        public ConstrainedLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetAttributes(attrs);
        }

        public ConstrainedLinearLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            SetAttributes(attrs);
        }

        void SetAttributes(IAttributeSet attributes)
        {
            using (TypedArray t = Context.ObtainStyledAttributes (attributes, Resource.Styleable.ConstrainedLinearLayout)) {
                // An attribute that is absent falls back to 0, so a layout that sets only one cap
                // leaves the other axis unconstrained.
                _maxWidth = t.GetDimensionPixelSize (Resource.Styleable.ConstrainedLinearLayout_layout_maxWidth, 0);
                _maxHeight = t.GetDimensionPixelSize (Resource.Styleable.ConstrainedLinearLayout_layout_maxHeight, 0);
            }
        }
        #endregion

        #region Event Overrides
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var width = MeasureSpec.GetSize(widthMeasureSpec);

            // This only ever narrows the spec: a 1080px spec with a 600px cap becomes 600px, while
            // a 400px spec stays 400px. Keeping the mode means an exact spec stays exact at the
            // smaller size.
            if (_maxWidth > 0 && _maxWidth < width)
            {
                var mode = MeasureSpec.GetMode(widthMeasureSpec);

                widthMeasureSpec = MeasureSpec.MakeMeasureSpec (_maxWidth, mode);
            }

            var height = MeasureSpec.GetSize(heightMeasureSpec);

            if (_maxHeight > 0 && _maxHeight < height)
            {
                var mode = MeasureSpec.GetMode(heightMeasureSpec);

                heightMeasureSpec = MeasureSpec.MakeMeasureSpec(_maxHeight, mode);
            }

            base.OnMeasure (widthMeasureSpec, heightMeasureSpec);
        }
        #endregion
    }
}
