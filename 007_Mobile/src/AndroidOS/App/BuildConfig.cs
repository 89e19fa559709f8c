/*
 * Holds one static, writable build-type string, set to "Release".
 */
namespace Mobile.AndroidOS.App
{
    public class BuildConfig
    {
        public static string BuildType = "Release";
    }
}
