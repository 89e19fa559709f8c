/*
 * Encodes the daylight saving read as the single byte 0x10. With no fields, Default is just a new
 * instance, and every call returns a fresh one-byte array.
 */
#define DEBUG
#undef DEBUG

using System.Lang;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class GetDaylightSavingsTimeRequest : ICommandRequest
    {
        public byte[] ToBytes()
        {
            return new byte[] { 0x10 };
        }

        public static GetDaylightSavingsTimeRequest Default
        {
            get { return new GetDaylightSavingsTimeRequest(); }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
