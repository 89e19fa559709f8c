/*
 * Event data naming the characteristic whose value was updated.
 */
using Fabric.BluetoothLE.Core.Contracts;

namespace Fabric.BluetoothLE.Core.EventArgs;

public class CharacteristicUpdatedEventArgs : System.EventArgs
{
    public ICharacteristic Characteristic { get; set; }
}
