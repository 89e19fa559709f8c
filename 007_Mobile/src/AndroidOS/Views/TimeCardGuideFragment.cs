/*
 * Shows a dialog that guides the user through the time-card feature, with a title, four tip pages
 * and one button. Each tip page has its own text and its own container. CreateView inflates the
 * layout, looks up the widgets and binds each one to the TimeCardGuideViewModel, so the title,
 * page texts, page visibility and button label all come from the view model. The fragment never
 * switches pages itself: a page shows or hides only when the view model changes its IsPageNVisible
 * flag.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Mobile.AndroidOS.ValueConverters;
using ReactiveUI;

namespace Mobile.AndroidOS.Views
{
    [Register("mobile.androidos.views.TimeCardGuideFragment")]
    public class TimeCardGuideFragment : BaseDialogFragment<TimeCardGuideViewModel>
    {
        public Button Button { get; private set; }
        public TextView FeatureTitleTextView { get; private set; }
        public TextView Page1TextView { get; private set; }
        public TextView Page2TextView { get; private set; }
        public TextView Page3TextView { get; private set; }
        public TextView Page4TextView { get; private set; }
        public RelativeLayout Page1Layout { get; private set; }
        public RelativeLayout Page2Layout { get; private set; }
        public RelativeLayout Page3Layout { get; private set; }
        public RelativeLayout Page4Layout { get; private set; }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_time_card_guide, container, false);

            Button = view.FindViewById<Button>(Resource.Id.btn_got_it);
            FeatureTitleTextView = view.FindViewById<TextView>(Resource.Id.tv_guide_page_title);
            Page1TextView = view.FindViewById<TextView>(Resource.Id.tv_guide_arrow_timecard_tip);
            Page2TextView = view.FindViewById<TextView>(Resource.Id.tv_guide_swipe_actions_tip);
            Page3TextView = view.FindViewById<TextView>(Resource.Id.tv_guide_link_time_tip);
            Page4TextView = view.FindViewById<TextView>(Resource.Id.tv_guide_menu_tip);
            Page1Layout = view.FindViewById<RelativeLayout>(Resource.Id.rl_arrow_timecard_tip_page);
            Page2Layout = view.FindViewById<RelativeLayout>(Resource.Id.rl_swipe_actions_tip_page);
            Page3Layout = view.FindViewById<RelativeLayout>(Resource.Id.rl_link_to_time_sheet_page);
            Page4Layout = view.FindViewById<RelativeLayout>(Resource.Id.rl_click_menu_tip_page);

            // The bindings are made right after the FindViewById calls because each binding
            // expression reads a widget property that is still null before those lookups run.
            B(this.OneWayBind(ViewModel, vm => vm.FeatureTitleText, v => v.FeatureTitleTextView.Text));
            B(this.OneWayBind(ViewModel, vm => vm.Page1Text, v => v.Page1TextView.Text));
            B(this.OneWayBind(ViewModel, vm => vm.Page2Text, v => v.Page2TextView.Text));
            B(this.OneWayBind(ViewModel, vm => vm.Page3Text, v => v.Page3TextView.Text));
            B(this.OneWayBind(ViewModel, vm => vm.Page4Text, v => v.Page4TextView.Text));
            // Each page container uses the same Gone/Visible converter as the time-card screen's
            // employee button, so all four pages map their IsPageNVisible flag to a view state in
            // the same way.
            B(this.OneWayBind(ViewModel, vm => vm.IsPage1Visible, v => v.Page1Layout.Visibility, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind(ViewModel, vm => vm.IsPage2Visible, v => v.Page2Layout.Visibility, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind(ViewModel, vm => vm.IsPage3Visible, v => v.Page3Layout.Visibility, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind(ViewModel, vm => vm.IsPage4Visible, v => v.Page4Layout.Visibility, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            // The label comes from ButtonText, and a tap runs ButtonTapCommand. The fragment adds
            // no click handler of its own.
            B(this.OneWayBind(ViewModel, vm => vm.ButtonText, v => v.Button.Text));
            B(this.BindCommand(ViewModel, vm => vm.ButtonTapCommand, v => v.Button));

            return view;
        }
    }
}
