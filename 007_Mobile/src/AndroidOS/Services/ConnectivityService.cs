/*
 * Reports network availability by asking .NET's NetworkInterface on every read of HasConnectivity.
 * Nothing is cached, and the constructor sets up nothing.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Fabric.Base;
using Fabric.ViewModels;
using System;
using Fabric.Services;
using static System.Int32;
using System.Net.NetworkInformation;
using Object = Java.Lang.Object;

namespace Mobile.AndroidOS.Services
{
    public class ConnectivityService : IConnectivityService
    {
        public ConnectivityService()
        {
        }

        /// <summary>True while a network interface is up.</summary>
        public bool HasConnectivity => NetworkInterface.GetIsNetworkAvailable();
    }
}
