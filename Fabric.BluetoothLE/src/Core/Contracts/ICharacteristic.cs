using System;
using System.Threading.Tasks;
using Fabric.BluetoothLE.Core.EventArgs;

namespace Fabric.BluetoothLE.Core.Contracts;

public interface ICharacteristic
{
    /// <summary>
    /// The last value read or notified.
    /// </summary>
    byte[] Value { get; }

    /// <summary>
    /// Raised for each notification once updates are started; Value holds the notified bytes.
    /// </summary>
    event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

    Task StartUpdatesAsync();

    Task StopUpdatesAsync();

    /// <summary>
    /// True when the device confirmed the write.
    /// </summary>
    Task<bool> WriteAsync(byte[] data);

    Task<byte[]> ReadAsync();
}
