using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for GetConfiguration2Request.
    /// </summary>
    public class GetConfiguration2Request : ICommandRequest
    {
        /// <summary>
        /// Serialize to a packet array suitable for sending over bluetooth to the JobClock
        /// </summary>
        public byte[] ToBytes()
        {
            // A single request-code byte; the reply is 39 bytes after the ACK.
            return new byte[] { (byte)RequestCode.GetConfiguration2 };
        }

        public static GetConfiguration2Request Default => new GetConfiguration2Request();

        public override string ToString()
        {
            return this.ReportAllProperties();
        }
    }
}
