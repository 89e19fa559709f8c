/*
 * Keeps a custom configuration block as raw bytes without interpreting them.
 */
#define DEBUG
#undef DEBUG

using System;
using System.Linq;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class GetCustomConfigurationResponse : ICommandResponse
    {
        public byte[] ConfigurationData { get; set; }

        /// <summary>
        /// Stores the caller's array itself, with no copy or length check, so later changes to that
        /// array show through ConfigurationData.
        /// </summary>
        public static ICommandResponse FromBytes(byte[] bytes)
        {
            return new GetCustomConfigurationResponse
            {
                ConfigurationData = bytes
            };
        }

        public static GetCustomConfigurationResponse Default
        {
            get { return new GetCustomConfigurationResponse { ConfigurationData = new byte[62] }; }
        }

        /// <summary>
        /// True only for exactly 62 zero bytes: a shorter or longer all-zero array fails
        /// SequenceEqual, and a null ConfigurationData throws ArgumentNullException.
        /// </summary>
        public bool IsDefault
        {
            get { return this.ConfigurationData.SequenceEqual(GetCustomConfigurationResponse.Default.ConfigurationData); }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
