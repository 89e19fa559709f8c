// Stands in for Android.Bluetooth.BluetoothAdapter: the phone's radio, whose LE scanner finds the simulated peripherals in range.
namespace Android.Bluetooth
{
	public sealed class BluetoothAdapter
	{
		BluetoothAdapter () { }

		/// <summary>The phone's one adapter.</summary>
		public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter ();

		/// <summary>The stand-in's radio is always switched on.</summary>
		public bool IsEnabled => true;

		public Android.Bluetooth.LE.BluetoothLeScanner BluetoothLeScanner { get; } = new Android.Bluetooth.LE.BluetoothLeScanner ();
	}
}
