/*
 * Position tracking with a status. Start and Stop control it, Status and Position give the latest
 * state, and changes arrive both as classic events and as Rx observables. PositionServiceStatus
 * has five distinct values, and every later member is a second name for one of them.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;

namespace Fabric.Services
{
    /// <summary>
    /// Because second names share values, a switch cannot list both Ready and Accurate as cases,
    /// and ToString on a shared value may give either name.
    /// </summary>
    public enum PositionServiceStatus
    {
        Accurate,
        Inaccurate,
        DeviceOff,
        Unauthorized,
        NoPosition,
        // Second names the Blazor pages (002) use.
        FixAcquired = Accurate,
        Acquiring = NoPosition,
        Denied = Unauthorized,
        // Second names the Android position service (007) uses.
        UnauthorizedForApp = Unauthorized,
        DisabledForDevice = DeviceOff,
        Ready = Accurate,
        NoSignal = NoPosition
    }

	public interface IPositionService
	{
        /// <summary>
        /// Two change channels exist: these events and the IObservable properties below.
        /// </summary>
        event EventHandler<PositionServiceStatusChangedEventArgs> StatusChanged;
        event EventHandler<PositionServiceLocationChangedEventArgs> LocationChanged;

        IObservable<PositionServiceStatus> OnStatusChanged { get; }
        IObservable<Position> OnPositionChanged { get; }

		PositionServiceStatus Status { get; }

        bool IsAuthorizedForApp();
        bool IsEnabledForDevice();

		Position Position { get; }

		List<PositionSource> Sources { get; }

        void Start();
		void Stop();
	}
}
