/*
 * Inflates the problem_item_view layout into a detached row and exposes its single text view;
 * Update replaces that view's text with one problem message.
 */
using Android.Content;
using Android.Widget;

namespace Mobile.AndroidOS.Views
{
    public class ProblemItemView : ViewHost
    {
        public TextView ProblemTextView { get; }

        public override Android.Views.View View { get; }

        public ProblemItemView(Context context, Android.Views.ViewGroup parent) : base(context, parent)
        {
            View = Android.Views.LayoutInflater.From(context).Inflate(Resource.Layout.problem_item_view, parent, false);

            ProblemTextView = View.FindViewById<TextView>(Resource.Id.problemTextView);
        }

        public void Update(string text)
        {
            ProblemTextView.Text = text;
        }
    }
}
