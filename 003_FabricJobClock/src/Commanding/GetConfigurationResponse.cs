/*
 * Decodes the ten-byte configuration reply into device id, timing, battery, indication and version
 * properties. Default supplies factory values, and IsDefault reports whether an active device
 * still carries those factory settings.
 */
using System;
using System.Lang;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class GetConfigurationResponse : ICommandResponse
    {
        public uint DeviceId { get; set; }

        public byte StutterTimeout { get; set; }

        public byte LowBatteryThreshold { get; set; }

        public bool IsLowBatteryIndicationEnabled { get; set; }

        public bool IsIdleIndicationEnabled { get; set; }

        public bool IsReadIndicationEnabled { get; set; }

        public bool IsDownloadIndicationEnabled { get; set; }

        public int FirmwareVersion { get; set; }

        public int Model { get; set; }

        public int HardwareVersion { get; set; }

        /// <summary>
        /// Reads DeviceId from bytes 0-3 in host byte order via BitConverter.ToUInt32 and each
        /// remaining field from a single byte, so at least ten bytes are required or an index
        /// exception follows. Byte 6 is a bit field: 0x07 sets low-battery, idle and read
        /// indication and clears download indication, which matches Default.
        /// </summary>
        public static ICommandResponse FromBytes(byte[] bytes)
        {
            return new GetConfigurationResponse
            {
                DeviceId = BitConverter.ToUInt32(bytes, 0),
                StutterTimeout = bytes[4],
                LowBatteryThreshold = bytes[5],
                IsLowBatteryIndicationEnabled = ((bytes[6] & 0x01) == 0x01),
                IsIdleIndicationEnabled = ((bytes[6] & 0x02) == 0x02),
                IsReadIndicationEnabled = ((bytes[6] & 0x04) == 0x04),
                IsDownloadIndicationEnabled = ((bytes[6] & 0x08) == 0x08),
                FirmwareVersion = bytes[7],
                Model = bytes[8],
                HardwareVersion = bytes[9],
            };
        }

        /// <summary>
        /// Builds a new instance on every read, so callers may modify it without affecting later
        /// calls.
        /// </summary>
        public static GetConfigurationResponse Default
        {
            get
            {
                return new GetConfigurationResponse()
                {
                    // NOTE: DeviceId is zero means the item is inactive.
                    DeviceId = 0,
                    StutterTimeout = 2,
                    LowBatteryThreshold = 0xBC,
                    IsLowBatteryIndicationEnabled = true,
                    IsIdleIndicationEnabled = true,
                    IsReadIndicationEnabled = true,
                    IsDownloadIndicationEnabled = false,
                    FirmwareVersion = 25,
                    Model = 2,
                    HardwareVersion = 3,
                };
            }
        }

        /// <summary>
        /// Requires a non-zero DeviceId, then compares the stutter timeout, the battery threshold
        /// and the four indication flags against Default. Firmware version, model and hardware
        /// version are not compared, so a device reporting different versions can still count as
        /// default.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                var defaultResponse = Default;

                return this.DeviceId != 0 &&
                       this.StutterTimeout == defaultResponse.StutterTimeout &&
                       this.LowBatteryThreshold == defaultResponse.LowBatteryThreshold &&
                       this.IsLowBatteryIndicationEnabled == defaultResponse.IsLowBatteryIndicationEnabled &&
                       this.IsIdleIndicationEnabled == defaultResponse.IsIdleIndicationEnabled &&
                       this.IsReadIndicationEnabled == defaultResponse.IsReadIndicationEnabled &&
                       this.IsDownloadIndicationEnabled == defaultResponse.IsDownloadIndicationEnabled;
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
