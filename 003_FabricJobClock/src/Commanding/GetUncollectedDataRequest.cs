#define DEBUG
#undef DEBUG

using System.Lang;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class GetUncollectedDataRequest : ICommandRequest
    {
        // Some commands can have a limited amount of response data e.g. the device will 
        // only buffer a limited amount of data; at some point we need a way to let
        // the device know we're ready to accept more data. 
        // -- However, some commands can have an unlimited amount of response
        // data and for the case of this command, DownloadSize means nothing.
        // Therefore, here, we set DownloadSize to unlimited (Int.MaxValue).
        public int DownloadSize { get; set; }

        public GetUncollectedDataRequest()
            : base()
        {
            // int.MaxValue effectively turns off the 0x0E limit acknowledgement in GetDataCommand.
            this.DownloadSize = int.MaxValue;
        }

        public byte[] ToBytes()
        {
            // Opcode 0x04 asks for records not yet collected.
            return new byte[] { 0x04 };
        }

        public static GetUncollectedDataRequest Default
        {
            get { return new GetUncollectedDataRequest(); }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
