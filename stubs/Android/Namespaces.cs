// Stands in for Android namespaces the app only imports (no member is called): one type each, so that their using directives resolve.
namespace Android.Net.Wifi
{
	public class WifiManager : Java.Lang.Object { }
}

namespace Android.Hardware.Lights
{
	public class LightsManager : Java.Lang.Object { }
}

namespace Android.Gms.Tasks
{
	public interface IOnCompleteListener : Android.Runtime.IJavaObject { }
}

namespace AndroidX.Core.Text
{
	public static class HtmlCompat { }
}
