using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class SetConfigurationResponse : ICommandResponse
    {
        /// <summary>
        /// The clock answers with the ACK alone, so there is nothing to decode.
        /// </summary>
        public static ICommandResponse FromBytes(byte[] bytes)
        {
            return new SetConfigurationResponse();
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
