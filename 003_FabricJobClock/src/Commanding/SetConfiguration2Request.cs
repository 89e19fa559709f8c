/*
 * Packs the second configuration block into a 40-byte request: opcode, then each field at a fixed
 * offset, with the gaps left zero. Integers are copied with BitConverter, so their byte order is
 * the machine's, little-endian on common hardware.
 */
using System;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class SetConfiguration2Request : ICommandRequest
    {
        public bool IrDAEnabled { get; set; }

        public bool BluetoothEnabled { get; set; }

        public byte TouchHoldTime { get; set; }

        public bool WwvmEnabled { get; set; }

        /// <summary>
        /// Needs at least 7 bytes; ToBytes copies exactly 7 and throws if fewer are given.
        /// </summary>
        public byte[] KeytabRangeStart { get; set; }

        public byte[] KeytabRangeStop { get; set; }

        public bool CompatibilityModeEnabled { get; set; }

        public bool ClockTimeUtc { get; set; }

        public bool SendRealTime { get; set; }

        /// <summary>
        /// Only the low three bytes are sent, so the value must fit in 24 bits signed.
        /// </summary>
        public int UtcTimeZoneOffset { get; set; }

        public int UtcDstOffset { get; set; }

        public int TimeChangeThreshold { get; set; }

        /// <summary>
        /// Needs at least 4 characters; each is cut to its low byte when packed.
        /// </summary>
        public char[] BluetoothPin { get; set; }

        public byte BluetoothDiscoveryTimeout { get; set; }

        /// <summary>
        /// Layout (chosen): opcode, then the 39-byte layout of the GetConfiguration2 reply. The
        /// read-only fields, last WWVB sync (bytes 19-22) and lifetime touch count (28-31), are
        /// sent as zeros and the clock ignores them.
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new byte[40];
            bytes[0] = (byte)RequestCode.SetConfiguration2;
            bytes[1] = (byte)(IrDAEnabled ? 0x01 : 0x00);
            bytes[2] = (byte)(BluetoothEnabled ? 0x01 : 0x00);
            bytes[3] = TouchHoldTime;
            bytes[4] = (byte)(WwvmEnabled ? 0x01 : 0x00);
            // Bytes 5-11 and 12-18 take the two 7-byte keytab ids.
            Array.Copy(KeytabRangeStart, 0, bytes, 5, 7);
            Array.Copy(KeytabRangeStop, 0, bytes, 12, 7);
            // Bit flags: compatibility mode plus real-time sending, with local clock time, give
            // 0x01 | 0x04 = 0x05.
            bytes[19] = (byte)((CompatibilityModeEnabled ? 0x01 : 0) | (ClockTimeUtc ? 0x02 : 0) | (SendRealTime ? 0x04 : 0));
            // An offset of -18000 is 0xFFFFB9B0, which a little-endian machine copies as B0 B9 FF,
            // dropping the top byte.
            Array.Copy(BitConverter.GetBytes(UtcTimeZoneOffset), 0, bytes, 24, 3);
            // Cast to short, so only the low 16 bits survive; bytes 29-32 stay zero.
            Array.Copy(BitConverter.GetBytes((short)UtcDstOffset), 0, bytes, 27, 2);
            Array.Copy(BitConverter.GetBytes((short)TimeChangeThreshold), 0, bytes, 33, 2);
            // The pin characters go to bytes 35-38 in order.
            for (var i = 0; i < 4; i++)
            {
                bytes[35 + i] = (byte)BluetoothPin[i];
            }
            bytes[39] = BluetoothDiscoveryTimeout;
            return bytes;
        }

        /// <summary>
        /// The factory settings, as in GetConfiguration2Response.Default.
        /// </summary>
        public static SetConfiguration2Request Default
        {
            get
            {
                // Read once; each field is then assigned from it, the two range arrays and the pin
                // by reference.
                var defaultResponse = GetConfiguration2Response.Default;
                return new SetConfiguration2Request
                {
                    IrDAEnabled = defaultResponse.IrDAEnabled,
                    BluetoothEnabled = defaultResponse.BluetoothEnabled,
                    TouchHoldTime = defaultResponse.TouchHoldTime,
                    WwvmEnabled = defaultResponse.WwvmEnabled,
                    KeytabRangeStart = defaultResponse.KeytabRangeStart,
                    KeytabRangeStop = defaultResponse.KeytabRangeStop,
                    CompatibilityModeEnabled = defaultResponse.CompatibilityModeEnabled,
                    ClockTimeUtc = defaultResponse.ClockTimeUtc,
                    SendRealTime = defaultResponse.SendRealTime,
                    UtcTimeZoneOffset = defaultResponse.UtcTimeZoneOffset,
                    UtcDstOffset = defaultResponse.UtcDstOffset,
                    TimeChangeThreshold = defaultResponse.TimeChangeThreshold,
                    BluetoothPin = defaultResponse.BluetoothPin,
                    BluetoothDiscoveryTimeout = defaultResponse.BluetoothDiscoveryTimeout
                };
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
