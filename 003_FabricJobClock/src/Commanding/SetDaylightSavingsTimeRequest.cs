using System;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class SetDaylightSavingsTimeRequest : ICommandRequest
    {
        public DateTime ForwardTime { get; set; }

        /// <summary>
        /// Seconds the clock moves forward at ForwardTime, e.g. 3600.
        /// </summary>
        public int ForwardDelta { get; set; }

        public DateTime BackwardTime { get; set; }

        public int BackwardDelta { get; set; }

        /// <summary>
        /// Layout (chosen): opcode, then the 12 bytes GetDaylightSavingsTime reads back: forward time
        /// (4), forward delta (2), backward time (4), backward delta (2).
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new byte[13];
            bytes[0] = (byte)RequestCode.SetDaylightSavingsTime;
            Array.Copy(BitConverter.GetBytes(ForwardTime.ToPOSIX()), 0, bytes, 1, 4);
            Array.Copy(BitConverter.GetBytes((ushort)ForwardDelta), 0, bytes, 5, 2);
            Array.Copy(BitConverter.GetBytes(BackwardTime.ToPOSIX()), 0, bytes, 7, 4);
            Array.Copy(BitConverter.GetBytes((ushort)BackwardDelta), 0, bytes, 11, 2);
            return bytes;
        }

        /// <summary>
        /// The factory setting: every field all 0xFF, which the clock reads as no transitions.
        /// </summary>
        public static SetDaylightSavingsTimeRequest Default
        {
            get
            {
                return new SetDaylightSavingsTimeRequest
                {
                    ForwardTime = Posix.FromPOSIX(uint.MaxValue),
                    ForwardDelta = ushort.MaxValue,
                    BackwardTime = Posix.FromPOSIX(uint.MaxValue),
                    BackwardDelta = ushort.MaxValue
                };
            }
        }

        /// <summary>
        /// Turns daylight-saving changes off, which is the factory setting.
        /// </summary>
        public static SetDaylightSavingsTimeRequest Disable
        {
            get { return Default; }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
