using Android.Bluetooth;
using Fabric.BluetoothLE;
using Fabric.JobClock.Connecting;
using JobClock.Simulator;
using Xunit;

namespace Fabric.Tests.JobClocks;

/// <summary>
/// The JobClock tests share the radio, the clock's trace sink and the self-tests' global state, so
/// they run one at a time.
/// </summary>
[CollectionDefinition("JobClock", DisableParallelization = true)]
public class JobClockCollection
{
}

static class SimulatedClock
{
    /// <summary>
    /// Puts a simulated clock in range, connects to it the way the app does, runs the work and
    /// takes the clock away again.
    /// </summary>
    public static async Task<T> Connected<T>(Func<Connector, Task<T>> work)
    {
        var clock = new SimulatedJobClock(0x51234567);
        BluetoothRadio.Add(clock);
        var connector = new Connector(new BleImplementation());
        try
        {
            await connector.Connect().WaitAsync(TimeSpan.FromSeconds(30));
            return await work(connector).WaitAsync(TimeSpan.FromMinutes(3));
        }
        finally
        {
            if (connector.IsConnected)
            {
                await connector.Disconnect().WaitAsync(TimeSpan.FromSeconds(10));
            }
            BluetoothRadio.Remove(clock);
        }
    }
}
