#define DEBUG
#undef DEBUG

using System;
using System.Lang;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class GetSpecificDataRequest : ICommandRequest
    {
        // Some commands can have a limited amount of response data e.g. the device will 
        // only buffer a limited amount of data; at some point we need a way to let
        // the device know we're ready to accept more data. 
        // -- However, some commands can have an unlimited amount of response
        // data and for the case of this command, DownloadSize means nothing.
        // Therefore, here, we set DownloadSize to unlimited (Int.MaxValue).
        public int DownloadSize { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime StopDateTime { get; set; }

        public GetSpecificDataRequest()
            : base()
        {
            this.DownloadSize = int.MaxValue;
        }

        public byte[] ToBytes()
        {
            // Nine bytes: opcode 0x06, then the start and stop times as 4-byte POSIX values in
            // host byte order.
            var bytes = new byte[9];
            bytes[0] = 0x06;
            Array.Copy(BitConverter.GetBytes(StartDateTime.ToPOSIX()), 0, bytes, 1, 4);
            Array.Copy(BitConverter.GetBytes(StopDateTime.ToPOSIX()), 0, bytes, 5, 4);
            return bytes;
        }

        public static GetSpecificDataRequest Default
        {
            get
            {
                // Defaults to the last seven days up to now, in local time as given by
                // DateTime.Now.
                return new GetSpecificDataRequest
                {
                    StartDateTime = DateTime.Now.Subtract(new TimeSpan(7, 0, 0, 0)),
                    StopDateTime = DateTime.Now
                };
            }
        }

        #region Override

        public override string ToString()
        {
            return this.ReportAllProperties();
        }

        #endregion
    }
}
