/*
 * Routes view-model navigation requests to the right kind of Android presentation and sends
 * results and user answers back. Present sorts each Screen into one of four routes: a "navigation"
 * broadcast for screens the host handles, a modal activity that hosts one of this library's
 * fragments, a dialog fragment, or a system date or time picker. Dismiss undoes the last two kinds
 * of presentation, either by closing the dialog tagged "dialog" or by finishing the owner's
 * activity with a result intent. Prompts return tasks that complete when a button is tapped. All
 * of this works through the Owner fragment, so Setup must be called before anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Fabric.Base;
using Fabric.Services;
using static Fabric.ViewModels.Utils.Constants;
using Mobile.AndroidOS.Views;
using Com.Mitato.Mobile.Dotnet;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using DateFormat = Android.Text.Format.DateFormat;
using DatePickerDialog = Android.App.DatePickerDialog;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using Object = Java.Lang.Object;
using TimePickerDialog = Android.App.TimePickerDialog;

namespace Mobile.AndroidOS.Services
{
    class NavigationService : INavigationService
    {
        /// <summary>
        /// Supplies the context, fragment manager, activity, arguments and view used by every
        /// non-static method, so it stays null and unusable until Setup assigns it.
        /// </summary>
        public Fragment Owner;

        public void Setup(Fragment owner)
        {
            Owner = owner;
        }

        public virtual void Present(Guid viewModelId, Screen screen, Extras extras)
        {
            // Only the first 8 hex characters of the id are logged, enough to tell view models
            // apart in the log.
            LogHost.Default.Info($"Navigator:Presenting from view model {viewModelId.ToString().Substring(0, 8)} (of {Owner}) to show screen {screen} with extras {extras.ToJson()}");

            switch (screen)
            {
                case Screen.TimeCard:
                // Screens of the Java host that the view models ask for.
                case Screen.ClockIn:
                case Screen.ClockOut:
                case Screen.ClockedInList:
                case Screen.ClockForActivity:
                case Screen.ClockForConfirm:
                case Screen.CurrentPosition:
                case Screen.Help:
                case Screen.JobClock:
                case Screen.LocationChooser:
                case Screen.CostCodeChooser:
                case Screen.EquipmentChooser:
                case Screen.EmployeeChooser:
                case Screen.EmployeeCrewChooser:
                case Screen.MealBreak:
                    // These screens are not built here; they are announced by a broadcast for
                    // whatever subscribed to "navigation".
                    PresentNatively(viewModelId, screen, extras);
                    break;
                // The fragments of this library that the view models ask for.
                case Screen.ApprovalDetail:
                case Screen.ApprovalSignature:
                case Screen.Collecting:
                case Screen.CollectionDetail:
                case Screen.Identify:
                case Screen.Identifying:
                case Screen.ShiftDetails:
                case Screen.TimeCardAddTime:
                    // These screens open in a new activity that hosts a fragment whose class name
                    // comes from the screen's name.
                    PresentManaged(viewModelId, screen, extras);
                    break;
                case Screen.TimeCardGuideDialog:
                    // The dialog is added to the fragment manager that Owner belongs to, so
                    // Dismiss has to look it up there again.
                    PresentDialog(Owner.FragmentManager, new TimeCardGuideFragment(), extras);
                    break;
                case Screen.DatePicker:
                    PresentDatePicker(extras);
                    break;
                case Screen.TimePicker:
                    PresentTimePicker(extras);
                    break;
                default:
                    // Unknown screens are only logged and nothing is shown, so the caller gets no
                    // error.
                    LogHost.Default.Info($"Screen {screen} is not supported by the native DNHostFragment");
                    return;
            }
        }

        public virtual void Dismiss(Guid viewModelId, Screen screen, Extras response)
        {
            LogHost.Default.Info($"Navigator:Dismissing screen {screen} (with view model {viewModelId.ToString().Substring(0, 8)} of {Owner}) with extras {response.ToJson()}");

            if (screen == Screen.TimeCardGuideDialog)
            {
                // "dialog" is the tag PresentDialog uses, so this finds the guide dialog shown by
                // Present; the cast throws if the tag now belongs to some other kind of fragment.
                var dialogToDismiss = (DialogFragment) Owner.FragmentManager.FindFragmentByTag("dialog");
                dialogToDismiss.Dismiss();
            }
            else
            {
                // The result carries the view model id, the screen and the JSON response, so
                // whatever started this activity for a result can tell which request is answered.
                var resultIntent = new Intent();
                resultIntent.PutExtra("viewModelId", viewModelId.ToString());
                resultIntent.PutExtra("screen", screen.ToString());
                resultIntent.PutExtra("extras", response.ToJson());

                Owner.Activity.SetResult(Result.Ok, resultIntent);
                // Finishing after SetResult is what delivers the result, and it closes the whole
                // activity hosting Owner.
                Owner.Activity.Finish();
            }
        }

        public void ShowSnackbar(string message)
        {
            SnackbarUtility.SnackbarWithMessage(Owner.Activity, message);
        }

        public Task<bool> ShowPrompt(string title, string message, string positiveText, string negativeText = null, bool isPositiveDestructive = false)
        {
            // The task completes from a button callback, so an awaiting caller resumes only after
            // the user taps a button.
            var taskCompletion = new TaskCompletionSource<bool>();

            var builder = new AlertDialog.Builder(Owner.Context);
            // With cancelling off, Back or an outside tap cannot close the dialog without
            // completing the task.
            builder.SetCancelable(false);
            builder.SetTitle(title);
            builder.SetMessage(message);
            if (isPositiveDestructive)
            {
                // The positive label is wrapped in a font tag so a destructive action shows in a
                // reddish colour.
                builder.SetPositiveButton(Html.FromHtml("<font color='#F18582'>" + positiveText + "</font>", FromHtmlOptions.ModeCompact), (senderAlert, args) => { taskCompletion.SetResult(true); });
            }
            else
            {
                builder.SetPositiveButton(positiveText, (senderAlert, args) => { taskCompletion.SetResult(true); });
            }

            // When negativeText is null only the positive button exists, so the returned task can
            // only ever yield true.
            if (negativeText != null)
            {
                builder.SetNegativeButton(negativeText, (senderAlert, args) => { taskCompletion.SetResult(false); });
            }

            builder.Show();

            return taskCompletion.Task;
        }

        public Task<(bool Result, string UserText)> ShowPromptWithTextEntry(string title, string message, string positiveText, string negativeText, bool isPositiveDestructive = false)
        {
            var builder = new AlertDialog.Builder(Owner.Context);
            var taskCompletion = new TaskCompletionSource<(bool positive, string text)>();

            builder.SetCancelable(false);
            builder.SetTitle(title);
            builder.SetMessage(message);

            // Owner.View is passed only so the layout parameters resolve; attachToRoot is false,
            // so the view joins the dialog through SetView rather than the fragment.
            var promptView = LayoutInflater.From(Owner.Context).Inflate(Resource.Layout.alert_dialog_text_entry, Owner.View as ViewGroup, false);
            var editText = promptView.FindViewById<EditText>(Resource.Id.editText);

            builder.SetView(promptView);
            if (isPositiveDestructive)
            {
                builder.SetPositiveButton(Html.FromHtml("<font color='#F18582'>" + positiveText + "</font>", FromHtmlOptions.ModeCompact), (senderAlert, args) => { taskCompletion.SetResult((true, editText.Text)); });
            }
            else
            {
                builder.SetPositiveButton(positiveText, (senderAlert, args) => { taskCompletion.SetResult((true, editText.Text)); });
            }

            // The typed text is returned for a negative answer too, so callers must check the flag
            // before using it.
            builder.SetNegativeButton(negativeText, (senderAlert, args) => { taskCompletion.SetResult((false, editText.Text)); });

            builder.Show();

            return taskCompletion.Task;
        }

        public static void PresentDialog(FragmentManager fragmentManager, DialogFragment dialog, Extras extras)
        {
            // The extras travel as JSON under the "extras" key in the fragment's arguments, so the
            // dialog can rebuild them after recreation.
            dialog.Arguments = new Bundle();
            dialog.Arguments.PutString("extras", extras.ToJson());
            dialog.Cancelable = false;
            // The fixed "dialog" tag is what Dismiss searches for.
            dialog.Show(fragmentManager, "dialog");
        }

        private static void PresentNatively(Guid viewModelId, Screen screen, Extras extras)
        {
            // The screen goes out under its reflected first name and the extras as JSON, all as
            // strings, because the notification service sends string extras only.
            var notificationData = new Dictionary<string, string>
            {
                {"viewModelId", viewModelId.ToString()},
                {"action", "present"},
                {"screen", ScreenName(screen)},
                {"extras", extras.ToJson()}
            };

            Ioc.Container.GetService<INotificationService>().Notify("navigation", notificationData);
        }

        private void PresentManaged(Guid viewModelId, Screen screen, Extras extras)
        {
            // The target activity is chosen by the device size helper, and the fragment it hosts
            // is named by an extra instead of the intent's component.
            var targetIntent = DNNavigationService.ModalIntentForDeviceSize(Owner.Context);

            // For example, Screen.ShiftDetails gives
            // "mobile.androidos.views.ShiftDetailsFragment".
            targetIntent.PutExtra("fragmentClassName", "mobile.androidos.views." + ScreenName(screen) + "Fragment");
            targetIntent.PutExtra("extras", extras.ToJson());

            // Request code 0 is used for every managed screen, so the result intent's own fields
            // have to tell the screens apart.
            Owner.StartActivityForResult(targetIntent, 0);
        }

        /// <summary>
        /// A screen's first name: a screen with a second name may print as either, and fragments
        /// are named after the first.
        /// </summary>
        private static string ScreenName(Screen screen)
        {
            // Fields come back in declaration order, so First takes the earliest name for a
            // repeated value; First throws if no field matches.
            return typeof(Screen).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).First(f => (Screen)f.GetValue(null) == screen).Name;
        }

        private void PresentTimePicker(Extras extras)
        {
            var currentTime = DateTime.Now;

            var TAG_TIME_PICKER = "tag";
            if (extras.HasExtra(TAG_TIME_PICKER))
            {
                // The picker's "tag" is stored in Owner's arguments, so the owner, as listener,
                // can tell which request the picked time answers; Owner.Arguments must already
                // exist.
                Owner.Arguments.PutInt(TAG_TIME_PICKER, extras.GetInt(TAG_TIME_PICKER)); 
            }
            if (extras.HasExtra(ExtraKeys.selectedDate))
            {
                currentTime = extras.GetDateTime(ExtraKeys.selectedDate); 
            }

            // The picker follows the device's 12- or 24-hour setting.
            var is24Format = DateFormat.Is24HourFormat(Owner.Context);

            //Create TimePicker Dialog instance
            var tpd = new TimePickerDialog(Owner.Context, Owner as TimePickerDialog.IOnTimeSetListener, currentTime.Hour, currentTime.Minute, is24Format);

            //show
            tpd.Show();

        }

        private void PresentDatePicker(Extras extras)
        {
            var currentTime = DateTime.Now;

            var TAG_DATE_PICKER = "tag";
            if (extras.HasExtra(TAG_DATE_PICKER))
            {
                Owner.Arguments.PutInt(TAG_DATE_PICKER, extras.GetInt(TAG_DATE_PICKER));
            }
            if (extras.HasExtra(ExtraKeys.selectedDate))
            {
                currentTime = extras.GetDateTime(ExtraKeys.selectedDate);
            }


            // DatePickerDialog months count from zero, so March (Month 3) is passed as 2.
            var tpd = new DatePickerDialog(Owner.Context, Owner as DatePickerDialog.IOnDateSetListener, currentTime.Year, currentTime.Month - 1, currentTime.Day);
            
            if (extras.HasExtra(ExtraKeys.StartDateRange))
            {
                DateTime javaTimeOrigin = new DateTime(1970, 1, 1);
                DateTime startDateRange = extras.GetDateTime(ExtraKeys.StartDateRange);
                // MinDate wants milliseconds since the Unix epoch; it is set to midnight of the
                // day after the start date, so the start day itself cannot be picked.
                long start = (long)(startDateRange.Date.AddDays(1) - javaTimeOrigin.Date).TotalMilliseconds;
                tpd.DatePicker.MinDate = start;
            }

            if (extras.HasExtra(ExtraKeys.StopDateRange))
            {
                DateTime javaTimeOrigin = new DateTime(1970, 1, 1);

                DateTime StopDateRange = extras.GetDateTime(ExtraKeys.StopDateRange);
                var stopDateRange = StopDateRange.Date;

                // MaxDate is midnight at the end of the stop date, so the whole stop day stays
                // selectable.
                long stop = (long)(stopDateRange.AddDays(1) - javaTimeOrigin.Date).TotalMilliseconds;
                tpd.DatePicker.MaxDate = stop;
            }


            //show
            tpd.Show();
        }
    }
}
