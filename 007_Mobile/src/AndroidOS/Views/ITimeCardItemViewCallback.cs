/*
 * Callbacks for time card item presses; add-time passes the view, while the other three pass
 * EventArgs.
 */
using Android.Views;
using System;

namespace Mobile.AndroidOS.Views
{
    public interface ITimeCardItemViewCallback
    {
        void OnAddTimePressed(View view);
        void OnAddMealBreakPressed(EventArgs e);
        void OnDeleteTimePressed(EventArgs e);
        void OnEditTimePressed(EventArgs e);
    }
}
