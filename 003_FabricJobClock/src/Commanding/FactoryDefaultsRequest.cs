/*
 * Builds the one-byte factory-defaults command from RequestCode.FactoryDefaults. Default returns a
 * new instance, and ToString reports all properties through ReportAllProperties.
 */
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for FactoryDefaultsRequest.
    /// </summary>
    public class FactoryDefaultsRequest : ICommandRequest
    {
        public byte[] ToBytes()
        {
            return new byte[] { (byte)RequestCode.FactoryDefaults };
        }

        public static FactoryDefaultsRequest Default => new FactoryDefaultsRequest();

        public override string ToString()
        {
            return this.ReportAllProperties();
        }
    }
}
