// Stands in for Android.Bluetooth.LE.ScanCallback and ScanResult: what a scan reports for each advertisement heard.
namespace Android.Bluetooth.LE
{
	public abstract class ScanCallback
	{
		public virtual void OnScanResult (ScanCallbackType callbackType, ScanResult result) { }
	}

	public sealed class ScanResult
	{
		internal ScanResult (BluetoothDevice device, int rssi)
		{
			Device = device;
			Rssi = rssi;
		}

		public BluetoothDevice Device { get; }

		public int Rssi { get; }
	}

	public enum ScanCallbackType
	{
		AllMatches = 1,
	}
}
