/*
 * Encodes the bootloader request as the single byte 0x0C. There are no fields, so every instance,
 * Default included, yields the same freshly allocated one-byte array.
 */
#define DEBUG
#undef DEBUG

using System.Lang;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class InvokeBootloaderRequest : ICommandRequest
    {
        public byte[] ToBytes()
        {
            return new byte[] { 0x0C };
        }

        public static InvokeBootloaderRequest Default
        {
            get { return new InvokeBootloaderRequest(); }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
