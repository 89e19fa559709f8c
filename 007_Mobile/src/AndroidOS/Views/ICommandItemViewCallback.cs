/*
 * Lets an item view report an approve press, passing its parent view.
 */
using Android.Views;

namespace Mobile.AndroidOS.Views
{
    public interface ICommandItemViewCallback
    {
        void OnApprovePressed(View parentView);
    }
}
