/*
 * Adds spacing around each item of a RecyclerView laid out as a staggered grid. Every item gets
 * the spacing on its left and right and twice the spacing below. Items judged to be on the first
 * row also get twice the spacing on top. The layout manager is held only to read its current span
 * count.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Mobile.AndroidOS
{
    public class FixedSpacingItemDecoration : RecyclerView.ItemDecoration
    {
        readonly int _spacing;
        readonly StaggeredGridLayoutManager _layoutManager;
        readonly int _headerTypeId;

        public FixedSpacingItemDecoration(int spacing, StaggeredGridLayoutManager layoutManager, int headerTypeId = -1)
        {
            _spacing = spacing;
            _layoutManager = layoutManager;
            _headerTypeId = headerTypeId;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            // The adapter position drives the top-margin tests. With a header type set, only
            // position 0 gets the top margin.
            var position = parent.GetChildAdapterPosition(view);

            // On the 1st row - after the header
            if (position == 0 && _headerTypeId != -1)
            {
                outRect.Top = _spacing * 2;
            }

            // All
            outRect.Bottom = _spacing * 2;
            outRect.Left = _spacing;
            outRect.Right = _spacing;

            // No header
            if (_headerTypeId == -1)
            {
                // On the first row
                for (int i = 0; i < position; i++)
                    if (parent.GetAdapter().GetItemViewType(i) == _headerTypeId)
                        position--;

                // Positions below the span count form the first row: with 3 spans, positions 0 to
                // 2 get the top margin.
                if (position < _layoutManager.SpanCount)
                {
                    outRect.Top = _spacing * 2;
                }
            }
        }
    }
}
