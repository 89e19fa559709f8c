// Stands in for Android.Bluetooth.LE.ScanSettings (with its Builder), ScanMode and ScanFilter: how a scan listens.
namespace Android.Bluetooth.LE
{
	public sealed class ScanSettings
	{
		ScanSettings (ScanMode scanMode) { ScanMode = scanMode; }

		public ScanMode ScanMode { get; }

		public sealed class Builder
		{
			ScanMode scanMode = ScanMode.LowPower;

			public Builder SetScanMode (ScanMode scanMode)
			{
				this.scanMode = scanMode;
				return this;
			}

			public ScanSettings Build () => new ScanSettings (scanMode);
		}
	}

	public enum ScanMode
	{
		Opportunistic = -1,
		LowPower = 0,
		Balanced = 1,
		LowLatency = 2,
	}

	/// <summary>A condition an advertisement must meet to be reported.</summary>
	public sealed class ScanFilter
	{
	}
}
