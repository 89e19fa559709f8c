/*
 * Converts between a family code plus six-byte button ID and a 16-character hex serial ending in a
 * KeytabCRC check value, and validates such serials.
 */
using System;
using System.Linq;
using System.Text;

namespace Fabric.JobClock;

public static class KeytabUtils
{
    public static bool SerialNumberIsValid(string serialNumber)
    {
        if (serialNumber.Length == 16)
        {
            var crc = new KeytabCRC();
            // Valid only at exactly 16 characters with the last two matching, case-sensitively,
            // the CRC of the first 14.
            if (serialNumber.Substring(14, 2) == crc.GenerateCRC(serialNumber.Substring(0, 14)))
            {
                return true;
            }
        }
        return false;
    }

    public static string ConvertButtonIdToSerialNumber(int familyCode, byte[] buttonId)
    {
        var serial = new StringBuilder(16);
        serial.Append($"{familyCode:X2}");

        var charArray = BitConverter.ToString(buttonId).Replace("-", "").ToCharArray();

        // ID bytes go in reverse order: family 1 with {0x11,…,0x66} gives "01665544332211" before
        // the CRC.
        for (int i = charArray.Length-1; i > 0; i -= 2)
        {
            serial.Append(charArray[i-1].ToString());
            serial.Append(charArray[i].ToString());
        }

        var crc = new KeytabCRC();
        serial.Append(crc.GenerateCRC(serial.ToString()));

        return serial.ToString();
    }

    public static byte[] ConvertSerialNumberToButtonId(string serialNumber)
    {
        var fullArray = new byte[8];

        for (int i = 0; i < serialNumber.Length; i += 2)
        {
            fullArray[i/2] = Convert.ToByte(serialNumber.Substring(i, 2), 16);
        }

        var halfArray = new byte[6];

        // Drops the family byte (index 0) and CRC byte (index 7) and reverses indices 6 to 1,
        // undoing ConvertButtonIdToSerialNumber.
        for (int i = fullArray.Length - 2; i > 0; i--)
        {
            halfArray[halfArray.Length - i] = fullArray[i];
        }

        return halfArray;
    }
}
