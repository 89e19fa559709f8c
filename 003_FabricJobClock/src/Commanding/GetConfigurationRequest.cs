/*
 * Encodes the configuration read as the single byte 0x03. The class has no fields, so every
 * instance, Default included, returns the same one-byte array, freshly allocated on each call.
 */
#define DEBUG
#undef DEBUG

using System.Lang;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class GetConfigurationRequest : ICommandRequest
    {
        public byte[] ToBytes()
        {
            return new byte[] { 0x03 };
        }

        public static GetConfigurationRequest Default
        {
            get { return new GetConfigurationRequest(); }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
