// Stands in for the framework's Android.Resource ids and Android.Manifest permission names.
namespace Android
{
	/// <summary>
	/// Only the ids the app uses are defined; the framework's Android.Resource has many more.
	/// </summary>
	public static class Resource
	{
		public static class Attribute
		{
			public const int StateEnabled = 0x0101009e;
			public const int StatePressed = 0x010100a7;
		}

		public static class Color
		{
			public const int White = 0x0106000b;
		}

		public static class Id
		{
			public const int Content = 0x01020002;
			public const int Home = 0x0102002c;
			public const int Text1 = 0x01020014;
		}

		public static class Layout
		{
			public const int SimpleSpinnerItem = 0x01090008;
			public const int SimpleSpinnerDropDownItem = 0x01090009;
		}
	}

	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
			public const string BluetoothScan = "android.permission.BLUETOOTH_SCAN";
			public const string Camera = "android.permission.CAMERA";
			public const string RecordAudio = "android.permission.RECORD_AUDIO";
		}
	}
}
