/*
 * Lets a summary item view report a details press, passing its parent view.
 */
using Android.Views;

namespace Mobile.AndroidOS.Views
{
    public interface ISummaryItemViewCallback
    {
        void OnDetailsPressed(View parentView);
    }
}
