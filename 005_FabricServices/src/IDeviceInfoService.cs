/*
 * Read-only device facts: app version, platform, name, battery level, OS version, screen
 * resolution as a System.Drawing.Size, model and whether it is a tablet.
 */
using System.Drawing;

namespace Fabric.Services
{
	public interface IDeviceInfoService
	{
		System.Version AppVersion { get; }
		DevicePlatform Platform { get; }
		string Name { get; }
		float BatteryLevel { get; }
		string OperatingSystemVersion { get; }
		Size ScreenResolution { get; }
		string Model { get; }
		bool IsTablet { get; }
	}
}
