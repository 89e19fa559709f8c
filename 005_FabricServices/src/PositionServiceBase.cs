using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Fabric.Base;
using Fabric.Services;

namespace Fabric.Services
{
    /// <summary>
    ///   Base position service.
    /// </summary>
    public abstract class PositionServiceBase : IPositionService
    {
        /// <summary>
        ///   The minimum gps accuracy minutes.
        /// </summary>
        /// <value> The minimum gps accuracy minutes. </value>
        public static int MinGpsAccuracyMinutes = 5;

        /// <summary>
        ///   The maximum gps accuracy minutes.
        /// </summary>
        /// <value> The maximum gps accuracy minutes. </value>
        public static int MaxGpsAccuracyMinutes = 60;

        /// <summary>
        ///   The minimum gps accuracy feet.
        /// </summary>
        /// <value> The minimum gps accuracy feet. </value>
        public static int MinGpsAccuracyFeet = 1320;

        /// <summary>
        ///   Gets the status.
        /// </summary>
        /// <value> The status. </value>
        public abstract PositionServiceStatus Status { get; }

        /// <summary>
        ///   Gets the position.
        /// </summary>
        /// <value> The position. </value>
        public abstract Position Position { get; }

        /// <summary>
        ///   Gets the sources.
        /// </summary>
        /// <value> The sources. </value>
        public abstract List<PositionSource> Sources { get; }

        /// <summary>
        ///   If the service for the app is authorized.
        /// </summary>
        /// <returns> </returns>
        /// <returns></returns>
        public abstract bool IsAuthorizedForApp();

        /// <summary>
        ///   If the service on the device is enabled.
        /// </summary>
        /// <returns> </returns>
        /// <returns></returns>
        public abstract bool IsEnabledForDevice();

        /// <summary>
        ///   Occurs when [location changed].
        /// </summary>
        /// <value> The location changed. </value>
        public event EventHandler<PositionServiceLocationChangedEventArgs> LocationChanged;

        /// <summary>
        ///   Posts the location changed.
        /// </summary>
        /// <param name="position"> The position. </param>
        /// <returns></returns>
        public void PostLocationChanged(Position position)
        {
            // The event subscribers are notified first, then the observable. Both get the same
            // position.
            LocationChanged?.Invoke(this, new PositionServiceLocationChangedEventArgs { Postion = position });

            _positionChanged.OnNext(position);
        }

        /// <summary>
        ///   The _status changed
        /// </summary>
        private readonly Subject<PositionServiceStatus> _statusChanged =
            new Subject<PositionServiceStatus>();

        /// <summary>
        ///   The _position changed
        /// </summary>
        private readonly Subject<Position> _positionChanged =
          new Subject<Position>();

        /// <summary>
        ///   Occurs when [status changed].
        /// </summary>
        /// <value> The status changed. </value>
        public event EventHandler<PositionServiceStatusChangedEventArgs> StatusChanged;

        /// <summary>
        ///   Posts the status changed.
        /// </summary>
        /// <param name="status"> The status. </param>
        /// <returns></returns>
        public void PostStatusChanged(PositionServiceStatus status)
        {
            // This logs the current Status property, not the status being posted.
            LogHost.Default.Info($"Location Status Changed : {Status}");

            StatusChanged?.Invoke(this, new PositionServiceStatusChangedEventArgs { Status = status });

            // A Subject does not replay, so subscribers only get statuses posted after they
            // subscribe.
            _statusChanged.OnNext(status);
        }

        /// <summary>
        /// Gets an observable of <see cref="PositionServiceStatus"/>.
        /// </summary>
        public IObservable<PositionServiceStatus> OnStatusChanged => _statusChanged;

        /// <summary>
        /// Like OnStatusChanged, this emits only positions posted after subscription, without any
        /// initial value.
        /// </summary>
        public IObservable<Position> OnPositionChanged => _positionChanged;

        /// <summary>
        ///   Starts the service.
        /// </summary>
        /// <returns></returns>
        public abstract void Start();

        /// <summary>
        ///   Stops the service.
        /// </summary>
        /// <returns></returns>
        public abstract void Stop();
    }
}
