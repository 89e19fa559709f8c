/*
 * Provides device position and readiness status from Android's location providers. Start
 * subscribes a shared listener to every provider and polls the status once a second on the main
 * thread, posting a change only when the status or device enablement differs from the last poll.
 * Each Position or Status read builds a fresh snapshot of every provider's last known fix, with
 * metres converted to feet. GetPosition sorts these fixes into age buckets and returns the most
 * accurate fix from the newest bucket that has one. Stop needs Start to have run first, because it
 * disposes the poll subscription that Start creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Fabric.Base;
using Fabric.Services;
using ReactiveUI;
using Object = Java.Lang.Object;

namespace Mobile.AndroidOS.Services
{
    public class PositionService : PositionServiceBase
    {
        private readonly IPermissionService _permissionService;
        private LocationManager _locationManager;
        private LocationListener _listener;
        private IDisposable _statusObservable;
        private bool _lastDeviceLocationServiceStatus;
        private PositionServiceStatus _lastAppPermissionStatus;

        /// <summary>
        /// Each read of Status, Position or Sources queries the location manager again; nothing is
        /// cached.
        /// </summary>
        public override PositionServiceStatus Status => GetStatus();

        public override Position Position => GetPosition();

        public override List<PositionSource> Sources => GetSources();

        public PositionService(IPermissionService permissionService)
        {
            _permissionService = permissionService;

            _locationManager = Application.Context.GetSystemService(Context.LocationService).JavaCast<LocationManager>();
            // One listener is created for the lifetime of the service and reused across Start and
            // Stop.
            _listener = new LocationListener();
            _listener.LocationChanged += OnLocationChanged;
        }

        public override void Start()
        {
            if (IsAuthorizedForApp() && IsEnabledForDevice())
            {
                var count = 0;
                // False lists disabled providers too, so updates are requested from all of them,
                // with a minimum interval and distance of 0.
                var providers = _locationManager.GetProviders(false);
                foreach (var provider in providers)
                {
                    this._locationManager.RequestLocationUpdates(provider, 0, 0, _listener);
                    count++;
                }
                LogHost.Default.Info($"Started {count} location providers");
            }

            // Polling starts even without permission or enabled providers, so a later grant or
            // switch-on is still reported.
            _statusObservable = Observable
                .Interval(TimeSpan.FromSeconds(1))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x => StatusUpdate());
        }

        public override void Stop()
        {
            _statusObservable.Dispose();

            _locationManager.RemoveUpdates(_listener);

            LogHost.Default.Info("Stopped location listener");
        }

        private void StatusUpdate()
        {
            // On the first tick the saved values are the enum default and false, so any other
            // initial state posts at once.
            if (_lastAppPermissionStatus != Status || _lastDeviceLocationServiceStatus != IsEnabledForDevice())
            {
                PostStatusChanged(Status);
            }

            _lastAppPermissionStatus = Status;
            _lastDeviceLocationServiceStatus = IsEnabledForDevice();
        }

        private void OnLocationChanged(object sender, LocationChangedEventArgs e)
        {
            PostLocationChanged(new Position()
            {
                Longitude = e.Location.Longitude,
                Latitude = e.Location.Latitude
            });
        }

        public override bool IsEnabledForDevice()
        {
            foreach (var ps in Sources)
            {
                // The passive provider only relays fixes other providers obtained, so it alone
                // does not count as location being on.
                if (ps.IsEnabled && ps.Name != "passive")
                {
                    return true;
                }
            }
            return false;
        }

        public override bool IsAuthorizedForApp()
        {
            return _permissionService.HasPermission(Permission.CourseLocation);
        }

        private bool LocationProvidersAvailable()
        {
            // Counts providers whether or not they are enabled.
            return _locationManager.GetProviders(false).Count > 0;
        }

        private bool LocationProvidersEnabled()
        {
            var providers = _locationManager.GetProviders(false);
            var count = 0;

            foreach (var provider in providers)
            {
                if (_locationManager.IsProviderEnabled(provider))
                {
                    count++;
                }
            }

            return count > 0;
        }

        private PositionServiceStatus GetStatus()
        {
            // Checks run in order: permission first, then device setting, then fix quality, so the
            // first failing check names the status.
            if (!IsAuthorizedForApp())
            {
                return PositionServiceStatus.UnauthorizedForApp;
            }

            if (!IsEnabledForDevice())
            {
                return PositionServiceStatus.DisabledForDevice;
            }

            var position = GetPosition();

            if (position != null)
            {
                // A fix is Ready only if it passes both the accuracy and the freshness test; any
                // fix that fails either is Inaccurate, and no fix at all is NoSignal.
                if (position.Accuracy * 3.28084 < MinGpsAccuracyFeet)
                {
                    if (position.TimeStamp > DateTime.UtcNow.Subtract(new TimeSpan(0, MinGpsAccuracyMinutes, 0)))
                    {
                        return PositionServiceStatus.Ready;
                    }
                }

                return PositionServiceStatus.Inaccurate;
            }

            return PositionServiceStatus.NoSignal;
        }

        private List<PositionSource> GetSources()
        {
            var sources = new List<PositionSource>();
            var providers = _locationManager.GetProviders(false);

            foreach (var providerName in providers)
            {
                var positionSource = new PositionSource
                {
                    Name = providerName,
                    IsEnabled = _locationManager.IsProviderEnabled(providerName)
                };

                sources.Add(positionSource);

                // Every provider is listed, but only providers with a last known fix get a
                // Position.
                var location = _locationManager.GetLastKnownLocation(providerName);

                if (location != null)
                {
                    var position = new Position
                    {
                        Latitude = location.Latitude,
                        Longitude = location.Longitude,
                        TimeStamp = new DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(location.Time),
                        Accuracy = Double.MaxValue,
                        Altitude = Double.MaxValue,
                        ProviderName = providerName
                    };

                    if (location.HasAccuracy)
                    {
                        // Metres are converted to feet: 10 m becomes about 32.8 ft.
                        position.Accuracy = location.Accuracy * 3.28084;
                    }

                    if (location.HasAltitude)
                    {
                        position.Altitude = location.Altitude * 3.28084;
                    }

                    positionSource.Position = position;
                }
            }

            return sources;
        }

        private Position GetPosition()
        {
            var sources = GetSources();

            // Despite its name, this bucket holds fixes older than MaxGpsAccuracyMinutes, the
            // stalest ones, used only as a last resort.
            var sourcesWithGoodAccuracy = sources.Where(x => x.Position?.TimeStamp < DateTime.UtcNow.Subtract(new TimeSpan(0, MaxGpsAccuracyMinutes, 0)))
                .OrderBy(x => x.Position?.Accuracy);

            // With, say, Min 2 and Max 10 minutes, a fix 5 minutes old lands here; the bounds do
            // not overlap the other two buckets.
            var sourcesWithRecentPositions = sources.Where(x => x.Position?.TimeStamp >= DateTime.UtcNow.Subtract(new TimeSpan(0, MaxGpsAccuracyMinutes, 0)) && x.Position?.TimeStamp <= DateTime.UtcNow.Subtract(new TimeSpan(0, MinGpsAccuracyMinutes, 0)))
                .OrderBy(x => x.Position?.Accuracy);

            var sourcesWithCurrentPositions = sources.Where(x => x.Position?.TimeStamp > DateTime.UtcNow.Subtract(new TimeSpan(0, MinGpsAccuracyMinutes, 0)))
                .OrderBy(x => x.Position?.Accuracy);

            // Sources without a fix never enter any bucket because comparisons with a null
            // timestamp are false; each bucket is tried from newest to oldest.
            if (sourcesWithCurrentPositions.Count() > 0)
            {
                return sourcesWithCurrentPositions.FirstOrDefault().Position;
            }

            if (sourcesWithRecentPositions.Count() > 0)
            {
                return sourcesWithRecentPositions.FirstOrDefault().Position;
            }

            if (sourcesWithGoodAccuracy.Count() > 0)
            {
                return sourcesWithGoodAccuracy.FirstOrDefault().Position;
            }

            // Null here is what GetStatus reports as NoSignal.
            return null;
        }
    }

    /// <summary>
    /// Adapts the Java location callbacks to C# events; PositionService subscribes only to
    /// LocationChanged, so the other events fire with no effect unless something else subscribes.
    /// </summary>
    class LocationListener : Object, ILocationListener
    {
        public delegate void LocationChangedEventHandler(object sender, LocationChangedEventArgs args);
        public delegate void ProviderDisabledEventHandler(object sender, ProviderDisabledEventArgs args);
        public delegate void ProviderEnabledEventHandler(object sender, ProviderEnabledEventArgs args);
        public delegate void StatusChangedEventHandler(object sender, StatusChangedEventArgs args);

        public event LocationChangedEventHandler LocationChanged;
        public event ProviderDisabledEventHandler ProviderDisabled;
        public event ProviderEnabledEventHandler ProviderEnabled;
        public event StatusChangedEventHandler StatusChanged;

        public void OnLocationChanged(Location location)
        {
            LocationChanged?.Invoke(this, new LocationChangedEventArgs(location));
        }

        public void OnProviderDisabled(string provider)
        {
            ProviderDisabled?.Invoke(this, new ProviderDisabledEventArgs(provider));
        }

        public void OnProviderEnabled(string provider)
        {
            ProviderEnabled?.Invoke(this, new ProviderEnabledEventArgs(provider));
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
            StatusChanged?.Invoke(this, new StatusChangedEventArgs(provider, status, extras));
        }
    }
}
