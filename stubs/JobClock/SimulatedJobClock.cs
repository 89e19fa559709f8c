// Stands in for a JobClock: a simulated clock with its settings and touch records, reached over the Bluetooth stand-in's UART-style service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Bluetooth;
using Fabric.JobClock.Commanding;

namespace JobClock.Simulator;

/// <summary>
/// Requests arrive on the write characteristic in chunks of up to 20 bytes and are framed by the
/// length each opcode has. Every request is answered with the ACK (0x08) and its reply, notified in
/// chunks of up to 20 bytes. Times are POSIX seconds of local wall time.
/// </summary>
public class SimulatedJobClock : SimulatedPeripheral
{
    public static readonly Guid UartService = Guid.Parse("6e400001-b5a3-f393-e0a9-e50e24dcca9e");
    public static readonly Guid WriteCharacteristic = Guid.Parse("6e400002-b5a3-f393-e0a9-e50e24dcca9e");
    public static readonly Guid NotifyCharacteristic = Guid.Parse("6e400003-b5a3-f393-e0a9-e50e24dcca9e");
    public static readonly Guid BaudCharacteristic = Guid.Parse("6e400004-b5a3-f393-e0a9-e50e24dcca9e");

    private const byte Ack = 0x08;
    private const int RecordLength = 11;
    private const int ChunkSize = 20;

    private readonly object _gate = new object();
    private readonly List<byte> _incoming = new List<byte>();
    private readonly List<Touch> _touches = new List<Touch>();
    private readonly Dictionary<byte, byte[]> _customBlocks = new Dictionary<byte, byte[]>();
    private byte[] _baudRate = { 0x00, 0x96, 0x00, 0x00 };
    private TimeSpan _clockOffset = TimeSpan.Zero;
    private bool _clockReset = true;
    private int _lifetimeTouches;
    private byte[] _configuration;
    private byte[] _configuration2;
    private byte[] _daylightSavings;
    private int _downloadSize;
    private Queue<byte[]> _stream;
    private int _sentInBlock;

    /// <summary>
    /// The clock advertises its DeviceId as 8 hex digits, e.g. 0x51234567 as "51234567".
    /// </summary>
    public SimulatedJobClock(uint deviceId)
        : base(deviceId.ToString("X8"), string.Join(":", BitConverter.GetBytes(deviceId).Reverse().Prepend((byte)0x43).Prepend((byte)0x4A).Select(b => b.ToString("X2"))))
    {
        DeviceId = deviceId;
        FactoryReset();
    }

    public uint DeviceId { get; }

    public byte FirmwareVersion { get; set; } = 25;

    /// <summary>
    /// Model 2 keeps daylight-saving rules.
    /// </summary>
    public byte Model { get; set; } = 2;

    public byte HardwareVersion { get; set; } = 3;

    /// <summary>
    /// Raw battery reading; volts are raw / 255 * 3.3.
    /// </summary>
    public byte Battery { get; set; } = 0xF0;

    public override IReadOnlyDictionary<Guid, Guid[]> Services { get; } = new Dictionary<Guid, Guid[]>
    {
        [UartService] = new[] { WriteCharacteristic, NotifyCharacteristic, BaudCharacteristic }
    };

    public override bool CanNotify(Guid characteristic) => characteristic == NotifyCharacteristic;

    protected override void OnConnected()
    {
        lock (_gate)
        {
            _incoming.Clear();
            _stream = null;
        }
    }

    protected override byte[] OnRead(Guid characteristic)
    {
        lock (_gate)
        {
            return characteristic == BaudCharacteristic ? (byte[])_baudRate.Clone() : new byte[0];
        }
    }

    protected override void OnWrite(Guid characteristic, byte[] value)
    {
        lock (_gate)
        {
            if (characteristic == BaudCharacteristic)
            {
                _baudRate = value;
            }
            else if (characteristic == WriteCharacteristic)
            {
                _incoming.AddRange(value);
                Process();
            }
        }
    }

    private void Process()
    {
        while (_incoming.Count > 0)
        {
            var code = (RequestCode)_incoming[0];
            if (code == RequestCode.LimitAck)
            {
                // The phone stored the last block; the next one follows. Outside a download it means nothing.
                _incoming.RemoveAt(0);
                _sentInBlock = 0;
                SendStream(new List<byte>());
                continue;
            }

            var length = RequestLength(code);
            if (length == 0)
            {
                // An unknown opcode cannot be framed; what has arrived is dropped.
                _incoming.Clear();
                return;
            }
            if (_incoming.Count < length)
            {
                return;
            }

            var request = _incoming.Take(length).ToArray();
            _incoming.RemoveRange(0, length);
            Handle(code, request);
        }
    }

    private static int RequestLength(RequestCode code)
    {
        switch (code)
        {
            case RequestCode.Authenticate: return 9;
            case RequestCode.SetTime: return 5;
            case RequestCode.SetConfiguration: return 4;
            case RequestCode.GetSpecificData: return 9;
            case RequestCode.SetDownloadSize: return 5;
            case RequestCode.KeytabAddTouch: return 1 + RecordLength;
            case RequestCode.SetDaylightSavingsTime: return 13;
            case RequestCode.SetConfiguration2: return 40;
            case RequestCode.SetCustomConfiguration: return 64;
            case RequestCode.GetCustomConfiguration: return 2;
            case RequestCode.GetConfiguration:
            case RequestCode.GetUncollectedData:
            case RequestCode.MarkDataCollected:
            case RequestCode.PlayTones:
            case RequestCode.FactoryDefaults:
            case RequestCode.InvokeBootloader:
            case RequestCode.GetDaylightSavingsTime:
            case RequestCode.GetConfiguration2:
                return 1;
            default:
                return 0;
        }
    }

    private void Handle(RequestCode code, byte[] request)
    {
        switch (code)
        {
            case RequestCode.Authenticate:
                var flags = 0x01 | (_clockReset ? 0x08 : 0x00);
                var uncollected = _touches.Count(t => !t.Collected);
                Reply(new[] { (byte)flags }
                    .Concat(BitConverter.GetBytes(ToPosix(DateTime.Now + _clockOffset)))
                    .Append(Battery)
                    .Concat(BitConverter.GetBytes((ushort)Math.Min(uncollected, ushort.MaxValue))).ToArray());
                break;
            case RequestCode.SetTime:
                _clockOffset = FromPosix(BitConverter.ToUInt32(request, 1)) - DateTime.Now;
                _clockReset = false;
                Reply();
                break;
            case RequestCode.GetConfiguration:
                Reply(BitConverter.GetBytes(DeviceId).Concat(_configuration)
                    .Concat(new[] { FirmwareVersion, Model, HardwareVersion }).ToArray());
                break;
            case RequestCode.SetConfiguration:
                _configuration = request.Skip(1).ToArray();
                Reply();
                break;
            case RequestCode.GetConfiguration2:
                var configuration2 = (byte[])_configuration2.Clone();
                // Last WWVB sync stays 0: the simulated clock has no radio time receiver.
                Array.Copy(BitConverter.GetBytes(_lifetimeTouches), 0, configuration2, 28, 4);
                Reply(configuration2);
                break;
            case RequestCode.SetConfiguration2:
                // The last sync (19-22) and the lifetime count (28-31) are read-only.
                var written = request.Skip(1).ToArray();
                for (var i = 0; i < written.Length; i++)
                {
                    if (i is < 19 or > 22 and < 28 or > 31)
                    {
                        _configuration2[i] = written[i];
                    }
                }
                Reply();
                break;
            case RequestCode.GetCustomConfiguration:
                Reply(_customBlocks.TryGetValue(request[1], out var block) ? block : new byte[62]);
                break;
            case RequestCode.SetCustomConfiguration:
                _customBlocks[request[1]] = request.Skip(2).ToArray();
                Reply();
                break;
            case RequestCode.GetDaylightSavingsTime:
                Reply(_daylightSavings);
                break;
            case RequestCode.SetDaylightSavingsTime:
                _daylightSavings = request.Skip(1).ToArray();
                Reply();
                break;
            case RequestCode.GetUncollectedData:
                StartStream(_touches.Where(t => !t.Collected));
                break;
            case RequestCode.GetSpecificData:
                var start = BitConverter.ToUInt32(request, 1);
                var stop = BitConverter.ToUInt32(request, 5);
                StartStream(_touches.Where(t => t.Time >= start && t.Time <= stop));
                break;
            case RequestCode.MarkDataCollected:
                foreach (var touch in _touches)
                {
                    touch.Collected = true;
                }
                Reply();
                break;
            case RequestCode.SetDownloadSize:
                _downloadSize = BitConverter.ToInt32(request, 1);
                Reply();
                break;
            case RequestCode.KeytabAddTouch:
                _touches.Add(new Touch { Bytes = request.Skip(1).ToArray() });
                _lifetimeTouches++;
                Reply();
                break;
            case RequestCode.FactoryDefaults:
                FactoryReset();
                Reply();
                break;
            case RequestCode.PlayTones:
            case RequestCode.InvokeBootloader:
                // Beeping and the firmware loader are not simulated; the clock acknowledges.
                Reply();
                break;
        }
    }

    /// <summary>
    /// Settings, daylight-saving rules, the download size and the records go back to the factory
    /// state; identity, clock and the lifetime touch count stay.
    /// </summary>
    private void FactoryReset()
    {
        _configuration = new byte[] { 2, 0xBC, 0x07 };
        _configuration2 = new byte[39];
        _configuration2[0] = 1;
        _configuration2[1] = 1;
        _configuration2[2] = 5;
        for (var i = 11; i < 18; i++)
        {
            _configuration2[i] = 0xFF;
        }
        Array.Copy(BitConverter.GetBytes((short)900), 0, _configuration2, 32, 2);
        Array.Copy(Encoding.ASCII.GetBytes("5811"), 0, _configuration2, 34, 4);
        _configuration2[38] = 60;
        _daylightSavings = Enumerable.Repeat((byte)0xFF, 12).ToArray();
        _customBlocks.Clear();
        _downloadSize = int.MaxValue;
        _touches.Clear();
        _stream = null;
    }

    private void StartStream(IEnumerable<Touch> touches)
    {
        _stream = new Queue<byte[]>(touches.Select(t => t.Bytes));
        _sentInBlock = 0;
        SendStream(new List<byte> { Ack });
    }

    /// <summary>
    /// Sends records until the download size is reached, then waits for a LimitAck; after the last
    /// record comes the closing record, whose family code is 0.
    /// </summary>
    private void SendStream(List<byte> output)
    {
        if (_stream == null)
        {
            return;
        }

        while (_stream.Count > 0 && _sentInBlock < _downloadSize)
        {
            output.AddRange(_stream.Dequeue());
            _sentInBlock++;
        }

        if (_stream.Count == 0)
        {
            output.AddRange(new byte[RecordLength]);
            _stream = null;
        }

        Send(output.ToArray());
    }

    private void Reply(params byte[] body)
    {
        Send(new[] { Ack }.Concat(body).ToArray());
    }

    private void Send(byte[] bytes)
    {
        for (var index = 0; index < bytes.Length; index += ChunkSize)
        {
            Notify(NotifyCharacteristic, bytes.Skip(index).Take(ChunkSize).ToArray());
        }
    }

    private static uint ToPosix(DateTime time) => (uint)(time - new DateTime(1970, 1, 1)).TotalSeconds;

    private static DateTime FromPosix(uint seconds) => new DateTime(1970, 1, 1).AddSeconds(seconds);

    private class Touch
    {
        /// <summary>
        /// The 11-byte record: POSIX time (4), family code (1), button id (6).
        /// </summary>
        public byte[] Bytes { get; set; }

        public bool Collected { get; set; }

        public uint Time => BitConverter.ToUInt32(Bytes, 0);
    }
}
