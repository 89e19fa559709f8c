/*
 * Decodes one eleven-byte download record, the size GetDataCommand declares per packet.
 */
using System;
using System.Lang;
using System.Linq;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class Record
    {
        public DateTime Timestamp { get; set; }

        public int FamilyCode { get; set; }

        public byte[] ButtonId { get; set; }

        /// <summary>
        /// Bytes 0-3 go to FromPOSIX as the timestamp, byte 4 is the family code and bytes 5-10 are
        /// the six-byte button id. Fewer than five bytes throw an index exception, while five to
        /// ten bytes give a shorter ButtonId.
        /// </summary>
        public static Record FromBytes(byte[] bytes)
        {
            return new Record {
                Timestamp = bytes.FromPOSIX(),
                FamilyCode = bytes[4],
                ButtonId = bytes.Skip(5).Take(6).ToArray()
            };
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
