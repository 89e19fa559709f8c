using System;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class SetTimeRequest : ICommandRequest
    {
        /// <summary>
        /// The clock keeps local wall time, so callers pass DateTime.Now.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Layout (chosen): opcode, then the time as 4-byte POSIX seconds.
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new byte[5];
            bytes[0] = (byte)RequestCode.SetTime;
            Array.Copy(BitConverter.GetBytes(DateTime.ToPOSIX()), 0, bytes, 1, 4);
            return bytes;
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
