/*
 * Carries no data: the bootloader reply only marks the command as finished.
 */
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class InvokeBootloaderResponse : ICommandResponse
    {
        /// <summary>
        /// Ignores its argument entirely, so any packet, even an empty or null one, yields a new
        /// empty response.
        /// </summary>
        public static ICommandResponse FromBytes(byte[] bytes)
        {
            return new InvokeBootloaderResponse();
        }
        public static InvokeBootloaderResponse Default
        {
            get { return new InvokeBootloaderResponse(); }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
