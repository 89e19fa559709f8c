// Stands in for Android.Bluetooth.LE.BluetoothLeScanner: reports the advertising simulated peripherals in range, again every scan interval, until stopped.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Android.Bluetooth.LE
{
	public sealed class BluetoothLeScanner
	{
		readonly Dictionary<ScanCallback, CancellationTokenSource> scans = new Dictionary<ScanCallback, CancellationTokenSource> ();

		internal BluetoothLeScanner () { }

		/// <summary>Starts a scan; the app scans without filters, so filters are not applied.</summary>
		public void StartScan (IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback)
		{
			var stop = new CancellationTokenSource ();
			lock (scans) {
				if (scans.ContainsKey (callback))
					return;
				scans [callback] = stop;
			}
			// Advertisements are heard more often the more eagerly the scan listens.
			var interval = settings?.ScanMode switch {
				ScanMode.LowLatency => 100,
				ScanMode.Balanced => 250,
				_ => 1000,
			};
			Task.Run (async () => {
				while (!stop.IsCancellationRequested) {
					foreach (var peripheral in BluetoothRadio.Advertising ()) {
						if (stop.IsCancellationRequested)
							return;
						callback.OnScanResult (ScanCallbackType.AllMatches, new ScanResult (new BluetoothDevice (peripheral), peripheral.Rssi));
					}
					try {
						await Task.Delay (interval, stop.Token);
					} catch (TaskCanceledException) {
						return;
					}
				}
			});
		}

		public void StopScan (ScanCallback callback)
		{
			lock (scans) {
				if (scans.Remove (callback, out var stop))
					stop.Cancel ();
			}
		}
	}
}
