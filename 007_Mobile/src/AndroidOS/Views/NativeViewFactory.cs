/*
 * Turns a screen class name into a new Android fragment by matching the text after its last dot
 * against a fixed set of class names. A name that matches none of them throws an
 * ApplicationException that carries the full name. CreateDialog throws for whatever id it is
 * given.
 */
using System;
using System.Linq;
using AndroidX.Fragment.App;
using Fabric.Services;
using Mobile.AndroidOS.Views;

namespace Mobile.AndroidOS.Views
{
    public static class NativeViewFactory
    {
        /// <summary>
        /// Only the segment after the last '.' is compared, exactly and case-sensitively. So
        /// "Mobile.AndroidOS.Views.ScheduleFragment" and a bare "ScheduleFragment" both give a new
        /// ScheduleFragment, and a name with no dot is matched whole. A null name throws from Split
        /// before the switch is reached. Every call returns a fresh instance.
        /// </summary>
        public static Fragment CreateScreen(string nativeFQCN, Fragment owner)
        {
            switch (nativeFQCN.Split(".").Last())
            {
                case "ApprovalDetailFragment":
                    return new ApprovalDetailFragment();
                case "ApprovalSummaryFragment":
                    return new ApprovalSummaryFragment();
                case "CollectingFragment":
                    return new CollectingFragment();
                case "CollectFragment":
                    return new CollectFragment();
                case "CollectionListFragment":
                    return new CollectionListFragment();
                case "CollectionDetailFragment":
                    return new CollectionDetailFragment();
                case "IdentifyFragment":
                    return new IdentifyFragment();
                case "IdentifyingFragment":
                    return new IdentifyingFragment();
                case "MoveFragment":
                    return new MoveFragment();
                case "RecollectFragment":
                    return new RecollectFragment();
                case "ScheduleFragment":
                    return new ScheduleFragment();
                case "WelcomeFragment":
                    return new WelcomeFragment();
                case "SignInFragment":
                    return new SignInFragment();
                case "TimeCardFragment":
                    return new TimeCardFragment();
                case "TimeCardGuideFragment":
                    return new TimeCardGuideFragment();
                case "TimeCardAddTimeFragment":
                    return new TimeCardAddTimeFragment();
                case "TimeClockFragment":
                    return new TimeClockFragment();
                case "ShiftDetailsFragment":
                    return new ShiftDetailsFragment();
                case "ApprovalSignatureFragment":
                    return new ApprovalSignatureFragment();
                case "ClockForFragment":
                    return new ClockForFragment();
                case "ClockForStatusFragment":
                    return new ClockForStatusFragment();
                // The message quotes the whole name as passed in, not just the segment that was
                // matched.
                default:
                    throw new ApplicationException("No screen for " + nativeFQCN);
            }
        }

        public static DialogFragment CreateDialog(string id)
        {
            throw new ApplicationException("Unknown dialog id " + id);
        }
    }
}
