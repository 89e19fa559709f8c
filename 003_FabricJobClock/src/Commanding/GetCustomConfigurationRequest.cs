/*
 * Holds the number of the block to read and encodes it after the byte 0x14.
 */
#define DEBUG
#undef DEBUG

using System.Lang;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class GetCustomConfigurationRequest : ICommandRequest
    {
        public byte BlockNumber { get; set; }

        /// <summary>
        /// Always returns two bytes, the request byte then the block number; Default, with block 0,
        /// gives { 0x14, 0x00 }.
        /// </summary>
        public byte[] ToBytes()
        {
            return new byte[] { 0x14, BlockNumber };
        }

        public static GetCustomConfigurationRequest Default
        {
            get { return new GetCustomConfigurationRequest { BlockNumber = 0x00 }; }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
