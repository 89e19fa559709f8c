/*
 * Builds the one-byte play-tones request; Default returns a new instance on each read.
 */
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class PlayTonesRequest : ICommandRequest
    {
        /// <summary>
        /// Layout (chosen): the opcode alone.
        /// </summary>
        public byte[] ToBytes()
        {
            // Always one byte, 0x09, matching RequestCode.PlayTones.
            return new byte[] { (byte)RequestCode.PlayTones };
        }

        public static PlayTonesRequest Default
        {
            get { return new PlayTonesRequest(); }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
