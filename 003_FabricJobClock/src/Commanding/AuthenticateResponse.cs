/*
 * Decodes the 8-byte authenticate reply into four status flags, the device's timestamp, a voltage
 * and a count, and offers a Default value plus an IsDefault check against it.
 */
using Fabric.Base;
using System;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for AuthenticateResponse
    /// </summary>
    public class AuthenticateResponse : ICommandResponse
    {
        public bool IsAuthenticated { get; set; }

        public bool IsEepromError { get; set; }

        public bool IsDeviceReset { get; set; }

        public bool IsClockReset { get; set; }

        // The JobClock's timestamp when the command started executing
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Scaled from one raw byte onto the range 0–3.3: raw 255 gives 3.3, and raw 128 gives
        /// about 1.66.
        /// </summary>
        public double Voltage { get; set; }

        /// <summary>
        /// Read with BitConverter, so the byte order of bytes 6–7 follows the host platform.
        /// </summary>
        public int UncollectedCount { get; set; }

        public static ICommandResponse FromBytes(byte[] bytes)
        {
            // Byte 0 carries the flags in bits 0x1 (authenticated), 0x2 (EEPROM error), 0x4
            // (device reset) and 0x8 (clock reset). The timestamp is read from offset 1, byte 5
            // holds the voltage, and bytes 6–7 hold the count, so bytes needs at least 8 entries.
            var response = new AuthenticateResponse
            {
                IsAuthenticated = (bytes[0] & 0x1) == 0x01,
                IsEepromError = (bytes[0] & 0x2) == 0x02,
                IsDeviceReset = (bytes[0] & 0x4) == 0x04,
                IsClockReset = (bytes[0] & 0x8) == 0x08,
                DateTime = Posix.FromPOSIX(bytes, 1),
                Voltage = (bytes[5] / 255.0) * 3.3,
                UncollectedCount = BitConverter.ToUInt16(bytes, 6)
            };

            return response;
        }

        public static AuthenticateResponse Default => new AuthenticateResponse
        {
            IsAuthenticated = true,
            IsEepromError = false,
            IsDeviceReset = false,
            IsClockReset = true,
            DateTime = new System.DateTime(1970, 1, 1),
            Voltage = 3.3,
            UncollectedCount = 0
        };

        /// <summary>
        /// Compares only some fields: it ignores IsClockReset and DateTime, and accepts any Voltage
        /// up to 3.3 rather than exactly 3.3.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                var defaultValue = AuthenticateResponse.Default;
                return IsAuthenticated == defaultValue.IsAuthenticated &&
                        IsEepromError == defaultValue.IsEepromError &&
                        IsDeviceReset == defaultValue.IsDeviceReset &&
                        Voltage <= defaultValue.Voltage &&
                        UncollectedCount == defaultValue.UncollectedCount;
            }
        }

        public override string ToString()
        {
            return this.ReportAllProperties();
        }
    }
}
