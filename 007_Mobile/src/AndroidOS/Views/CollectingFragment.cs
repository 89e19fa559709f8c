/*
 * Shows collection progress. CreateView inflates the layout and keeps a progress bar and a status
 * label, and Bind keeps the label's text in step with the view model's Status.
 */
using ReactiveUI;
using Android.OS;
using Java.Interop;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using Fabric.ViewModels;

namespace Mobile.AndroidOS.Views
{
    [Register("mobile.androidos.views.CollectingFragment")]
    public class CollectingFragment : BaseFragment<CollectingViewModel>
    {

        ProgressBar StatusProgressBar { get; set; }
        TextView StatusTextView { get; set; }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container)
        {
            var view = inflater.Inflate(Resource.Layout.collecting_screen, container, false);
            StatusProgressBar = view.FindViewById<ProgressBar>(Resource.Id.StatusProgressBar);
            StatusTextView = view.FindViewById<TextView>(Resource.Id.StatusTextView);


            return view;
        }
        protected override void Bind()
        {
            base.Bind();
            // Updates the label whenever Status changes on the view model.
            B(this.OneWayBind(ViewModel, vm => vm.Status, v => v.StatusTextView.Text));
        }

        /// <summary>
        /// Exported under Java-visible names so Java-side code can reach these overrides. All three
        /// only call the base class.
        /// </summary>
        [Export("viewModelId")]
        public override string ViewModelId()
        {
            return base.ViewModelId();
        }

        [Export("screenDismissed")]
        public override void ScreenDismissed(string screen, string extras)
        {
            base.ScreenDismissed(screen, extras);
        }

        [Export("backPressed")]
        public override bool BackPressed()
        {
            return base.BackPressed();
        }
    }
}
