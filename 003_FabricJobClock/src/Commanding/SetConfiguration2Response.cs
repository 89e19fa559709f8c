using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class SetConfiguration2Response : ICommandResponse
    {
        /// <summary>
        /// The clock answers with the ACK alone, so there is nothing to decode.
        /// </summary>
        public static ICommandResponse FromBytes(byte[] bytes)
        {
            return new SetConfiguration2Response();
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
