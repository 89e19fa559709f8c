/*
 * Open or closed pay period, stored as a short; Open is zero and so the default.
 */
namespace Fabric.Model.DataObjects;

public enum PayPeriodStates : short
{
    Open = 0,
    Closed = 1
}
