/*
 * Decodes the daylight saving reply into a forward and a backward transition, each a time plus a
 * 16-bit delta, and treats an all-0xFF reply as the default.
 */
#define DEBUG
#undef DEBUG

using System;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class GetDaylightSavingsTimeResponse : ICommandResponse
    {
        public DateTime ForwardTime { get; set; }

        public int ForwardDelta { get; set; }

        public DateTime BackwardTime { get; set; }

        public int BackwardDelta { get; set; }

        /// <summary>
        /// Bytes 0-3 and 6-9 are the two times passed to FromPOSIX, and bytes 4-5 and 10-11 are the
        /// deltas, read as unsigned 16-bit values in host byte order. The input therefore needs at
        /// least twelve bytes.
        /// </summary>
        public static GetDaylightSavingsTimeResponse FromBytes(byte[] bytes)
        {
            return new GetDaylightSavingsTimeResponse
            {
                ForwardTime = bytes.FromPOSIX(),
                ForwardDelta = BitConverter.ToUInt16(bytes, 4),
                BackwardTime = bytes.FromPOSIX(offset: 6),
                BackwardDelta = BitConverter.ToUInt16(bytes, 10)
            };
        }

        /// <summary>
        /// Decoding twelve 0xFF bytes makes both deltas 65535, and a new instance is produced on
        /// every read.
        /// </summary>
        public static GetDaylightSavingsTimeResponse Default
        {
            get
            {
                return GetDaylightSavingsTimeResponse.FromBytes(new byte[] {
                    0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
                    0xFF, 0xFF, 0xFF, 0xFF
                });
            }
        }

        /// <summary>
        /// Compares all four fields against a freshly decoded Default; DateTime == compares ticks
        /// only.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                var defaultResponse = GetDaylightSavingsTimeResponse.Default;

                return
                    this.ForwardTime == defaultResponse.ForwardTime &&
                    this.ForwardDelta == defaultResponse.ForwardDelta &&
                    this.BackwardTime == defaultResponse.BackwardTime &&
                    this.BackwardDelta == defaultResponse.BackwardDelta;
            }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
