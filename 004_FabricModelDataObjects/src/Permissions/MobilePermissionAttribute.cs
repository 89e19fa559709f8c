/*
 * Attribute allowed only on fields that records a bit number, a hex value and an optional key,
 * which stays null when omitted.
 */
using System;

namespace Fabric.Model.DataObjects.Permissions;

[AttributeUsage(AttributeTargets.Field)]
public class MobilePermissionAttribute: Attribute
{
    public long Hex { get; set; }
    public int BitNumber { get; set; }
    public string Key { get; set; }
    
    public MobilePermissionAttribute(int bitNumber, long hex, string permissionKey = null)
    {
        BitNumber = bitNumber;
        Hex = hex;
        Key = permissionKey;
    }

}
