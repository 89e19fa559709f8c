/*
 * Event arguments pairing one time-off request status with whether that status is selected.
 */
using Fabric.Model.DataObjects;
using System;

namespace Fabric.Blazor.UI.Pages.TimeOff
{
    public class TimeOffFilterChangedEventArgs : EventArgs
    {
        public global::Fabric.Model.DataObjects.TimeOff.RequestStatus Status { get; set; }
        public bool IsSelected { get; set; }
    }
}
