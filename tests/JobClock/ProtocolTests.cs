/*
 * Exercises the JobClock protocol layer directly: commands fed raw reply bytes through Receive,
 * the keytab serial helpers, and a Connector cancelled during its scan. Because one test swaps the
 * global trace sink, the class joins the serialized JobClock collection.
 */
using Fabric.BluetoothLE;
using Fabric.JobClock;
using Fabric.JobClock.Commanding;
using Fabric.JobClock.Connecting;
using Xunit;

namespace Fabric.Tests.JobClocks;

[Collection("JobClock")]
public class ProtocolTests
{
    /// <summary>
    /// One record: the POSIX timestamp's bytes from BitConverter, then the family byte, then the ID
    /// bytes.
    /// </summary>
    private static byte[] RecordBytes(DateTime time, byte family, params byte[] id)
    {
        return BitConverter.GetBytes(Posix.ToPOSIX(time)).Append(family).Concat(id).ToArray();
    }

    [Fact]
    public void DataReplySplitAnywhereGivesTheSameRecords()
    {
        var first = new DateTime(2018, 1, 1, 12, 0, 0);
        var reply = new byte[] { 0x08 }
            .Concat(RecordBytes(first, 0x01, 1, 2, 3, 4, 5, 6))
            .Concat(RecordBytes(first.AddMinutes(1), 0x01, 7, 8, 9, 10, 0, 0))
            .Concat(new byte[11])
            .ToArray();

        // Every split point is tried. The first part must never complete the command, and the rest
        // must give two records, so the trailing zero bytes add none.
        for (var cut = 1; cut < reply.Length; cut++)
        {
            var command = new GetDataCommand();
            command.Receive(reply.Take(cut).ToArray());
            Assert.False(command.IsComplete);
            command.Receive(reply.Skip(cut).ToArray());

            Assert.True(command.IsComplete);
            var records = ((GetDataResponse)command.Response).Records;
            Assert.Equal(2, records.Count);
            Assert.Equal(first.AddMinutes(1), records[1].Timestamp);
            Assert.Equal(1, records[1].FamilyCode);
            Assert.Equal(new byte[] { 7, 8, 9, 10, 0, 0 }, records[1].ButtonId);
        }
    }

    [Fact]
    public void BytesBeforeTheAckAreTracedAndDropped()
    {
        var lines = new List<string>();
        // Captures trace lines; the finally block restores the sink so other tests do not write
        // into this list.
        Trace.TraceImplementation = lines.Add;
        try
        {
            var command = new GetConfigurationCommand();
            command.Receive(new byte[] { 0x55, 0x66 });
            // The stray bytes from the earlier call must not stop this reply from completing the
            // command.
            command.Receive(new byte[] { 0x42, 0x08, 0x67, 0x45, 0x23, 0x51, 2, 0xBC, 0x07, 25, 2, 3 });

            Assert.True(command.IsComplete);
            Assert.Equal(0x51234567u, ((GetConfigurationResponse)command.Response).DeviceId);
            Assert.Contains("BAD ACK:", lines);
        }
        finally
        {
            Trace.TraceImplementation = null;
        }
    }

    [Fact]
    public void KeytabSerialRoundTripsWithItsCrc()
    {
        var buttonId = new byte[] { 0x1C, 0xB8, 0x01, 0x00, 0x00, 0x00 };

        // The 1-Wire ROM 02 1C B8 01 00 00 00 carries the CRC A2.
        var serial = KeytabUtils.ConvertButtonIdToSerialNumber(0x02, buttonId);

        // The serial is the family byte, the six ID bytes in reverse order, then the CRC. Changing
        // one digit breaks the CRC check.
        Assert.Equal("0200000001B81CA2", serial);
        Assert.True(KeytabUtils.SerialNumberIsValid(serial));
        Assert.False(KeytabUtils.SerialNumberIsValid("0200000001B81DA2"));
        Assert.Equal(buttonId, KeytabUtils.ConvertSerialNumberToButtonId(serial));
    }

    [Fact]
    public async Task CancellingTheScanEndsConnectAsCancelled()
    {
        var connector = new Connector(new BleImplementation());

        var connect = connector.Connect();
        // Connect enters Discovering before it returns. Cancel must then fault the task with
        // ConnectCancelledException and leave the connector Disconnected.
        Assert.Equal(State.Discovering, connector.State);
        await connector.Cancel();

        await Assert.ThrowsAsync<ConnectCancelledException>(() => connect.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Equal(State.Disconnected, connector.State);
    }
}
