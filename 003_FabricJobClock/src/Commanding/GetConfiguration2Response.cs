/*
 * Decodes and models the extended clock configuration reply: FromBytes slices a raw byte array at
 * the fixed offsets listed in the summary below into typed properties. Default builds a fresh
 * instance holding factory values, and IsDefault compares the current values against such an
 * instance. DEBUG is defined and then immediately undefined, so it is not defined for the rest of
 * this file. Nothing here checks the length, so the caller must pass at least 39 bytes.
 */
#define DEBUG
#undef DEBUG

using System;
using System.Lang;
using System.Linq;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Configuration
    /// 
    /// Byte 0 => IrDA enable state;
    /// Byte 1 => Bluetooth enable state
    /// Byte 2 => Touch hold-time;
    /// Byte 3 => WWVB enable state;
    /// Bytes 4-10 => Keytab range start;
    /// Bytes 11-17 => Keytab range stop;
    /// Byte 18 => Configuration Setting Byte
    ///     Bits 7-3 => Reserved
    ///     Bit 2 => TIME_SEND_REAL_TIME
    ///     Bit 1 => TIME_CLOCK_TIME_UTC
    ///     Bit 0 => COMPATIBILITY_MODE_ENABLED
    /// Bytes 19-22 => Last WWVB Sync Time
    /// Bytes 23-25 => UTC Time Zone Offset
    /// Bytes 26-27 => UTC DST Offset
    /// Bytes 28-31 => Lifetime Touch Count
    /// Bytes 32-33 => Time Change Threshold
    /// Bytes 34-37 => Bluetooth Pin
    /// Byte 38 => Discovery Timeout
    /// </summary>
    public class GetConfiguration2Response : ICommandResponse
    {
        public bool IrDAEnabled { get; set; }

        public bool BluetoothEnabled { get; set; }

        public byte TouchHoldTime { get; set; }

        public bool WwvmEnabled { get; set; }

        public byte[] KeytabRangeStart { get; set; }

        public byte[] KeytabRangeStop { get; set; }

        public bool CompatibilityModeEnabled { get; set; }

        public bool ClockTimeUtc { get; set; }

        public bool SendRealTime { get; set; }

        public DateTime LastWwvbSyncTime { get; set; }

        public int UtcTimeZoneOffset { get; set; }

        public int UtcDstOffset { get; set; }

        public int LifetimeTouchCount { get; set; }

        public int TimeChangeThreshold { get; set; }

        public char[] BluetoothPin { get; set; }

        public byte BluetoothDiscoveryTimeout { get; set; }

        /// <summary>
        /// The multi-byte integers go through BitConverter, which uses host byte order. On
        /// little-endian hardware, bytes 32-33 of 0x84 0x03 give a threshold of 900, and because
        /// the DST offset is read as a signed Int16, 0xFF 0xFF gives -1. Byte 18 is a bit field:
        /// for example 0x05 sets compatibility mode and real-time sending and clears clock-time
        /// UTC.
        /// </summary>
        public static ICommandResponse FromBytes(byte[] bytes)
        {
            // The enable flags count as true only for exactly 0x01, so any other value, such as
            // 0x02 or 0xFF, reads as false. Skip/Take produce new seven-byte arrays, so the keytab
            // properties do not share storage with the input. Reading bytes[38] throws
            // IndexOutOfRangeException for arrays shorter than 39 bytes.
            return new GetConfiguration2Response
            {
                IrDAEnabled = bytes[0] == 0x01,
                BluetoothEnabled = bytes[1] == 0x01,
                TouchHoldTime = bytes[2],
                WwvmEnabled = bytes[3] == 0x01,
                KeytabRangeStart = bytes.Skip(4).Take(7).ToArray(),
                KeytabRangeStop = bytes.Skip(11).Take(7).ToArray(),
                CompatibilityModeEnabled = (bytes[18] & 0x01) == 0x01, // Bit 0
                ClockTimeUtc = (bytes[18] & 0x02) == 0x02, // Bit 1
                SendRealTime = (bytes[18] & 0x04) == 0x04, // Bit 2
                LastWwvbSyncTime = Posix.FromPOSIX(bytes.Skip(19).Take(4).ToArray()),
                UtcTimeZoneOffset = bytes.Skip(23).Take(3).ToArray().ThreeBytesToInt32(),
                UtcDstOffset = BitConverter.ToInt16(bytes.Skip(26).Take(2).ToArray(), 0),
                LifetimeTouchCount = BitConverter.ToInt32(bytes.Skip(28).Take(4).ToArray(), 0),
                TimeChangeThreshold = BitConverter.ToInt16(bytes.Skip(32).Take(2).ToArray(), 0),
                BluetoothPin = bytes.Skip(34).Take(4).ToArray().ToAsciiString().ToCharArray(),
                BluetoothDiscoveryTimeout = bytes[38]
            };
        }

        /// <summary>
        /// Returns a new instance on every read, so callers can change the result freely. The
        /// keytab range runs from seven 0x00 bytes to seven 0xFF bytes, and the sync time is the
        /// Unix epoch built with unspecified DateTimeKind.
        /// </summary>
        public static GetConfiguration2Response Default
        {
            get
            {
                return new GetConfiguration2Response
                {
                    IrDAEnabled = true,
                    BluetoothEnabled = true,
                    TouchHoldTime = 5,
                    WwvmEnabled = false,
                    KeytabRangeStart = new byte[7],
                    KeytabRangeStop = new byte[7] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF },
                    CompatibilityModeEnabled = false,
                    ClockTimeUtc = false,
                    SendRealTime = false,
                    LastWwvbSyncTime = new DateTime(1970, 1, 1, 0, 0, 0),
                    UtcTimeZoneOffset = 0,
                    UtcDstOffset = 0,
                    LifetimeTouchCount = 0,
                    TimeChangeThreshold = 900,
                    BluetoothPin = new char[] { '5', '8', '1', '1' },
                    BluetoothDiscoveryTimeout = 60
                };
            }
        }
        /// <summary>
        /// Builds one Default and compares field by field. Arrays are compared with SequenceEqual
        /// because == on arrays compares references, and DateTime is compared with ==, which looks
        /// only at ticks and ignores Kind. LifetimeTouchCount is not part of the comparison, so any
        /// touch count can still report default. A null array property makes SequenceEqual throw
        /// ArgumentNullException.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                var defaultResponse = Default;
                return IrDAEnabled == defaultResponse.IrDAEnabled &&
                       BluetoothEnabled == defaultResponse.BluetoothEnabled &&
                       TouchHoldTime == defaultResponse.TouchHoldTime &&
                       WwvmEnabled == defaultResponse.WwvmEnabled &&
                       KeytabRangeStart.SequenceEqual(defaultResponse.KeytabRangeStart) &&
                       KeytabRangeStop.SequenceEqual(defaultResponse.KeytabRangeStop) &&
                       CompatibilityModeEnabled == defaultResponse.CompatibilityModeEnabled &&
                       ClockTimeUtc == defaultResponse.ClockTimeUtc &&
                       SendRealTime == defaultResponse.SendRealTime &&
                       LastWwvbSyncTime == defaultResponse.LastWwvbSyncTime &&
                       UtcTimeZoneOffset == defaultResponse.UtcTimeZoneOffset &&
                       UtcDstOffset == defaultResponse.UtcDstOffset &&
                       TimeChangeThreshold == defaultResponse.TimeChangeThreshold &&
                       BluetoothPin.SequenceEqual(defaultResponse.BluetoothPin) &&
                       BluetoothDiscoveryTimeout == defaultResponse.BluetoothDiscoveryTimeout;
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
