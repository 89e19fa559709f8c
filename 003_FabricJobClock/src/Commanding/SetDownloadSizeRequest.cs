using System;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class SetDownloadSizeRequest : ICommandRequest
    {
        /// <summary>
        /// Records the clock sends before it waits for a LimitAck (0x0E).
        /// </summary>
        public int RecordCount { get; set; }

        /// <summary>
        /// Layout (chosen): opcode, then RecordCount as a 4-byte integer.
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new byte[5];
            bytes[0] = (byte)RequestCode.SetDownloadSize;
            Array.Copy(BitConverter.GetBytes(RecordCount), 0, bytes, 1, 4);
            return bytes;
        }

        /// <summary>
        /// Unlimited, like the DownloadSize default of the data requests, so the clock never waits.
        /// </summary>
        public static SetDownloadSizeRequest Default
        {
            get { return new SetDownloadSizeRequest { RecordCount = int.MaxValue }; }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
