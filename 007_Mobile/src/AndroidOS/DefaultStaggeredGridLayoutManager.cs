/*
 * A vertical staggered grid whose column count follows the available size. The owner calls
 * UpdateSpanCount with the view's width and height. It fits as many columns of at least the
 * minimum width as the size allows, after padding and spacing, and records the resulting column
 * width.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace Mobile.AndroidOS
{
    public class DefaultStaggeredGridLayoutManager: StaggeredGridLayoutManager
    {
        public int ColumnWidthPx
        {
            get;
            private set;
        }

        readonly int _minWidthPx;
        readonly int _itemSpacingPx;

        public DefaultStaggeredGridLayoutManager(int minWidthPx, int itemSpacingPx) : base(1, Vertical)
        {
            _minWidthPx = minWidthPx;
            _itemSpacingPx = itemSpacingPx;
        }

        public void UpdateSpanCount(int width, int height)
        {
            // A zero minimum would divide by zero, so any non-positive input leaves the span count
            // and column width unchanged.
            if (_minWidthPx > 0 && width > 0 && height > 0)
            {
                //business logic
                var totalWidth = 0;

                if (Orientation == Vertical)
                    totalWidth = width - PaddingRight - PaddingLeft - _itemSpacingPx - _itemSpacingPx;
                else
                    totalWidth = height - PaddingTop - PaddingBottom - _itemSpacingPx - _itemSpacingPx;

                // Integer division rounds down and Max keeps at least one column: width 1080, no
                // padding, spacing 8 and minimum 300 give 1064 / 300 = 3 columns of 354px.
                var newSpanCount = System.Math.Max(1, totalWidth / _minWidthPx);

                SpanCount = newSpanCount;

                // width isn't overly accurate (see GetItemOffsets) but better than nothing
                ColumnWidthPx = totalWidth / SpanCount;
            }
        }
    }
}
