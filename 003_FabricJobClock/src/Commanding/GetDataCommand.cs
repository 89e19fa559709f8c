/*
 * Collects records streamed by the device: each packet is decoded into a Record and appended to a
 * GetDataResponse until a record with family code 0 arrives. When the request sets a download
 * size, the writer supplied through SetWriter sends 0x0E after every full batch to tell the device
 * more data can be accepted.
 */
using System;

namespace Fabric.JobClock.Commanding
{
    public class GetDataCommand : Command, ICommandWithWriter
    {
        public GetDataCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public GetDataCommand()
            : this(GetUncollectedDataRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            get { return 11; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        /// <summary>
        /// Creates the response lazily on the first packet, so one command instance accumulates
        /// records across many calls. The terminating record with family code 0 is never added to
        /// the list.
        /// </summary>
        public override void ProcessPacket(byte[] bytes)
        {
            if (this.Response == null)
            {
                this.Response = new GetDataResponse();
            }

            var record = Fabric.JobClock.Commanding.Record.FromBytes(bytes);

            if (record.FamilyCode == 0x00)
            {
                this.IsComplete = true;
            }
            else
            {
                ((GetDataResponse)this.Response).Records.Add(record);
            }

            if (!this.IsComplete)
            {
                var request = this.Request as GetUncollectedDataRequest;
                if (request != null)
                {
                    // With DownloadSize 16, 0x0E is written after the 16th, 32nd and every later
                    // multiple; with the default of int.MaxValue it is effectively never written.
                    // SetWriter must be called before a batch fills, and DownloadSize must be
                    // positive or the modulo throws.
                    if (((GetDataResponse)this.Response).Records.Count > 0 &&
                        ((GetDataResponse)this.Response).Records.Count % request.DownloadSize == 0)
                    {
                        // Send LimitAck (0x0E)
                        _writer(new byte[] { 0x0E });
                    }
                }
            }

            if (!this.IsComplete)
            {
                var request = this.Request as GetSpecificDataRequest;
                if (request != null)
                {
                    if (((GetDataResponse)this.Response).Records.Count > 0 &&
                        ((GetDataResponse)this.Response).Records.Count % request.DownloadSize == 0)
                    {
                        // Send LimitAck (0x0E)
                        _writer(new byte[] { 0x0E });
                    }
                }
            }
        }

        private Action<byte[]> _writer;
        public void SetWriter(Action<byte[]> writer)
        {
            _writer = writer;
        }
    }
}
