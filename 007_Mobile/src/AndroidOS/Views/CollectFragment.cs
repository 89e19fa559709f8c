/*
 * Drives the collect screen and binds CollectViewModel to it: button labels, the collection,
 * battery and sync messages, whether the details button is visible, and the three button commands.
 * Each time the fragment starts, it checks the Bluetooth scan and connect permissions on Android
 * 12 (API level S) and later. If either one is denied, it requests both. The result callback only
 * logs whether they were granted. The exported members pass straight through to the base class
 * under Java-visible names.
 */
using System.Linq;
using Fabric.Base;
using ReactiveUI;
using Android.OS;
using Java.Interop;
using Android.Views;
using AndroidX.Core;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using Android.Graphics;
using AndroidX.Core.App;
using Android.Content.PM;
using AndroidX.RecyclerView.Widget;
using Mobile.AndroidOS.ValueConverters;
using Fabric.ViewModels;
using AndroidX.Core.Content;

namespace Mobile.AndroidOS.Views
{
    [Register("mobile.androidos.views.CollectFragment")]
    public class CollectFragment : BaseFragment<CollectViewModel>, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        TextView MessageTextView { get; set; }
        TextView BatteryTextView { get; set; }
        /// <summary>
        /// Bound to SyncMessage, although its layout id is WorkoutTextView.
        /// </summary>
        TextView SyncTextView { get; set; }

        Button CollectButton { get; set; }
        Button DetailsButton { get; set; }
        Button SyncButton { get; set; }

        /// <summary>
        /// Request code that links the permission request to its result in
        /// OnRequestPermissionsResult.
        /// </summary>
        private const int REQUEST_BLUETOOTH = 83923;
        protected override View CreateView(LayoutInflater inflater, ViewGroup container)
        {
            var view = inflater.Inflate(Resource.Layout.collect_screen, container, false);
            MessageTextView = view.FindViewById<TextView>(Resource.Id.MessageTextView);
            BatteryTextView = view.FindViewById<TextView>(Resource.Id.BatteryTextView);
            SyncTextView = view.FindViewById<TextView>(Resource.Id.WorkoutTextView);

            CollectButton = view.FindViewById<Button>(Resource.Id.CollectButton);
            DetailsButton = view.FindViewById<Button>(Resource.Id.DetailsButton);
            SyncButton = view.FindViewById<Button>(Resource.Id.SyncButton);


            return view;
        }

        protected override void Bind()
        {
            base.Bind();

            B(this.OneWayBind(ViewModel, vm => vm.CollectButtonText, v => v.CollectButton.Text));
            B(this.OneWayBind(ViewModel, vm => vm.DetailsButtonText, v => v.DetailsButton.Text));
            B(this.OneWayBind(ViewModel, vm => vm.SyncButtonText, v => v.SyncButton.Text));

            B(this.OneWayBind(ViewModel, vm => vm.CollectMessage, v => v.MessageTextView.Text));
            B(this.OneWayBind(ViewModel, vm => vm.BatteryMessage, v => v.BatteryTextView.Text));
            B(this.OneWayBind(ViewModel, vm => vm.SyncMessage, v => v.SyncTextView.Text));

            B(this.OneWayBind(ViewModel, vm => vm.IsDetailsVisible, v => v.DetailsButton.Visibility));

            B(this.BindCommand(ViewModel, vm => vm.CollectCommand, v => v.CollectButton));
            // Enabled is bound one way, so the button only follows CollectButtonEnabled.
            B(this.OneWayBind(ViewModel, vm => vm.CollectButtonEnabled, v => v.CollectButton.Enabled));

            B(this.BindCommand(ViewModel, vm => vm.DetailsCommand, v => v.DetailsButton));
            B(this.BindCommand(ViewModel, vm => vm.SyncCommand, v => v.SyncButton));
        }

        /// <summary>
        /// Runs the check every time the fragment starts, so a permission that was revoked while
        /// the screen was away is requested again.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            // Here we request permissions
            this.CheckPermissions();
        }

        private void CheckPermissions()
        {
            // These Bluetooth runtime permissions exist only from Android 12 on, so nothing is
            // requested on older versions.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
            {
                if (ContextCompat.CheckSelfPermission(Activity, Android.Manifest.Permission.BluetoothScan) == Permission.Denied
                    || ContextCompat.CheckSelfPermission(Activity, Android.Manifest.Permission.BluetoothConnect) == Permission.Denied
                 )
                {
                    LogHost.Default.Debug("CLFR:RequestedBTPerm");
                    // Both permissions are always requested together, even if only one was denied.
                    // Using the fragment's own RequestPermissions sends the result back to this
                    // fragment.
                    base.RequestPermissions(new[] { Android.Manifest.Permission.BluetoothScan, Android.Manifest.Permission.BluetoothConnect }, REQUEST_BLUETOOTH);
                }
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode == REQUEST_BLUETOOTH)
            {
                // Counts as granted only when exactly two results arrive and neither is denied.
                // Any other case, including an empty result array, takes the denied branch.
                if (grantResults.Length == 2 && !grantResults.Any(r => r == Permission.Denied))
                    LogHost.Default.Debug("CLFR:ApprovedBTPerm");
                else
                    LogHost.Default.Debug("CLFR:DeniedBTPerm");
            }
        }

        /// <summary>
        /// Exported under a Java-visible name so Java-side code can call this override. It and the
        /// two exports below only defer to the base class.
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
