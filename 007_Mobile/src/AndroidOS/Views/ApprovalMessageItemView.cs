/*
 * Inflates the message row layout and, on Update, shows the Message text of an ApprovalMessageItem
 * in its single label.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.ApprovalMessageItemView")]
public class ApprovalMessageItemView : ViewHost
{
    public TextView SignatureMessageLabel { get; }

    public override View View { get; }

    public ApprovalMessageItemView(Context context, ViewGroup parent) : base(context, parent)
    {
        // Passing false for attachToRoot leaves adding View to the parent to the caller; the
        // parent is used only for layout parameters.
        View = LayoutInflater.From(context).Inflate(Mobile.AndroidOS.Resource.Layout.ApprovalMessageItemView, parent, false)!;
        SignatureMessageLabel = View.FindViewById<TextView>(Resource.Id.signatureMessageLabel)!;
    }

    public void Update(object obj)
    {
        var messageItem = obj as Fabric.ViewModels.Approval.ApprovalMessageItem;
        SignatureMessageLabel.Text = messageItem.Message;
    }
}
