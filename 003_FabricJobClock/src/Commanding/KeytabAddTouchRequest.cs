using System;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Stores a touch on the clock as if the keytab had been touched; used by the diagnostics.
    /// </summary>
    public class KeytabAddTouchRequest : ICommandRequest
    {
        public DateTime Timestamp { get; set; }

        public int KeytabFamilyCode { get; set; }

        /// <summary>
        /// The 6-byte button id, as Record.ButtonId returns it.
        /// </summary>
        public byte[] KeytabId { get; set; }

        /// <summary>
        /// Layout (chosen): opcode, then the 11-byte record the clock sends back: POSIX time (4),
        /// family code (1), button id (6).
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new byte[12];
            bytes[0] = (byte)RequestCode.KeytabAddTouch;
            Array.Copy(BitConverter.GetBytes(Timestamp.ToPOSIX()), 0, bytes, 1, 4);
            bytes[5] = (byte)KeytabFamilyCode;
            Array.Copy(KeytabId, 0, bytes, 6, 6);
            return bytes;
        }

        /// <summary>
        /// A touch now by a family 0x01 keytab with an all-zero id.
        /// </summary>
        public static KeytabAddTouchRequest Default
        {
            get { return new KeytabAddTouchRequest { Timestamp = DateTime.Now, KeytabFamilyCode = 0x01, KeytabId = new byte[6] }; }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
