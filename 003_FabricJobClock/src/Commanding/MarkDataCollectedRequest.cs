using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class MarkDataCollectedRequest : ICommandRequest
    {
        /// <summary>
        /// Layout (chosen): the opcode alone; the clock marks every stored record collected.
        /// </summary>
        public byte[] ToBytes()
        {
            return new byte[] { (byte)RequestCode.MarkDataCollected };
        }

        public static MarkDataCollectedRequest Default
        {
            get { return new MarkDataCollectedRequest(); }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
