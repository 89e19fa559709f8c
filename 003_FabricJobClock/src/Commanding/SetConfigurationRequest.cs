/*
 * Packs the writable basic settings into a four-byte request: opcode, two raw bytes, then a flag
 * byte. Default copies its fields from GetConfigurationResponse.Default.
 */
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class SetConfigurationRequest : ICommandRequest
    {
        public byte StutterTimeout { get; set; }

        public byte LowBatteryThreshold { get; set; }

        public bool IsLowBatteryIndicationEnabled { get; set; }

        public bool IsIdleIndicationEnabled { get; set; }

        public bool IsReadIndicationEnabled { get; set; }

        public bool IsDownloadIndicationEnabled { get; set; }

        /// <summary>
        /// Layout (chosen): opcode, then the writable bytes 4-6 of the GetConfiguration reply:
        /// stutter timeout, low-battery threshold, indication flags in bits 0-3.
        /// </summary>
        public byte[] ToBytes()
        {
            // Each flag owns one bit; idle and download indication alone give 0x02 | 0x08 = 0x0A,
            // and all four give 0x0F.
            var flags = (IsLowBatteryIndicationEnabled ? 0x01 : 0) |
                        (IsIdleIndicationEnabled ? 0x02 : 0) |
                        (IsReadIndicationEnabled ? 0x04 : 0) |
                        (IsDownloadIndicationEnabled ? 0x08 : 0);
            // Byte 0 is 0x01 (RequestCode.SetConfiguration); the result is always four bytes long.
            return new byte[] { (byte)RequestCode.SetConfiguration, StutterTimeout, LowBatteryThreshold, (byte)flags };
        }

        /// <summary>
        /// The factory settings, as in GetConfigurationResponse.Default.
        /// </summary>
        public static SetConfigurationRequest Default
        {
            get
            {
                // Fetched once, then each of the six fields is copied from it.
                var defaultResponse = GetConfigurationResponse.Default;
                return new SetConfigurationRequest
                {
                    StutterTimeout = defaultResponse.StutterTimeout,
                    LowBatteryThreshold = defaultResponse.LowBatteryThreshold,
                    IsLowBatteryIndicationEnabled = defaultResponse.IsLowBatteryIndicationEnabled,
                    IsIdleIndicationEnabled = defaultResponse.IsIdleIndicationEnabled,
                    IsReadIndicationEnabled = defaultResponse.IsReadIndicationEnabled,
                    IsDownloadIndicationEnabled = defaultResponse.IsDownloadIndicationEnabled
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
