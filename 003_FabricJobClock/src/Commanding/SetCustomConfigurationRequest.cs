using System;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class SetCustomConfigurationRequest : ICommandRequest
    {
        /// <summary>
        /// The block to write, as GetCustomConfigurationRequest.BlockNumber reads it; block 0 unless
        /// set.
        /// </summary>
        public byte BlockNumber { get; set; }

        /// <summary>
        /// The 62 bytes of the block.
        /// </summary>
        public byte[] ConfigurationData { get; set; }

        /// <summary>
        /// Layout (chosen): opcode, block number, then the 62 data bytes; 64 bytes, written in several
        /// chunks.
        /// </summary>
        public byte[] ToBytes()
        {
            var bytes = new byte[64];
            bytes[0] = (byte)RequestCode.SetCustomConfiguration;
            bytes[1] = BlockNumber;
            Array.Copy(ConfigurationData, 0, bytes, 2, 62);
            return bytes;
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
