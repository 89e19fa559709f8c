/*
 * Renders an ApprovalProblemsItem as two optional sections, problems and warnings, handled the
 * same way. For each section with a non-null, non-empty list, Update sets the header text from the
 * item's message. It then rebuilds the LinearLayout from scratch, adding one ProblemItemView per
 * string, and makes the section visible. A section whose list is null or empty is set to Gone
 * together with its list, so it takes no space in the row.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using System.Linq;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.ApprovalProblemItemView")]
public class ApprovalProblemItemView : ViewHost
{
    public TextView ProblemsLabel { get; }
    public LinearLayout ProblemsList { get; }
    public LinearLayout ProblemsView { get; }
    public TextView WarningLabel { get; }
    public LinearLayout WarningsList { get; }
    public LinearLayout WarningsView { get; }
    public override View View { get; }

    public ApprovalProblemItemView(Context context, ViewGroup parent) : base(context, parent)
    {
        View = LayoutInflater.From(context).Inflate(Mobile.AndroidOS.Resource.Layout.ApprovalProblemItemView, parent, false)!;
        ProblemsLabel = View.FindViewById<TextView>(Resource.Id.problemsLabel)!;
        ProblemsList = View.FindViewById<LinearLayout>(Resource.Id.problemsList)!;
        ProblemsView = View.FindViewById<LinearLayout>(Resource.Id.problemsView)!;
        WarningLabel = View.FindViewById<TextView>(Resource.Id.warningLabel)!;
        WarningsList = View.FindViewById<LinearLayout>(Resource.Id.warningsList)!;
        WarningsView = View.FindViewById<LinearLayout>(Resource.Id.warningsView)!;
    }

    public void Update(object obj)
    {
        var problemItem = obj as ApprovalProblemsItem;

        // A null list and an empty list are treated alike: both hide the section.
        if (problemItem.Problems != null && problemItem.Problems.Any())
        {
            ProblemsLabel.Text = problemItem.ProblemsMessage;
            // Clearing first means a second Update replaces the rows instead of appending to the
            // ones already shown.
            ProblemsList.RemoveAllViews();
            foreach (string problem in problemItem.Problems)
            {
                var view = new ProblemItemView(Context, ProblemsList);
                ProblemsList.AddView(view.View);
                // Each row is attached to the list before its text is set.
                view.Update(problem);
            }

            ProblemsView.Visibility = ViewStates.Visible;
            ProblemsList.Visibility = ViewStates.Visible;
        }
        else
        {
            // Gone rather than Invisible, so a missing section collapses instead of leaving a
            // blank gap.
            ProblemsView.Visibility = ViewStates.Gone;
            ProblemsList.Visibility = ViewStates.Gone;
        }

        if (problemItem.Warnings != null && problemItem.Warnings.Any())
        {
            WarningLabel.Text = problemItem.WarningsMessage;
            WarningsList.RemoveAllViews();
            foreach (string warning in problemItem.Warnings)
            {
                var view = new ProblemItemView(Context, ProblemsList);
                WarningsList.AddView(view.View);
                view.Update(warning);
            }

            WarningsView.Visibility = ViewStates.Visible;
            WarningsList.Visibility = ViewStates.Visible;
        }
        else
        {
            WarningsView.Visibility = ViewStates.Gone;
            WarningsList.Visibility = ViewStates.Gone;
        }
    }
}
